using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a stream buffer overflow event.
    /// </summary>
    public class StreamBufferOverflowEventArgs : EventArgs
    {
        /// <summary>
        /// Only library code creates instances; the timestamp is stored as received and never
        /// changes afterwards.
        /// </summary>
        internal StreamBufferOverflowEventArgs(long systemTimeStamp)
        {
            SystemTimeStamp = systemTimeStamp;
        }

        /// <summary>
        /// Gets the system timestamp.
        /// </summary>
        public long SystemTimeStamp
        {
            get;
        }
    }
}
