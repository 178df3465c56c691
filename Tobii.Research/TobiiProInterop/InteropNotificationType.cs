namespace Tobii.Research.TobiiProInterop {

	/// <summary>
	/// Selects which event a notification raises on the eye tracker.
	/// </summary>
	internal enum InteropNotificationType {
		GazeOutputFrequencyChanged,
		CalibrationModeEntered,
		CalibrationModeLeft,
		DisplayAreaChanged,
		ConnectionLost,
		ConnectionRestored,
		CalibrationChanged,
		EyeTrackingModeChanged,
		DeviceFaults,
		DeviceWarnings,
		StreamBufferOverflow
	}
}
