using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	/// <summary>
	/// Each position is a normalized x,y,z triple followed by its validity; left eye first.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropUserPositionGuide {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		internal float[] LeftUserPosition;
		internal Validity LeftUserPositionValidity;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		internal float[] RightUserPosition;
		internal Validity RightUserPositionValidity;
	}
}
