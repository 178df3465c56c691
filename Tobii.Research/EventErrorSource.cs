namespace Tobii.Research
{
    /// <summary>
    /// The type of stream for which the error occurred.
    /// </summary>
    public enum EventErrorSource
    {
        /// <summary>
        /// The error origin is unknown or it is user.
        /// </summary>
        User,
        /// <summary>
        /// A stream error did not occur.
        /// </summary>
        EventPump,
        /// <summary>
        /// Error concerning the gaze data event.
        /// </summary>
        SubscriptionGazeData,
        /// <summary>
        /// Error occurred in the external signal event.
        /// </summary>
        SubscriptionExternalSignal,
        /// <summary>
        /// Error occurred in the time synchronization event.
        /// </summary>
        SubscriptionTimeSynchronizationData,
        /// <summary>
        /// Error occurred in eye image event.
        /// </summary>
        SubscriptionEyeImage,
        /// <summary>
        /// Error occurred in notification event.
        /// </summary>
        SubscriptionNotification,
        /// <summary>
        /// Error occurred in the user position guide event.
        /// </summary>
        SubscriptionUserPositionGuide
    }
}
