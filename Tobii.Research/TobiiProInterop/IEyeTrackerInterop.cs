/*
 * Declares the internal operations that reach eye trackers through native handles. Apart from
 * discovery, logging, the system timestamp and the SDK version, every member takes an IntPtr
 * handle to a native eye tracker as its first argument, so a caller needs a handle for that device
 * first. Data streams come in pairs: each Subscribe method passes a callback plus an IntPtr of
 * user data, and its Unsubscribe partner passes the callback again but no user data. The interface
 * is itself observable and pushes InteropEyeTrackerData values to observers.
 */
using System;
using System.Collections.Generic;

namespace Tobii.Research.TobiiProInterop {

	/// <summary>
	/// Extends ITobiiObservable so that implementers push InteropEyeTrackerData values to
	/// registered observers, alongside the call-style members below.
	/// </summary>
	internal interface IEyeTrackerInterop : ITobiiObservable<InteropEyeTrackerData> {
		void Terminate();

		ICollection<InteropEyeTrackerData> FindAllEyeTrackers();

		InteropEyeTrackerData Get(Uri address);

		/// <summary>
		/// The callback given here is the value the matching Unsubscribe call passes again, since
		/// unsubscribing takes no user data.
		/// </summary>
		void SubscribeToGazeData(IntPtr nativeEyeTracker, TobiiProGazeDataCallback callback, IntPtr userData);

		void UnsubscribeFromGazeData(IntPtr nativeEyeTracker, TobiiProGazeDataCallback callback);

		void SubscribeToEyeOpennessData(IntPtr nativeEyeTracker, TobiiProEyeOpennessDataCallback callback, IntPtr userData);

		void UnsubscribeFromEyeOpennessData(IntPtr nativeEyeTracker, TobiiProEyeOpennessDataCallback callback);

		void SubscribeToUserPositionGuide(IntPtr nativeEyeTracker, TobiiProUserPositionGuideCallback callback, IntPtr userData);

		void UnsubscribeFromUserPositionGuide(IntPtr nativeEyeTracker, TobiiProUserPositionGuideCallback callback);

		void SubscribeToTimeSynchronizationEvent(IntPtr nativeEyeTracker, TobiiProTimeSyncDataCallback callback, IntPtr userData);

		void UnsubscribeFromTimeSynchronizationEvent(IntPtr nativeEyeTracker, TobiiProTimeSyncDataCallback callback);

		void SubscribeToEventErrorOccurredEvent(IntPtr nativeEyeTracker, TobiiProEventErrorCallback callback, IntPtr userData);

		void UnsubscribeFromEventErrorOccurredEvent(IntPtr nativeEyeTracker, TobiiProEventErrorCallback callback);

		IList<float> GetAllGazeOutputFrequencies(IntPtr nativeEyeTracker);

		float GetGazeOutputFrequency(IntPtr nativeEyeTracker);

		void SetGazeOutputFrequency(IntPtr nativeEyeTracker, float gazeOutputFrequency);

		IList<string> GetAllEyeTrackingModes(IntPtr nativeEyeTracker);

		string GetEyeTrackingMode(IntPtr nativeEyeTracker);

		void SetEyeTrackingMode(IntPtr nativeEyeTracker, string eyeTrackingMode);

		/// <summary>
		/// The calibration members are grouped between EnterCalibrationMode and
		/// LeaveCalibrationMode; the interface itself declares no order among them.
		/// </summary>
		void EnterCalibrationMode(IntPtr nativeEyeTracker);

		void LeaveCalibrationMode(IntPtr nativeEyeTracker);

		CalibrationStatus CollectCalibrationData(IntPtr nativeEyeTracker, float x, float y);

		/// <summary>
		/// The monocular collect and discard calls take a SelectedEye of LeftEye, RightEye or
		/// BothEyes, while ComputeAndApplyMonocularCalibration takes no eye argument.
		/// </summary>
		CalibrationStatus CollectMonocularCalibrationData(IntPtr nativeEyeTracker, float x, float y, SelectedEye eyeToCalibrate);

		void DiscardCalibrationData(IntPtr nativeEyeTracker, float x, float y);

		void DiscardMonocularCalibrationData(IntPtr nativeEyeTracker, float x, float y, SelectedEye eyeToCalibrate);

		CalibrationStatus ComputeAndApplyCalibration(IntPtr nativeEyeTracker);

		CalibrationStatus ComputeAndApplyMonocularCalibration(IntPtr nativeEyeTracker);

		IList<CalibrationPoint> GetCalibrationResult(IntPtr nativeEyeTracker);

	    CalibrationData RetrieveCalibrationData(IntPtr nativeEyeTracker);

	    void ApplyCalibrationData(IntPtr nativeEyeTracker, CalibrationData calibrationData);

		DisplayArea GetDisplayArea(IntPtr nativeEyeTracker);

		void SetDisplayArea(IntPtr nativeEyeTracker, DisplayArea displayArea);

		void UnsubscribeFromLogs();

		void SubscribeToLogs(TobiiProLogCallback callback);

		FailedLicenseCollection ApplyLicenses(IntPtr nativeEyeTracker, LicenseCollection licenseKeyRing);

		void ClearAppliedLicenses(IntPtr nativeEyeTracker);

		/// <summary>
		/// Only a byte-array form exists here; the Stream and async overloads of
		/// IEyeTrackerMaintenance.UpdateFirmware have no direct counterpart on this interface.
		/// </summary>
		void UpdateFirmware(IntPtr nativeEyeTracker, byte[] firmware);

		/// <summary>
		/// GetSystemTimeStamp, like GetSdkVersion, takes no device handle, so it can be called
		/// without any eye tracker handle.
		/// </summary>
		long GetSystemTimeStamp();

		void SubscribeToExternalSignalReceivedEvent(IntPtr nativeEyeTracker, TobiiProExternalSignalReceivedCallback callback, IntPtr userData);

		void UnsubscribeFromExternalSignalReceivedEvent(IntPtr nativeEyeTracker, TobiiProExternalSignalReceivedCallback callback);

		byte[] GetDiagnosticsPackage(IntPtr nativeEyeTracker, int imageCount, int frequency, bool includeImages);

		void SubscribeToEyeImageReceivedEvent(IntPtr nativeEyeTracker, TobiiProEyeImageCallback callback, IntPtr userData);

		void UnsubscribeFromEyeImageReceivedEvent(IntPtr nativeEyeTracker, TobiiProEyeImageCallback callback);

		void SubscribeToEyeImageRawReceivedEvent(IntPtr nativeEyeTracker, TobiiProEyeImageRawCallback callback, IntPtr userData);

		void UnsubscribeFromEyeImageRawReceivedEvent(IntPtr nativeEyeTracker, TobiiProEyeImageRawCallback callback);

		void SubscribeToNotifications(IntPtr nativeEyeTracker, TobiiProNotificationCallback callback, IntPtr userData);

		void UnsubscribeFromNotifications(IntPtr nativeEyeTracker, TobiiProNotificationCallback callback);

		/// <summary>
		/// Returns the validation result directly, whereas the public TrySaveLicenseOnDevice
		/// returns bool and passes this result out through its out parameter.
		/// </summary>
		LicenseValidationResult SaveLicenseOnDevice(IntPtr nativeEyeTracker, LicenseKey licenseKey);

		/// <summary>
		/// Returns void with the key as an out value, whereas the public TryReadLicenseFromDevice
		/// returns bool.
		/// </summary>
		void ReadLicenseFromDevice(IntPtr nativeEyeTracker, out LicenseKey licenseKey);

		void ClearSavedLicenseFromDevice(IntPtr nativeEyeTracker);

		void SetDeviceName(IntPtr nativeEyeTracker, string deviceName);

		LicenseLevel GetLicenseLevel(IntPtr nativeEyeTracker);

		string GetStateString(IntPtr nativeEyeTracker, StateStringType stateType);

		FirmwarePackageCompatibility CheckFirmwarePackageCompatibility(IntPtr nativeEyeTracker, byte[] firmwarePackage);

		Version GetSdkVersion();

		void RefreshData(IntPtr nativeEyeTracker, IEyeTracker changeSource);
	}
}
