/*
 * Sequential native layout of one external signal event: device and system timestamps, then the
 * signal value and its change type.
 */
using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropExternalSignalData {
		internal long DeviceTimeStamp;
		internal long SystemTimeStamp;
		internal uint Value;
		internal ExternalSignalChangeType ChangeType;
	}
}
