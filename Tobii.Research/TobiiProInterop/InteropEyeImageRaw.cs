/*
 * Sequential native layout of a raw eye image: pixel format fields and dimensions, then a
 * pointer-width DataSize and a Data pointer into native memory, then the region and offset fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropEyeImageRaw {
		internal long DeviceTimeStamp;
		internal long SystemTimeStamp;
		internal int BitsPerPixel;
		internal int PaddingBitsPerPixel;
		internal int Width;
		internal int Height;
		internal EyeImageType ImageType;
		internal int CameraId;
		internal IntPtr DataSize;
		internal IntPtr Data;
		internal int RegionId;
		internal int Top;
		internal int Left;
	}
}
