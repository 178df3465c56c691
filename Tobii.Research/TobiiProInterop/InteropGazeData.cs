/*
 * Sequential native layout of one gaze sample: two long timestamps, then identical left and right
 * blocks. Each block holds a two-float display point, a three-float user coordinate point and
 * origin, one pupil diameter and three int-sized Validity values. That is 48 bytes per eye and 16
 * + 96 = 112 bytes in all, a layout set by the field order and SizeConst values.
 */
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropGazeData {
		internal long DeviceTimeStamp;
		internal long SystemTimeStamp;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		internal float[] LeftGazePointOnDisplayArea;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		internal float[] LeftGazePointInUserCoordinateSystem;
		internal Validity LeftGazePointValidity;
		internal float LeftPupilDiameter;
		internal Validity LeftPupilValidity;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		internal float[] LeftGazeOriginInUserCoordinateSystem;
		internal Validity LeftGazeOriginValidity;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		internal float[] RightGazePointOnDisplayArea;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		internal float[] RightGazePointInUserCoordinateSystem;
		internal Validity RightGazePointValidity;
		internal float RightPupilDiameter;
		internal Validity RightPupilValidity;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		internal float[] RightGazeOriginInUserCoordinateSystem;
		internal Validity RightGazeOriginValidity;
	}
}
