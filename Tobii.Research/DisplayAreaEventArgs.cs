using System;
using Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding display area event arguments
    /// </summary>
    public class DisplayAreaEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAreaEventArgs"/> class.
        /// </summary>
        /// <param name="systemTimeStamp">The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.</param>
        internal DisplayAreaEventArgs(long systemTimeStamp, InteropDisplayArea displayArea)
        {
            SystemTimeStamp = systemTimeStamp;
            // The DisplayArea is built from the interop data with no recomputation, so its values
            // reflect the device.
            DisplayArea = new DisplayArea(displayArea);
        }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }

        /// <summary>
        /// Display area structure
        /// </summary>
        public DisplayArea DisplayArea { get; }
    }
}
