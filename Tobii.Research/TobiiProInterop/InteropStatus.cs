namespace Tobii.Research.TobiiProInterop {

	/// <summary>
	/// The status every native call returns. StatusOk is success; ExceptionFactory maps each
	/// other value onto an exception.
	/// </summary>
	internal enum InteropStatus {
		StatusOk,
		SeInsufficientLicense,
		SeNotSupported,
		SeNotAvailable,
		SeConnectionFailed,
		SeFirmwareNoResponse,
		SeCalibrationAlreadyStarted,
		SeCalibrationNotStarted,
		SeInvalidParameter,
		InvalidOperation,
		InvalidParameter,
		DisplayAreaNotValid,
		OutOfBounds,
		SavedLicenseFailedToApplyException,
		FirmwareUpgradeNotSupported,
		FirmwareUpgradeUnknownFirmwareVersion,
		FirmwareUpgradeConnectionFailed,
		FirmwareUpgradeInvalidParameter,
		FirmwareUpgradeDeviceMismatch,
		Deprecated
	}
}
