using System;
using System.IO;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding eye image data event arguments.
    /// </summary>
    public class EyeImageEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EyeImageEventArgs"/> class.
        /// </summary>
        internal EyeImageEventArgs(EyeImageType imageType, int regionId, int top, int left,
                                   int cameraId, Stream imageStream, long deviceTimeStamp, long systemTimeStamp)
        {
            // All values are stored as given. The stream is not copied or rewound, so readers
            // share one position in it.
            ImageType = imageType;
            RegionId = regionId;
            Top = top;
            Left = left;
            CameraId = cameraId;
            // Each handler that reads the stream moves its position forward for the handlers that
            // read after it.
            ImageStream = imageStream;
            DeviceTimeStamp = deviceTimeStamp;
            SystemTimeStamp = systemTimeStamp;
        }

        /// <summary>
        /// Indicates whether the image has been bandwidth compressed or not.
        /// </summary>
        public EyeImageType ImageType { get; }

        /// <summary>
        /// The region of interest id, where <b>0</b> is the default field of view and increasing values are zoom regions.
        /// </summary>
        public int RegionId { get; }

        /// <summary>
        /// The Y coordinate (row index) of the upper left pixel in the image within the complete image sensor area.
        /// </summary>
        public int Top { get; }

        /// <summary>
        /// The X coordinate (column index) of the upper left pixel in the image within the complete image sensor area.
        /// </summary>
        public int Left { get; }

        /// <summary>
        /// The ID of the camera.
        /// </summary>
        public int CameraId { get; }

        /// <summary>
        /// The contents depend on the image type.
        /// <para/>The data available in the stream will match the length of the image data array gotten from the original eye image data.
        /// </summary>
        public Stream ImageStream { get; }

        /// <summary>
        /// The eye tracker's internal time when the datas was sampled, measured in microseconds elapsed since the eye tracker was started.
        /// </summary>
        public long DeviceTimeStamp { get; }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }
    }
}
