/*
 * Sequential native layout of one eye openness sample: two timestamps, then for each eye a
 * Validity followed by its openness float.
 */
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropEyeOpennessData {
	    internal long DeviceTimeStamp;
		internal long SystemTimeStamp;
		internal Validity LeftEyeValidity;
		internal float LeftEyeOpenness;
		internal Validity RightEyeValidity;
		internal float RightEyeOpenness;
	}
}
