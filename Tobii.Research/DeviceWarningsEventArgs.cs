using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding device warnings event arguments.
    /// </summary>
    public class DeviceWarningsEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceWarningsEventArgs"/> class.
        /// </summary>
        /// <param name="systemTimeStamp">The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.</param>
        /// <param name="warnings">The current warnings</param>
        internal DeviceWarningsEventArgs(long systemTimeStamp, string warnings)
        {
            // The warnings text is passed through as given. No parsing or null check happens here.
            SystemTimeStamp = systemTimeStamp;
            Warnings = warnings;
        }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }

        /// <summary>
        /// The current warnings
        /// </summary>
        public string Warnings { get; }
    }
}
