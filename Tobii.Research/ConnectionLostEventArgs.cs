using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding Connection Lost event arguments.
    /// </summary>
    public class ConnectionLostEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionLostEventArgs"/> class.
        /// </summary>
        /// <param name="systemTimeStamp">The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.</param>
        internal ConnectionLostEventArgs(long systemTimeStamp)
        {
            // The timestamp is stored unchanged from the caller.
            SystemTimeStamp = systemTimeStamp;
        }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }
    }
}
