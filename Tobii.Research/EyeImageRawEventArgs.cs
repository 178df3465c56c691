using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding raw eye image data event arguments.
    /// </summary>
    public class EyeImageRawEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EyeImageRawEventArgs"/> class.
        /// </summary>
        internal EyeImageRawEventArgs(int bitsPerPixel, int paddingBitsPerPixel, int width, int height, EyeImageType imageType,
                                      int cameraId, int regionId, int top, int left,
                                      byte[] imageData, long deviceTimeStamp, long systemTimeStamp)
        {
            // The fields are stored as given. The bit depth and padding describe how ImageData is
            // laid out, but nothing here checks them against its length.
            BitsPerPixel = bitsPerPixel;
            PaddingBitsPerPixel = paddingBitsPerPixel;
            Width = width;
            Height = height;
            ImageType = imageType;
            CameraId = cameraId;
            RegionId = regionId;
            Top = top;
            Left = left;
            // The array is shared by reference, so a handler that changes it affects every other
            // consumer.
            ImageData = imageData;
            DeviceTimeStamp = deviceTimeStamp;
            SystemTimeStamp = systemTimeStamp;
        }

        /// <summary>
        /// The number of valid bits per pixel.
        /// </summary>
        public int BitsPerPixel { get; }

        /// <summary>
        /// The number of padding bits per pixel which exists in the <see cref="ImageData"/>.
        /// </summary>
        public int PaddingBitsPerPixel { get; }

        /// <summary>
        /// The width of the image in pixels.
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// The height of the image in pixels.
        /// </summary>
        public int Height { get; }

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
        /// </summary>
        public byte[] ImageData { get; }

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
