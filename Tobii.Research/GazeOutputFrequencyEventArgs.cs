using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a gaze output frequency change event.
    /// </summary>
    public class GazeOutputFrequencyEventArgs : EventArgs
    {
        /// <summary>
        /// Only library code creates instances; both values are stored as received, with no range
        /// check, and never change.
        /// </summary>
        internal GazeOutputFrequencyEventArgs(long systemTimeStamp, float gazeOutputFrequency)
        {
            SystemTimeStamp = systemTimeStamp;
            GazeOutputFrequency = gazeOutputFrequency;
        }

        /// <summary>
        /// Gets the system timestamp.
        /// </summary>
        public long SystemTimeStamp
        {
            get;
        }

        /// <summary>
        /// Gets the new output frequency.
        /// </summary>
        public float GazeOutputFrequency
        {
            get;
        }
    }
}
