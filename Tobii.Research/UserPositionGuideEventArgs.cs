using System;

using TobiiProInterop = Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing an eye tracker user position guide event.
    /// </summary>
    public class UserPositionGuideEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for creating a UserPositionGuideEventArgs instance
        /// </summary>
        public UserPositionGuideEventArgs(UserPositionGuide leftEye, UserPositionGuide rightEye)
        {
            // Both guides are stored as given, without null checks.
            this.LeftEye = leftEye;
            this.RightEye = rightEye;
        }

        /// <summary>
        /// Each interop position array needs at least three elements in x, y, z order, or indexing
        /// throws; left and right use the same layout.
        /// </summary>
        internal UserPositionGuideEventArgs(TobiiProInterop.InteropUserPositionGuide data)
        {
            this.LeftEye = new UserPositionGuide(
                new NormalizedPoint3D(data.LeftUserPosition[0], data.LeftUserPosition[1], data.LeftUserPosition[2]),
                data.LeftUserPositionValidity);

            this.RightEye = new UserPositionGuide(
                new NormalizedPoint3D(data.RightUserPosition[0], data.RightUserPosition[1], data.RightUserPosition[2]),
                data.RightUserPositionValidity);
        }

        /// <summary>
        /// Left user position information.
        /// </summary>
        public UserPositionGuide LeftEye { get; }

        /// <summary>
        /// Right user position information.
        /// </summary>
        public UserPositionGuide RightEye { get; }
    }
}
