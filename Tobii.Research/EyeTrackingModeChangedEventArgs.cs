using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing an eye tracking mode change event.
    /// </summary>
    public class EyeTrackingModeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Only library code creates instances; the timestamp is stored as received and never
        /// changes afterwards.
        /// </summary>
        internal EyeTrackingModeChangedEventArgs(long systemTimeStamp)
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
