using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding Calibration Mode Entered event arguments.
    /// </summary>
    public class CalibrationModeEnteredEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationModeEnteredEventArgs"/> class.
        /// </summary>
        /// <param name="systemTimeStamp">The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.</param>
        internal CalibrationModeEnteredEventArgs(long systemTimeStamp)
        {
            // The timestamp is stored unchanged. It is the system-clock value supplied by the
            // interop layer.
            SystemTimeStamp = systemTimeStamp;
        }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }
    }
}
