using System.Runtime.InteropServices;

namespace Tobii.Research.TobiiProInterop {

	/// <summary>
	/// GazeOutputFrequency is set only for GazeOutputFrequencyChanged and DisplayArea only for
	/// DisplayAreaChanged; fault and warning texts are read from the device's state strings.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct InteropNotification {
		internal InteropNotificationType NotificationType;
		internal long SystemTimeStamp;
		internal float GazeOutputFrequency;
		internal InteropDisplayArea DisplayArea;
	}
}
