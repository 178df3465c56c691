using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding Connection Restored event arguments.
    /// </summary>
    public class ConnectionRestoredEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionRestoredEventArgs"/> class.
        /// </summary>
        /// <param name="systemTimeStamp">The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.</param>
        internal ConnectionRestoredEventArgs(long systemTimeStamp)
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
