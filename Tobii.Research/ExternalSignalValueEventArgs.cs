using Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding datas for external signal value changes.
    /// </summary>
    public class ExternalSignalValueEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalSignalValueEventArgs"/> class.
        /// </summary>
        internal ExternalSignalValueEventArgs(InteropExternalSignalData externalSignalData)
        {
            // Values are copied from the interop struct as they are. What Value means depends on
            // ChangeType.
            Value = externalSignalData.Value;
            DeviceTimeStamp = externalSignalData.DeviceTimeStamp;
            SystemTimeStamp = externalSignalData.SystemTimeStamp;
            ChangeType = externalSignalData.ChangeType;
        }

        /// <summary>
        /// Gets a value associated with the event. Depending on the event type, this value represents different things.
        /// </summary>
        public long Value { get; }

        /// <summary>
        /// The eye tracker's internal time when the event was issued, measured in microseconds elapsed since the eye tracker was started.
        /// </summary>
        public long DeviceTimeStamp { get; }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }

        /// <summary>
        /// The event type.
        /// </summary>
        public ExternalSignalChangeType ChangeType { get; }
    }
}
