/*
 * Sequential native result of a firmware package check: an int model match flag, two fixed
 * 512-byte version buffers placed inline, and a VersionComparison.
 */
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {
	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropFirmwarePackageCompatibility {
		internal int MatchModel;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		internal byte[] FirmwareVersionOnDevice;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
		internal byte[] FirmwareVersionInPackage;
		internal VersionComparison VersionComparison;
	}
}
