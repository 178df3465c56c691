using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding device faults event arguments.
    /// </summary>
    public class DeviceFaultsEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceFaultsEventArgs"/> class.
        /// </summary>
        /// <param name="systemTimeStamp">The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.</param>
        /// <param name="faults">The faults that occured</param>
        internal DeviceFaultsEventArgs(long systemTimeStamp, string faults)
        {
            // The faults text is passed through as given. No parsing or null check happens here.
            SystemTimeStamp = systemTimeStamp;
            Faults = faults;
        }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }

        /// <summary>
        /// The faults that occured
        /// </summary>
        public string Faults { get; }
    }
}
