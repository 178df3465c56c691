/*
 * Sequential native layout of one eye image; ImageData points into native memory, and the
 * pointer-width ImageSize gives the size of that data.
 */
using System;
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropEyeImage {
		internal long DeviceTimeStamp;
		internal long SystemTimeStamp;
		internal EyeImageType ImageType;
		internal int CameraId;
		internal IntPtr ImageSize;
		internal IntPtr ImageData;
		internal int RegionId;
		internal int Top;
		internal int Left;
	}
}
