using System;

using TobiiProInterop = Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing an eye tracker gaze data event.
    /// </summary>
    public class GazeDataEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for use when creating a GazeData instance e.g. to manipulate gaze data read from file
        /// </summary>
        public GazeDataEventArgs(EyeData leftEye, EyeData rightEye, long deviceTimestamp, long systemTimestamp)
        {
            // No validation: null eye data is stored as given.
            this.LeftEye = leftEye;
            this.RightEye = rightEye;
            this.DeviceTimeStamp = deviceTimestamp;
            this.SystemTimeStamp = systemTimestamp;
        }

        /// <summary>
        /// Copies the flat interop arrays into value objects. Display-area arrays need at least two
        /// elements and user-coordinate arrays at least three, or indexing throws.
        /// </summary>
        internal GazeDataEventArgs(TobiiProInterop.InteropGazeData data)
        {
            // Left and right are built from parallel fields with the same layout; keep the x, y, z
            // index order the same when changing either.
            this.LeftEye = new EyeData(
                new GazePoint(
                    new NormalizedPoint2D(data.LeftGazePointOnDisplayArea[0], data.LeftGazePointOnDisplayArea[1]),
                    new Point3D(data.LeftGazePointInUserCoordinateSystem[0], data.LeftGazePointInUserCoordinateSystem[1], data.LeftGazePointInUserCoordinateSystem[2]),
                    data.LeftGazePointValidity),
                new PupilData(data.LeftPupilDiameter, data.LeftPupilValidity),
                new GazeOrigin(new Point3D(data.LeftGazeOriginInUserCoordinateSystem[0], data.LeftGazeOriginInUserCoordinateSystem[1], data.LeftGazeOriginInUserCoordinateSystem[2]), data.LeftGazeOriginValidity));

            this.RightEye = new EyeData(
                new GazePoint(
                    new NormalizedPoint2D(data.RightGazePointOnDisplayArea[0], data.RightGazePointOnDisplayArea[1]),
                    new Point3D(data.RightGazePointInUserCoordinateSystem[0], data.RightGazePointInUserCoordinateSystem[1], data.RightGazePointInUserCoordinateSystem[2]),
                    data.RightGazePointValidity),
                new PupilData(data.RightPupilDiameter, data.RightPupilValidity),
                new GazeOrigin(new Point3D(data.RightGazeOriginInUserCoordinateSystem[0], data.RightGazeOriginInUserCoordinateSystem[1], data.RightGazeOriginInUserCoordinateSystem[2]), data.RightGazeOriginValidity));

            // Both timestamps are copied unchanged; no conversion between the device and system
            // clocks happens here.
            this.DeviceTimeStamp = data.DeviceTimeStamp;
            this.SystemTimeStamp = data.SystemTimeStamp;
        }

        /// <summary>
        /// Left eye data.
        /// </summary>
        public EyeData LeftEye { get; }

        /// <summary>
        /// Right eye data.
        /// </summary>
        public EyeData RightEye { get; }

        /// <summary>
        /// Gets the time stamp that the eye tracker assigned to the sample.
        /// </summary>
        public long DeviceTimeStamp { get; }

        /// <summary>
        /// Gets system time stamp.
        /// </summary>
        public long SystemTimeStamp { get; }
    }
}
