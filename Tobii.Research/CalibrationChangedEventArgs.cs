using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding Calibration changed event arguments.
    /// </summary>
    public class CalibrationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationChangedEventArgs"/> class.
        /// </summary>
        /// <param name="systemTimeStamp">The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.</param>
        internal CalibrationChangedEventArgs(long systemTimeStamp)
        {
            // The timestamp is stored exactly as the caller passed it. It is not converted or
            // checked here, so its unit and epoch are whatever the interop layer supplies.
            SystemTimeStamp = systemTimeStamp;
        }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }
    }
}
