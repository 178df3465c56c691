/*
 * Mirrors one native calibration point in sequential order: a two-float display position, then for
 * each eye a two-float mapped gaze followed by its CalibrationEyeValidity, with ByValArray placing
 * the floats inline.
 */
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropCalibrationPoint {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		internal float[] PositionOnDisplayArea;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		internal float[] LeftMappedGazeOnDisplayArea;
		internal CalibrationEyeValidity LeftValidity;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		internal float[] RightMappedGazeOnDisplayArea;
		internal CalibrationEyeValidity RightValidity;
	}
}
