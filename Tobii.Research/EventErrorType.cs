namespace Tobii.Research
{
    /// <summary>
    /// Represents the event error types.
    /// </summary>
    public enum EventErrorType
    {
        /// <summary>
        /// No connection can be established with an eye tracker.
        /// </summary>
        ConnectionLost,
        /// <summary>
        /// A licensing error has occurred. This means that we don't have a license which allows streaming gaze data.
        /// Contact Tobii to obtain a valid license for the eye tracker.
        /// This error type may also occur if the user has obtained too many licenses for an eye tracker.
        /// This can happen if you have multiple applications which apply their own separate set of licenses.
        /// These licenses are reference counted and whether valid or not, if there is no license to release when an application closes the reference count grows.
        /// When an application later tests to see if it has a valid license when it starts, this test may fail due to the reference counting.
        /// Solve this by logging in to the Control panel and revoking the licenses bound to the eye tracker.
        /// </summary>
        InsufficientLicense,
        /// <summary>
        /// A function has been used which is not supported for the eye tracker you're working with.
        /// </summary>
        NotSupported,
        /// <summary>
        /// There are too many users of events.
        /// This means that the library and/or eye tracking device must keep track of the state on a system level and once a certain number of subscribers are reached (100) no new subscribers will be able to subscribe.
        /// </summary>
        TooManySubscribers,
        /// <summary>
        /// An unspecified error has occurred.
        /// This means an unexpected error has occurred.
        /// Please contact Tobii customer service to address the issue should it persist.
        /// </summary>
        InternalError,
        /// <summary>
        /// An error that occured in the user code has been reported using ReportEventErrorOccurredToEyeTracker.
        /// </summary>
        UserError
    }
}
