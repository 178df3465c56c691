/*
 * Wraps each native entry point in a method that hands the returned status to
 * ExceptionFactory.IfErrorCreateAndThrowException before any out value is used. It then turns
 * native results into public types: calibration samples are grouped into points, license results
 * are paired with their keys, fixed byte buffers are read as strings, and a diagnostics buffer is
 * grown until the package fits. The only state is the observer list, which Subscribe, the returned
 * Unsubscriber and RefreshData all touch under a lock on the list itself. Device handles come from
 * FindAllEyeTrackers or Get and are passed back into every per-device call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Tobii.Research.TobiiProInterop {

	/// <summary>
	/// Calls the native entry points, passes every status they return to ExceptionFactory, and
	/// converts between the native structs and the public types. Its observers receive the
	/// device's current record on each RefreshData.
	/// </summary>
	internal class EyeTrackerInterop : IEyeTrackerInterop {
		/// <summary>
		/// Shared by reference with every Unsubscriber. All reads and writes lock on this list
		/// object, so Subscribe, Dispose and RefreshData may run on different threads.
		/// </summary>
		private readonly List<ITobiiObserver<InteropEyeTrackerData>> observers = new List<ITobiiObserver<InteropEyeTrackerData>>();

		/// <summary>
		/// The same observer may be added more than once. It then gets each record once per entry,
		/// and each returned Unsubscriber removes one entry.
		/// </summary>
		public IDisposable Subscribe(ITobiiObserver<InteropEyeTrackerData> observer) {
			lock (observers) {
				observers.Add(observer);
			}
			return new Unsubscriber(observers, observer);
		}

		/// <summary>
		/// Builds a single record and gives that same instance to every observer.
		/// </summary>
		public void RefreshData(IntPtr nativeEyeTracker, IEyeTracker changeSource) {
			// Read before taking the lock, so the native call never runs while the list is locked.
			// If it throws, no observer is notified.
			InteropEyeTrackerData data = CreateEyeTrackerData(nativeEyeTracker);
			ITobiiObserver<InteropEyeTrackerData>[] current;
			lock (observers) {
				// Observers are called on a copy, outside the lock. An observer that subscribes or
				// disposes during OnNext changes the list, not this array, so the loop does not
				// fail with a modified-collection error, and a slow observer does not block
				// Subscribe.
				current = observers.ToArray();
			}
			foreach (ITobiiObserver<InteropEyeTrackerData> observer in current) {
				observer.OnNext(data);
			}
		}

		public void Terminate() {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.Terminate());
		}

		public ICollection<InteropEyeTrackerData> FindAllEyeTrackers() {
			// Each returned handle needs a second native call for its record, and an error on any
			// one of them escapes and discards the whole list. No devices gives an empty list.
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.FindAllEyeTrackers(out IntPtr[] eyeTrackers));
			return eyeTrackers.Select(CreateEyeTrackerData).ToList();
		}

		/// <summary>
		/// Null when no device answers at the address.
		/// </summary>
		public InteropEyeTrackerData Get(Uri address) {
			// OriginalString passes the address exactly as written, without Uri normalization. A
			// null address throws before the native call is made.
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetEyeTracker(address.OriginalString, out IntPtr eyeTracker));
			return eyeTracker == IntPtr.Zero ? null : CreateEyeTrackerData(eyeTracker);
		}

		/// <summary>
		/// The native side keeps only a function pointer to callback, so the caller must keep the
		/// delegate referenced until unsubscribing. If the garbage collector collects a delegate
		/// that is still subscribed, the next native call into it fails.
		/// </summary>
		public void SubscribeToGazeData(IntPtr nativeEyeTracker, TobiiProGazeDataCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToGazeData(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromGazeData(IntPtr nativeEyeTracker, TobiiProGazeDataCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromGazeData(nativeEyeTracker, callback));
		}

		public void SubscribeToEyeOpennessData(IntPtr nativeEyeTracker, TobiiProEyeOpennessDataCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToEyeOpennessData(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromEyeOpennessData(IntPtr nativeEyeTracker, TobiiProEyeOpennessDataCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromEyeOpennessData(nativeEyeTracker, callback));
		}

		public void SubscribeToUserPositionGuide(IntPtr nativeEyeTracker, TobiiProUserPositionGuideCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToUserPositionGuide(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromUserPositionGuide(IntPtr nativeEyeTracker, TobiiProUserPositionGuideCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromUserPositionGuide(nativeEyeTracker, callback));
		}

		public void SubscribeToTimeSynchronizationEvent(IntPtr nativeEyeTracker, TobiiProTimeSyncDataCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToTimeSynchronizationData(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromTimeSynchronizationEvent(IntPtr nativeEyeTracker, TobiiProTimeSyncDataCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromTimeSynchronizationData(nativeEyeTracker, callback));
		}

		public void SubscribeToEventErrorOccurredEvent(IntPtr nativeEyeTracker, TobiiProEventErrorCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToStreamErrors(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromEventErrorOccurredEvent(IntPtr nativeEyeTracker, TobiiProEventErrorCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromStreamErrors(nativeEyeTracker, callback));
		}

		public void SubscribeToExternalSignalReceivedEvent(IntPtr nativeEyeTracker, TobiiProExternalSignalReceivedCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToExternalSignal(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromExternalSignalReceivedEvent(IntPtr nativeEyeTracker, TobiiProExternalSignalReceivedCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromExternalSignal(nativeEyeTracker, callback));
		}

		public void SubscribeToEyeImageReceivedEvent(IntPtr nativeEyeTracker, TobiiProEyeImageCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToEyeImage(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromEyeImageReceivedEvent(IntPtr nativeEyeTracker, TobiiProEyeImageCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromEyeImage(nativeEyeTracker, callback));
		}

		public void SubscribeToEyeImageRawReceivedEvent(IntPtr nativeEyeTracker, TobiiProEyeImageRawCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToEyeImageRaw(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromEyeImageRawReceivedEvent(IntPtr nativeEyeTracker, TobiiProEyeImageRawCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromEyeImageRaw(nativeEyeTracker, callback));
		}

		public void SubscribeToNotifications(IntPtr nativeEyeTracker, TobiiProNotificationCallback callback, IntPtr userData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToNotifications(nativeEyeTracker, callback, userData));
		}

		public void UnsubscribeFromNotifications(IntPtr nativeEyeTracker, TobiiProNotificationCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromNotifications(nativeEyeTracker, callback));
		}

		/// <summary>
		/// Logs are subscribed for the runtime as a whole, without a device handle, and
		/// UnsubscribeFromLogs takes no callback.
		/// </summary>
		public void SubscribeToLogs(TobiiProLogCallback callback) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SubscribeToLogs(callback));
		}

		public void UnsubscribeFromLogs() {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UnsubscribeFromLogs());
		}

		/// <summary>
		/// The native array is returned as is. Through IList it can be read and changed in place,
		/// but Add or Remove throw NotSupportedException because an array has a fixed size.
		/// </summary>
		public IList<float> GetAllGazeOutputFrequencies(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetAllGazeOutputFrequencies(nativeEyeTracker, out float[] gazeOutputFrequencies));
			return gazeOutputFrequencies;
		}

		public float GetGazeOutputFrequency(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetGazeOutputFrequency(nativeEyeTracker, out float gazeOutputFrequency));
			return gazeOutputFrequency;
		}

		public void SetGazeOutputFrequency(IntPtr nativeEyeTracker, float gazeOutputFrequency) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SetGazeOutputFrequency(nativeEyeTracker, gazeOutputFrequency));
		}

		public IList<string> GetAllEyeTrackingModes(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetAllEyeTrackingModes(nativeEyeTracker, out string[] eyeTrackingModes));
			return eyeTrackingModes;
		}

		public string GetEyeTrackingMode(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetEyeTrackingMode(nativeEyeTracker, out string eyeTrackingMode));
			return eyeTrackingMode;
		}

		public void SetEyeTrackingMode(IntPtr nativeEyeTracker, string eyeTrackingMode) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SetEyeTrackingMode(nativeEyeTracker, eyeTrackingMode));
		}

		public void EnterCalibrationMode(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.EnterCalibrationMode(nativeEyeTracker));
		}

		public void LeaveCalibrationMode(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.LeaveCalibrationMode(nativeEyeTracker));
		}

		/// <summary>
		/// x and y are the target's position. The returned status is the native out value, read
		/// only after the status check.
		/// </summary>
		public CalibrationStatus CollectCalibrationData(IntPtr nativeEyeTracker, float x, float y) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.CollectCalibrationData(nativeEyeTracker, x, y, out CalibrationStatus calibrationStatus));
			return calibrationStatus;
		}

		public CalibrationStatus CollectMonocularCalibrationData(IntPtr nativeEyeTracker, float x, float y, SelectedEye eyeToCalibrate) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.CollectMonocularCalibrationData(nativeEyeTracker, x, y, eyeToCalibrate, out CalibrationStatus calibrationStatus));
			return calibrationStatus;
		}

		public void DiscardCalibrationData(IntPtr nativeEyeTracker, float x, float y) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.DiscardCalibrationData(nativeEyeTracker, x, y));
		}

		public void DiscardMonocularCalibrationData(IntPtr nativeEyeTracker, float x, float y, SelectedEye eyeToCalibrate) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.DiscardMonocularCalibrationData(nativeEyeTracker, x, y, eyeToCalibrate));
		}

		public CalibrationStatus ComputeAndApplyCalibration(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.ComputeAndApplyCalibration(nativeEyeTracker, out CalibrationStatus calibrationStatus));
			return calibrationStatus;
		}

		public CalibrationStatus ComputeAndApplyMonocularCalibration(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.ComputeAndApplyMonocularCalibration(nativeEyeTracker, out CalibrationStatus calibrationStatus));
			return calibrationStatus;
		}

		/// <summary>
		/// The device lists every sample with its point; samples of one position make one point.
		/// </summary>
		public IList<CalibrationPoint> GetCalibrationResult(IntPtr nativeEyeTracker) {
			// Groups samples by the display position built from their first two coordinates, in
			// order of first appearance. With samples at (0.1, 0.1), (0.9, 0.1) and (0.1, 0.1),
			// the result holds two points, the first with two samples in their original order.
			// Matching relies on NormalizedPoint2D equality of the float values, so positions must
			// be reported exactly alike. Each sample keeps its own left and right mapped gaze and
			// validity.
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetCalibrationResult(nativeEyeTracker, out InteropCalibrationPoint[] points));
			return points
				.GroupBy(point => new NormalizedPoint2D(point.PositionOnDisplayArea[0], point.PositionOnDisplayArea[1]))
				.Select(group => new CalibrationPoint(group.Key, new CalibrationSampleCollection(group.Select(point => new CalibrationSample(
					new CalibrationEyeData(new NormalizedPoint2D(point.LeftMappedGazeOnDisplayArea[0], point.LeftMappedGazeOnDisplayArea[1]), point.LeftValidity),
					new CalibrationEyeData(new NormalizedPoint2D(point.RightMappedGazeOnDisplayArea[0], point.RightMappedGazeOnDisplayArea[1]), point.RightValidity))).ToList())))
				.ToList();
		}

		public CalibrationData RetrieveCalibrationData(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.RetrieveCalibrationData(nativeEyeTracker, out byte[] data));
			return new CalibrationData(data);
		}

		public void ApplyCalibrationData(IntPtr nativeEyeTracker, CalibrationData calibrationData) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.ApplyCalibrationData(nativeEyeTracker, calibrationData.Data));
		}

		public DisplayArea GetDisplayArea(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetDisplayArea(nativeEyeTracker, out InteropDisplayArea displayArea));
			return new DisplayArea(displayArea);
		}

		public void SetDisplayArea(IntPtr nativeEyeTracker, DisplayArea displayArea) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SetDisplayArea(nativeEyeTracker, new InteropDisplayAreaCoordinates(displayArea)));
		}

		public FailedLicenseCollection ApplyLicenses(IntPtr nativeEyeTracker, LicenseCollection licenseKeyRing) {
			// One result slot per key, which the native call fills at the key's index.
			var validationResults = new LicenseValidationResult[licenseKeyRing.Count];
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.ApplyLicenses(nativeEyeTracker, licenseKeyRing.Select(licenseKey => licenseKey.Key).ToArray(), validationResults));
			// Pairs the key at index i with result i and keeps only those that are not Ok. For
			// three keys answered Ok, Tampered, Ok, the collection holds just the second key. This
			// relies on licenseKeyRing enumerating in the same order here as for the array passed
			// above. An empty key ring gives an empty collection.
			return new FailedLicenseCollection(licenseKeyRing
				.Select((licenseKey, i) => new FailedLicense(licenseKey, validationResults[i]))
				.Where(failedLicense => failedLicense.ValidationResult != LicenseValidationResult.Ok)
				.ToList());
		}

		public void ClearAppliedLicenses(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.ClearAppliedLicenses(nativeEyeTracker));
		}

		public LicenseValidationResult SaveLicenseOnDevice(IntPtr nativeEyeTracker, LicenseKey licenseKey) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SaveLicenseOnDevice(nativeEyeTracker, licenseKey.Key, out LicenseValidationResult validationResult));
			return validationResult;
		}

		public void ReadLicenseFromDevice(IntPtr nativeEyeTracker, out LicenseKey licenseKey) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.ReadLicenseFromDevice(nativeEyeTracker, out byte[] key));
			// A null key from the native call means no key is stored, and gives a null licenseKey
			// rather than an empty one.
			licenseKey = key == null ? null : new LicenseKey(key);
		}

		public void ClearSavedLicenseFromDevice(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.ClearSavedLicenseFromDevice(nativeEyeTracker));
		}

		public LicenseLevel GetLicenseLevel(IntPtr nativeEyeTracker) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetLicenseLevel(nativeEyeTracker, out LicenseLevel licenseLevel));
			return licenseLevel;
		}

		public void SetDeviceName(IntPtr nativeEyeTracker, string deviceName) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.SetDeviceName(nativeEyeTracker, deviceName));
		}

		public string GetStateString(IntPtr nativeEyeTracker, StateStringType stateType) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetStateString(nativeEyeTracker, stateType, out string state));
			return state;
		}

		public void UpdateFirmware(IntPtr nativeEyeTracker, byte[] firmware) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.UpdateFirmware(nativeEyeTracker, firmware));
		}

		public FirmwarePackageCompatibility CheckFirmwarePackageCompatibility(IntPtr nativeEyeTracker, byte[] firmwarePackage) {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.CheckFirmwarePackageCompatibility(nativeEyeTracker, firmwarePackage, out InteropFirmwarePackageCompatibility compatibility));
			// MatchModel is an integer flag, where any nonzero value means the model matches. Both
			// version strings come from fixed byte buffers through ReadString.
			return new FirmwarePackageCompatibility(compatibility.MatchModel != 0, ReadString(compatibility.FirmwareVersionOnDevice), ReadString(compatibility.FirmwareVersionInPackage), compatibility.VersionComparison);
		}

		/// <summary>
		/// The device fills a buffer the caller allocates; a call whose buffer is too small only
		/// gives the size it needs, so the call is repeated with that size.
		/// </summary>
		public byte[] GetDiagnosticsPackage(IntPtr nativeEyeTracker, int imageCount, int frequency, bool includeImages) {
			// Fields not set here keep their default of zero, so the first pass allocates an empty
			// buffer and mainly learns the needed size.
			var diagnostics = new InteropDiagnostics { ImageCount = imageCount, Frequency = frequency, IncludeImages = includeImages ? 1 : 0 };
			try {
				// Trace: the first call, with capacity 0, sets Size to, say, 4000. Since 4000 > 0,
				// the loop frees the buffer, allocates 4000 bytes and calls again, stopping once
				// Size is at most Capacity. If the package grows between calls, the loop simply
				// runs again.
				do {
					// Frees the previous, too-small buffer before allocating the next. On the
					// first pass Data is zero, which FreeHGlobal ignores.
					Marshal.FreeHGlobal(diagnostics.Data);
					diagnostics.Capacity = diagnostics.Size;
					diagnostics.Data = Marshal.AllocHGlobal(diagnostics.Capacity);
					ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetDiagnosticsPackage(nativeEyeTracker, ref diagnostics));
				} while ((long)diagnostics.Size > (long)diagnostics.Capacity);
				// Copies exactly Size bytes, since the buffer's capacity may be larger.
				var package = new byte[(long)diagnostics.Size];
				Marshal.Copy(diagnostics.Data, package, 0, package.Length);
				return package;
			}
			finally {
				// Frees the last buffer whether the copy succeeded or a call threw; the loop has
				// already freed every earlier one.
				Marshal.FreeHGlobal(diagnostics.Data);
			}
		}

		public long GetSystemTimeStamp() {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetSystemTimeStamp(out long timeStamp));
			return timeStamp;
		}

		public Version GetSdkVersion() {
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetSdkVersion(out string version));
			// Version parsing needs two to four dot-separated numbers, so any other text from the
			// native call throws here.
			return new Version(version);
		}

		private static InteropEyeTrackerData CreateEyeTrackerData(IntPtr nativeEyeTracker) {
			// One native call gives every field of the record. A failing status stops before the
			// Uri below is built.
			ExceptionFactory.IfErrorCreateAndThrowException(InteropNativeMethods.GetDeviceData(nativeEyeTracker,
				out string address, out string serialNumber, out string model, out string deviceName, out string firmwareVersion, out string runtimeVersion, out Capabilities capabilities));
			// new Uri throws UriFormatException when the address is not an absolute URI. The
			// handle is kept in the record so later per-device calls can be made with it.
			return new InteropEyeTrackerData {
				Address = new Uri(address),
				DeviceName = deviceName,
				SerialNumber = serialNumber,
				Model = model,
				FirmwareVersion = firmwareVersion,
				RuntimeVersion = runtimeVersion,
				DeviceCapabilities = capabilities,
				NativeEyeTracker = nativeEyeTracker
			};
		}

		/// <summary>
		/// A native string in a fixed buffer ends at its first zero byte.
		/// </summary>
		private static string ReadString(byte[] buffer) {
			// IndexOf gives -1 when the buffer has no zero byte, and the whole buffer is then
			// read. A buffer holding '1', '.', '2' followed by zeros gives "1.2".
			int length = Array.IndexOf(buffer, (byte)0);
			return Encoding.ASCII.GetString(buffer, 0, length < 0 ? buffer.Length : length);
		}

		/// <summary>
		/// Holds the interop's own list, not a copy, so its removal is seen by the next RefreshData
		/// snapshot.
		/// </summary>
		private class Unsubscriber : IDisposable {
			private readonly List<ITobiiObserver<InteropEyeTrackerData>> observers;
			private readonly ITobiiObserver<InteropEyeTrackerData> observer;

			internal Unsubscriber(List<ITobiiObserver<InteropEyeTrackerData>> observers, ITobiiObserver<InteropEyeTrackerData> observer) {
				this.observers = observers;
				this.observer = observer;
			}

			public void Dispose() {
				lock (observers) {
					// Removes one occurrence. Calling Dispose again removes another entry of the
					// same observer if there is one, and otherwise does nothing.
					observers.Remove(observer);
				}
			}
		}
	}
}
