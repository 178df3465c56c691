using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	/// <summary>
	/// The device time stamp is taken between the two system time stamps of the request.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropTimeSyncData {
		internal long SystemRequestTimeStamp;
		internal long DeviceTimeStamp;
		internal long SystemResponseTimeStamp;
	}
}
