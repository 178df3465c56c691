// Stand-in for the eye tracker's native runtime and the device: one simulated eye tracker in
// place of the maker's native library and hardware, which cannot be had here. It answers at the
// address in EYETRACKER_STANDIN_ADDRESS (default tobii-prp://localhost/) and, while anything is
// subscribed, plays the script named by EYETRACKER_STANDIN_SCRIPT (format: README.md), one line a
// tick at its gaze output frequency; with no script every tick finds no eyes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using StreamType = Tobii.Research.TobiiProInterop.InteropCallbacks.SubscriberType;

namespace Tobii.Research.TobiiProInterop
{
    /// <summary>
    /// One method a native entry point, each returning the call's status. Stream records reach the
    /// subscribed callback as a pointer to the struct in unmanaged memory, from one worker thread.
    /// </summary>
    internal static class InteropNativeMethods
    {
        const int ImageWidth = 32, ImageHeight = 24;
        const string SerialNumber = "STANDIN-0001", Model = "STANDIN", RuntimeVersion = "1.0.0";
        const string CalibrationHeader = "STANDIN-CALIBRATION";
        static readonly IntPtr device = new IntPtr(1);
        static readonly object sync = new object();
        static readonly long startTimeStamp = Now();
        static readonly float[] frequencies = { 60f, 120f };
        static readonly string[] modes = { "Default", "Bright" };

        static string deviceName = "Stand-in eye tracker", firmwareVersion = "1.0.0";
        static float frequency = 60f;
        static string mode = "Default";
        static DisplayArea displayArea = new DisplayArea(new Point3D(-255f, 300f, 0f), new Point3D(-255f, 10f, 0f), new Point3D(255f, 300f, 0f));
        static bool connected = true, calibrating, initialSignal;
        static string faults = "", warnings = "";
        static uint port;
        static float[] gaze;
        static readonly List<InteropCalibrationPoint> collected = new List<InteropCalibrationPoint>();
        static InteropCalibrationPoint[] applied = new InteropCalibrationPoint[0];

        static readonly Dictionary<StreamType, KeyValuePair<Action<IntPtr, IntPtr>, IntPtr>> streams = new Dictionary<StreamType, KeyValuePair<Action<IntPtr, IntPtr>, IntPtr>>();
        static readonly List<InteropNotification> pending = new List<InteropNotification>();
        static TobiiProLogCallback log;
        static Thread worker;
        static string[] script;
        static int line;

        static Uri Address => new Uri(Environment.GetEnvironmentVariable("EYETRACKER_STANDIN_ADDRESS") ?? "tobii-prp://localhost/");

        /// <summary>
        /// The real library searches for connected devices; this stub reports only its one
        /// simulated handle, or none while the script has put it in the lost state.
        /// </summary>
        internal static InteropStatus FindAllEyeTrackers(out IntPtr[] eyeTrackers)
        {
            lock (sync)
            {
                eyeTrackers = connected ? new[] { device } : new IntPtr[0];
                Log(LogLevel.Information, "Found " + eyeTrackers.Length + " eye tracker(s).");
                return InteropStatus.StatusOk;
            }
        }

        /// <summary>
        /// Gives IntPtr.Zero when no device answers at the address.
        /// </summary>
        internal static InteropStatus GetEyeTracker(string address, out IntPtr eyeTracker)
        {
            // The real library connects to whatever device answers at the address; this stub only
            // compares the address with the single one it simulates.
            eyeTracker = new Uri(address) == Address ? device : IntPtr.Zero;
            return eyeTracker == device ? Do(device) : InteropStatus.StatusOk;
        }

        internal static InteropStatus GetDeviceData(IntPtr eyeTracker, out string address, out string serialNumber, out string model, out string name, out string firmware, out string runtime, out Capabilities capabilities)
        {
            lock (sync)
            {
                address = Address.OriginalString;
                serialNumber = SerialNumber;
                model = Model;
                name = deviceName;
                firmware = firmwareVersion;
                runtime = RuntimeVersion;
                // Every flag of Capabilities is reported, whereas the real library reports only
                // what the connected device supports.
                capabilities = Enum.GetValues(typeof(Capabilities)).Cast<Capabilities>().Aggregate((all, flag) => all | flag);
                return Do(eyeTracker);
            }
        }

        internal static InteropStatus Terminate()
        {
            lock (sync)
            {
                Log(LogLevel.Information, "Terminated.");
                streams.Clear();
                pending.Clear();
                calibrating = false;
                worker = null;
                log = null;
                return InteropStatus.StatusOk;
            }
        }

        internal static InteropStatus GetSystemTimeStamp(out long timeStamp)
        {
            timeStamp = Now();
            return InteropStatus.StatusOk;
        }

        internal static InteropStatus GetSdkVersion(out string version)
        {
            // Gives this assembly's version rather than the version of the native library.
            version = typeof(InteropNativeMethods).Assembly.GetName().Version.ToString();
            return InteropStatus.StatusOk;
        }

        internal static InteropStatus SubscribeToLogs(TobiiProLogCallback callback)
        {
            lock (sync)
            {
                log = callback;
                return InteropStatus.StatusOk;
            }
        }

        internal static InteropStatus UnsubscribeFromLogs()
        {
            lock (sync)
            {
                log = null;
                return InteropStatus.StatusOk;
            }
        }

        /// <summary>
        /// Sends the message to the stream-error subscriber, on the calling thread.
        /// </summary>
        internal static InteropStatus ReportEventError(IntPtr eyeTracker, string message)
        {
            var sends = new List<Action>();
            lock (sync)
            {
                Log(LogLevel.Error, message);
                long now = Now();
                Add(sends, StreamType.EventError, _ => new InteropStreamErrorData { SystemTimeStamp = now, ErrorType = EventErrorType.UserError, ErrorSource = EventErrorSource.User, Message = message });
            }
            sends.ForEach(send => send());
            return InteropStatus.StatusOk;
        }

        internal static InteropStatus SubscribeToGazeData(IntPtr eyeTracker, TobiiProGazeDataCallback callback, IntPtr userData) => Subscribe(StreamType.GazeData, eyeTracker, callback.Invoke, userData);
        /// <summary>
        /// The callback and handle arguments are ignored, so unsubscribing ends whatever
        /// subscription the stream has. The real library removes the given callback.
        /// </summary>
        internal static InteropStatus UnsubscribeFromGazeData(IntPtr eyeTracker, TobiiProGazeDataCallback callback) => Unsubscribe(StreamType.GazeData);
        internal static InteropStatus SubscribeToEyeOpennessData(IntPtr eyeTracker, TobiiProEyeOpennessDataCallback callback, IntPtr userData) => Subscribe(StreamType.EyeOpenness, eyeTracker, callback.Invoke, userData);
        internal static InteropStatus UnsubscribeFromEyeOpennessData(IntPtr eyeTracker, TobiiProEyeOpennessDataCallback callback) => Unsubscribe(StreamType.EyeOpenness);
        internal static InteropStatus SubscribeToUserPositionGuide(IntPtr eyeTracker, TobiiProUserPositionGuideCallback callback, IntPtr userData) => Subscribe(StreamType.UserPositionGuide, eyeTracker, callback.Invoke, userData);
        internal static InteropStatus UnsubscribeFromUserPositionGuide(IntPtr eyeTracker, TobiiProUserPositionGuideCallback callback) => Unsubscribe(StreamType.UserPositionGuide);
        internal static InteropStatus SubscribeToTimeSynchronizationData(IntPtr eyeTracker, TobiiProTimeSyncDataCallback callback, IntPtr userData) => Subscribe(StreamType.TimeSynchronization, eyeTracker, callback.Invoke, userData);
        internal static InteropStatus UnsubscribeFromTimeSynchronizationData(IntPtr eyeTracker, TobiiProTimeSyncDataCallback callback) => Unsubscribe(StreamType.TimeSynchronization);
        internal static InteropStatus SubscribeToExternalSignal(IntPtr eyeTracker, TobiiProExternalSignalReceivedCallback callback, IntPtr userData) => Subscribe(StreamType.ExternalSignal, eyeTracker, callback.Invoke, userData);
        internal static InteropStatus UnsubscribeFromExternalSignal(IntPtr eyeTracker, TobiiProExternalSignalReceivedCallback callback) => Unsubscribe(StreamType.ExternalSignal);
        internal static InteropStatus SubscribeToStreamErrors(IntPtr eyeTracker, TobiiProEventErrorCallback callback, IntPtr userData) => Subscribe(StreamType.EventError, eyeTracker, callback.Invoke, userData);
        internal static InteropStatus UnsubscribeFromStreamErrors(IntPtr eyeTracker, TobiiProEventErrorCallback callback) => Unsubscribe(StreamType.EventError);
        internal static InteropStatus SubscribeToEyeImage(IntPtr eyeTracker, TobiiProEyeImageCallback callback, IntPtr userData) => Subscribe(StreamType.EyeImage, eyeTracker, callback.Invoke, userData);
        internal static InteropStatus UnsubscribeFromEyeImage(IntPtr eyeTracker, TobiiProEyeImageCallback callback) => Unsubscribe(StreamType.EyeImage);
        internal static InteropStatus SubscribeToEyeImageRaw(IntPtr eyeTracker, TobiiProEyeImageRawCallback callback, IntPtr userData) => Subscribe(StreamType.EyeImageRaw, eyeTracker, callback.Invoke, userData);
        internal static InteropStatus UnsubscribeFromEyeImageRaw(IntPtr eyeTracker, TobiiProEyeImageRawCallback callback) => Unsubscribe(StreamType.EyeImageRaw);
        internal static InteropStatus SubscribeToNotifications(IntPtr eyeTracker, TobiiProNotificationCallback callback, IntPtr userData) => Subscribe(StreamType.Notification, eyeTracker, callback.Invoke, userData);
        internal static InteropStatus UnsubscribeFromNotifications(IntPtr eyeTracker, TobiiProNotificationCallback callback) => Unsubscribe(StreamType.Notification);

        internal static InteropStatus GetAllGazeOutputFrequencies(IntPtr eyeTracker, out float[] gazeOutputFrequencies)
        {
            gazeOutputFrequencies = (float[])frequencies.Clone();
            return Do(eyeTracker);
        }

        internal static InteropStatus GetGazeOutputFrequency(IntPtr eyeTracker, out float gazeOutputFrequency)
        {
            gazeOutputFrequency = frequency;
            return Do(eyeTracker);
        }

        internal static InteropStatus SetGazeOutputFrequency(IntPtr eyeTracker, float gazeOutputFrequency)
        {
            return Do(eyeTracker, () =>
            {
                if (!frequencies.Contains(gazeOutputFrequency)) return InteropStatus.InvalidParameter;
                frequency = gazeOutputFrequency;
                Log(LogLevel.Information, "Gaze output frequency set to " + frequency.ToString(CultureInfo.InvariantCulture) + " Hz.");
                Notify(new InteropNotification { NotificationType = InteropNotificationType.GazeOutputFrequencyChanged, GazeOutputFrequency = frequency });
                return InteropStatus.StatusOk;
            });
        }

        internal static InteropStatus GetAllEyeTrackingModes(IntPtr eyeTracker, out string[] eyeTrackingModes)
        {
            eyeTrackingModes = (string[])modes.Clone();
            return Do(eyeTracker);
        }

        internal static InteropStatus GetEyeTrackingMode(IntPtr eyeTracker, out string eyeTrackingMode)
        {
            eyeTrackingMode = mode;
            return Do(eyeTracker);
        }

        internal static InteropStatus SetEyeTrackingMode(IntPtr eyeTracker, string eyeTrackingMode)
        {
            return Do(eyeTracker, () =>
            {
                if (!modes.Contains(eyeTrackingMode)) return InteropStatus.InvalidParameter;
                mode = eyeTrackingMode;
                Log(LogLevel.Information, "Eye tracking mode set to " + mode + ".");
                Notify(new InteropNotification { NotificationType = InteropNotificationType.EyeTrackingModeChanged });
                return InteropStatus.StatusOk;
            });
        }

        internal static InteropStatus GetDisplayArea(IntPtr eyeTracker, out InteropDisplayArea interopDisplayArea)
        {
            lock (sync)
            {
                interopDisplayArea = ToInterop(displayArea);
                return Do(eyeTracker);
            }
        }

        internal static InteropStatus SetDisplayArea(IntPtr eyeTracker, InteropDisplayAreaCoordinates coordinates)
        {
            return Do(eyeTracker, () =>
            {
                var area = new DisplayArea(new Point3D(coordinates.TopLeft), new Point3D(coordinates.BottomLeft), new Point3D(coordinates.TopRight));
                if (area.Width == 0 || area.Height == 0) return InteropStatus.DisplayAreaNotValid;
                displayArea = area;
                Log(LogLevel.Information, "Display area set.");
                Notify(new InteropNotification { NotificationType = InteropNotificationType.DisplayAreaChanged, DisplayArea = ToInterop(area) });
                return InteropStatus.StatusOk;
            });
        }

        internal static InteropStatus SetDeviceName(IntPtr eyeTracker, string name)
        {
            return Do(eyeTracker, () =>
            {
                if (string.IsNullOrEmpty(name)) return InteropStatus.InvalidParameter;
                deviceName = name;
                Log(LogLevel.Information, "Device name set to " + name + ".");
                return InteropStatus.StatusOk;
            });
        }

        internal static InteropStatus GetStateString(IntPtr eyeTracker, StateStringType stateType, out string state)
        {
            state = stateType == StateStringType.Fault ? faults : warnings;
            return Do(eyeTracker);
        }

        internal static InteropStatus EnterCalibrationMode(IntPtr eyeTracker)
        {
            return Do(eyeTracker, () =>
            {
                if (calibrating) return InteropStatus.SeCalibrationAlreadyStarted;
                calibrating = true;
                collected.Clear();
                if (worker == null) ReadScript();
                Notify(new InteropNotification { NotificationType = InteropNotificationType.CalibrationModeEntered });
                return InteropStatus.StatusOk;
            });
        }

        internal static InteropStatus LeaveCalibrationMode(IntPtr eyeTracker)
        {
            return Do(eyeTracker, () =>
            {
                if (!calibrating) return InteropStatus.SeCalibrationNotStarted;
                calibrating = false;
                Notify(new InteropNotification { NotificationType = InteropNotificationType.CalibrationModeLeft });
                return InteropStatus.StatusOk;
            });
        }

        internal static InteropStatus CollectCalibrationData(IntPtr eyeTracker, float x, float y, out CalibrationStatus calibrationStatus) => CollectMonocularCalibrationData(eyeTracker, x, y, SelectedEye.BothEyes, out calibrationStatus);

        /// <summary>
        /// Records the current gaze sample for the point; Failure when no eyes are found.
        /// </summary>
        internal static InteropStatus CollectMonocularCalibrationData(IntPtr eyeTracker, float x, float y, SelectedEye eye, out CalibrationStatus calibrationStatus)
        {
            CalibrationStatus result = CalibrationStatus.Failure;
            InteropStatus status = Do(eyeTracker, () =>
            {
                InteropStatus pointStatus = CheckPoint(x, y);
                if (pointStatus != InteropStatus.StatusOk) return pointStatus;
                if (worker == null) Step(new List<Action>());
                if (gaze == null) return InteropStatus.StatusOk;
                collected.Add(new InteropCalibrationPoint
                {
                    PositionOnDisplayArea = new[] { x, y },
                    LeftMappedGazeOnDisplayArea = gaze,
                    LeftValidity = eye != SelectedEye.RightEye ? CalibrationEyeValidity.ValidAndUsed : CalibrationEyeValidity.InvalidAndNotUsed,
                    RightMappedGazeOnDisplayArea = gaze,
                    RightValidity = eye != SelectedEye.LeftEye ? CalibrationEyeValidity.ValidAndUsed : CalibrationEyeValidity.InvalidAndNotUsed,
                });
                result = CalibrationStatus.Success;
                return InteropStatus.StatusOk;
            });
            calibrationStatus = result;
            return status;
        }

        internal static InteropStatus DiscardCalibrationData(IntPtr eyeTracker, float x, float y) => DiscardMonocularCalibrationData(eyeTracker, x, y, SelectedEye.BothEyes);

        internal static InteropStatus DiscardMonocularCalibrationData(IntPtr eyeTracker, float x, float y, SelectedEye eye)
        {
            return Do(eyeTracker, () =>
            {
                InteropStatus pointStatus = CheckPoint(x, y);
                if (pointStatus != InteropStatus.StatusOk) return pointStatus;
                for (int i = collected.Count - 1; i >= 0; i--)
                {
                    InteropCalibrationPoint point = collected[i];
                    if (point.PositionOnDisplayArea[0] != x || point.PositionOnDisplayArea[1] != y) continue;
                    if (eye != SelectedEye.RightEye) point.LeftValidity = CalibrationEyeValidity.InvalidAndNotUsed;
                    if (eye != SelectedEye.LeftEye) point.RightValidity = CalibrationEyeValidity.InvalidAndNotUsed;
                    collected[i] = point;
                    if (point.LeftValidity == point.RightValidity && point.LeftValidity == CalibrationEyeValidity.InvalidAndNotUsed) collected.RemoveAt(i);
                }
                return InteropStatus.StatusOk;
            });
        }

        internal static InteropStatus ComputeAndApplyCalibration(IntPtr eyeTracker, out CalibrationStatus calibrationStatus) => Compute(eyeTracker, false, out calibrationStatus);

        internal static InteropStatus ComputeAndApplyMonocularCalibration(IntPtr eyeTracker, out CalibrationStatus calibrationStatus) => Compute(eyeTracker, true, out calibrationStatus);

        internal static InteropStatus GetCalibrationResult(IntPtr eyeTracker, out InteropCalibrationPoint[] points)
        {
            points = applied;
            return Do(eyeTracker);
        }

        internal static InteropStatus RetrieveCalibrationData(IntPtr eyeTracker, out byte[] data)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            InteropStatus status = Do(eyeTracker, () =>
            {
                // The blob uses this stub's own format of header, point count and per-point floats
                // and validities, not the device's calibration data. Data taken from a real device
                // is therefore refused by ApplyCalibrationData here.
                writer.Write(CalibrationHeader);
                writer.Write(applied.Length);
                foreach (InteropCalibrationPoint point in applied)
                {
                    foreach (float value in point.PositionOnDisplayArea.Concat(point.LeftMappedGazeOnDisplayArea).Concat(point.RightMappedGazeOnDisplayArea))
                    {
                        writer.Write(value);
                    }
                    writer.Write((int)point.LeftValidity);
                    writer.Write((int)point.RightValidity);
                }
                return InteropStatus.StatusOk;
            });
            data = stream.ToArray();
            return status;
        }

        /// <summary>
        /// Takes back only what RetrieveCalibrationData gave; anything else is an invalid parameter.
        /// </summary>
        internal static InteropStatus ApplyCalibrationData(IntPtr eyeTracker, byte[] data)
        {
            return Do(eyeTracker, () =>
            {
                InteropCalibrationPoint[] points;
                try
                {
                    var reader = new BinaryReader(new MemoryStream(data));
                    if (reader.ReadString() != CalibrationHeader) return InteropStatus.InvalidParameter;
                    points = new InteropCalibrationPoint[reader.ReadInt32()];
                    for (int i = 0; i < points.Length; i++)
                    {
                        Func<float[]> pair = () => new[] { reader.ReadSingle(), reader.ReadSingle() };
                        points[i] = new InteropCalibrationPoint { PositionOnDisplayArea = pair(), LeftMappedGazeOnDisplayArea = pair(), RightMappedGazeOnDisplayArea = pair(), LeftValidity = (CalibrationEyeValidity)reader.ReadInt32(), RightValidity = (CalibrationEyeValidity)reader.ReadInt32() };
                    }
                    if (reader.BaseStream.Position != data.Length) return InteropStatus.InvalidParameter;
                }
                catch (Exception)
                {
                    // Null, short or garbled data.
                    return InteropStatus.InvalidParameter;
                }
                applied = points;
                Notify(new InteropNotification { NotificationType = InteropNotificationType.CalibrationChanged });
                return InteropStatus.StatusOk;
            });
        }

        /// <summary>
        /// The device accepts no licence key: every key is refused, and none is kept.
        /// </summary>
        internal static InteropStatus ApplyLicenses(IntPtr eyeTracker, byte[][] licenseKeys, LicenseValidationResult[] validationResults)
        {
            return Do(eyeTracker, () =>
            {
                for (int i = 0; i < licenseKeys.Length; i++)
                {
                    // A real device validates each key and can answer Ok; this stub marks every
                    // key Tampered without reading it.
                    validationResults[i] = LicenseValidationResult.Tampered;
                }
                Log(LogLevel.Warning, licenseKeys.Length + " licence key(s) refused.");
                return InteropStatus.StatusOk;
            });
        }

        internal static InteropStatus ClearAppliedLicenses(IntPtr eyeTracker) => Do(eyeTracker);

        internal static InteropStatus SaveLicenseOnDevice(IntPtr eyeTracker, byte[] licenseKey, out LicenseValidationResult validationResult)
        {
            // Refuses the key as Tampered and stores nothing, where the real library validates the
            // key and saves it on success.
            validationResult = LicenseValidationResult.Tampered;
            return Do(eyeTracker);
        }

        internal static InteropStatus ReadLicenseFromDevice(IntPtr eyeTracker, out byte[] licenseKey)
        {
            // Always reports that no key is stored.
            licenseKey = null;
            return Do(eyeTracker);
        }

        internal static InteropStatus ClearSavedLicenseFromDevice(IntPtr eyeTracker) => Do(eyeTracker);

        internal static InteropStatus GetLicenseLevel(IntPtr eyeTracker, out LicenseLevel licenseLevel)
        {
            // A fixed level, not one derived from any applied license.
            licenseLevel = LicenseLevel.Professional;
            return Do(eyeTracker);
        }

        /// <summary>
        /// A package's first line is "MODEL VERSION".
        /// </summary>
        internal static InteropStatus CheckFirmwarePackageCompatibility(IntPtr eyeTracker, byte[] firmwarePackage, out InteropFirmwarePackageCompatibility compatibility)
        {
            var result = new InteropFirmwarePackageCompatibility { FirmwareVersionOnDevice = new byte[512], FirmwareVersionInPackage = new byte[512] };
            InteropStatus status = Do(eyeTracker, () =>
            {
                // Here a package is only a text line of model and version, not a firmware image,
                // and UpdateFirmware merely records that version.
                if (!ReadPackage(firmwarePackage, out string model, out Version version)) return InteropStatus.FirmwareUpgradeInvalidParameter;
                int comparison = version.CompareTo(new Version(firmwareVersion));
                result.MatchModel = model == Model ? 1 : 0;
                result.VersionComparison = comparison > 0 ? VersionComparison.Upgrade : comparison < 0 ? VersionComparison.Downgrade : VersionComparison.Same;
                Encoding.ASCII.GetBytes(firmwareVersion, 0, firmwareVersion.Length, result.FirmwareVersionOnDevice, 0);
                Encoding.ASCII.GetBytes(version.ToString(), 0, version.ToString().Length, result.FirmwareVersionInPackage, 0);
                return InteropStatus.StatusOk;
            });
            compatibility = result;
            return status;
        }

        internal static InteropStatus UpdateFirmware(IntPtr eyeTracker, byte[] firmware)
        {
            return Do(eyeTracker, () =>
            {
                if (!ReadPackage(firmware, out string model, out Version version)) return InteropStatus.FirmwareUpgradeInvalidParameter;
                if (model != Model) return InteropStatus.FirmwareUpgradeDeviceMismatch;
                firmwareVersion = version.ToString();
                Log(LogLevel.Information, "Firmware updated to " + firmwareVersion + ".");
                return InteropStatus.StatusOk;
            });
        }

        /// <summary>
        /// Writes a text report of the device's state into the caller's buffer when it has the
        /// capacity, and always sets Size to the report's length.
        /// </summary>
        internal static InteropStatus GetDiagnosticsPackage(IntPtr eyeTracker, ref InteropDiagnostics diagnostics)
        {
            InteropDiagnostics request = diagnostics;
            InteropStatus status = Do(eyeTracker, () =>
            {
                // The report is a plain text summary built by this stub, with each requested image
                // as a Base64 line, not the device's own diagnostics data.
                if (request.ImageCount < 0 || request.Frequency <= 0) return InteropStatus.InvalidParameter;
                var report = new StringBuilder();
                report.AppendLine("Serial number: " + SerialNumber).AppendLine("Model: " + Model).AppendLine("Device name: " + deviceName);
                report.AppendLine("Firmware version: " + firmwareVersion).AppendLine("Runtime version: " + RuntimeVersion);
                report.AppendLine("Gaze output frequency: " + frequency.ToString(CultureInfo.InvariantCulture)).AppendLine("Eye tracking mode: " + mode);
                report.AppendLine(string.Format(CultureInfo.InvariantCulture, "Display area: {0} x {1} mm", displayArea.Width, displayArea.Height));
                report.AppendLine("Calibration samples: " + applied.Length).AppendLine("Faults: " + faults).AppendLine("Warnings: " + warnings);
                for (int i = 0; request.IncludeImages != 0 && i < request.ImageCount; i++)
                {
                    report.AppendLine(string.Format(CultureInfo.InvariantCulture, "Eye image {0} at {1} Hz, {2}x{3} 8-bit: {4}", i, request.Frequency, ImageWidth, ImageHeight, Convert.ToBase64String(EyeImagePixels(gaze))));
                }
                byte[] bytes = Encoding.UTF8.GetBytes(report.ToString());
                if ((long)request.Capacity >= bytes.Length) Marshal.Copy(bytes, 0, request.Data, bytes.Length);
                request.Size = (IntPtr)bytes.Length;
                return InteropStatus.StatusOk;
            });
            diagnostics = request;
            return status;
        }

        /// <summary>
        /// Runs the call on the device under the lock: an unknown handle is unavailable, and while
        /// the connection is lost every call fails. Errors go to the log.
        /// </summary>
        static InteropStatus Do(IntPtr eyeTracker, Func<InteropStatus> call = null)
        {
            lock (sync)
            {
                InteropStatus status = eyeTracker != device ? InteropStatus.SeNotAvailable
                    : !connected ? InteropStatus.SeConnectionFailed
                    : call == null ? InteropStatus.StatusOk : call();
                if (status != InteropStatus.StatusOk) Log(LogLevel.Error, "Call failed: " + status + ".");
                return status;
            }
        }

        static InteropStatus CheckPoint(float x, float y)
        {
            if (!calibrating) return InteropStatus.SeCalibrationNotStarted;
            return x < 0 || x > 1 || y < 0 || y > 1 ? InteropStatus.OutOfBounds : InteropStatus.StatusOk;
        }

        static InteropStatus Compute(IntPtr eyeTracker, bool monocular, out CalibrationStatus calibrationStatus)
        {
            CalibrationStatus result = CalibrationStatus.Failure;
            InteropStatus status = Do(eyeTracker, () =>
            {
                if (!calibrating) return InteropStatus.SeCalibrationNotStarted;
                bool left = collected.Any(point => point.LeftValidity == CalibrationEyeValidity.ValidAndUsed);
                bool right = collected.Any(point => point.RightValidity == CalibrationEyeValidity.ValidAndUsed);
                if (!left && !right) return InteropStatus.StatusOk;
                result = !monocular || (left && right) ? CalibrationStatus.Success : left ? CalibrationStatus.SuccessLeftEye : CalibrationStatus.SuccessRightEye;
                applied = collected.ToArray();
                Notify(new InteropNotification { NotificationType = InteropNotificationType.CalibrationChanged });
                return InteropStatus.StatusOk;
            });
            calibrationStatus = result;
            return status;
        }

        static bool ReadPackage(byte[] package, out string model, out Version version)
        {
            string[] words = Encoding.UTF8.GetString(package ?? new byte[0]).Split('\n')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            model = words.Length > 0 ? words[0] : null;
            version = null;
            return words.Length == 2 && Version.TryParse(words[1], out version);
        }

        static InteropStatus Subscribe(StreamType stream, IntPtr eyeTracker, Action<IntPtr, IntPtr> callback, IntPtr userData)
        {
            return Do(eyeTracker, () =>
            {
                streams[stream] = new KeyValuePair<Action<IntPtr, IntPtr>, IntPtr>(callback, userData);
                initialSignal |= stream == StreamType.ExternalSignal;
                Log(LogLevel.Information, stream + " stream started.");
                if (worker == null)
                {
                    ReadScript();
                    worker = new Thread(Run) { IsBackground = true, Name = "Eye tracker stand-in" };
                    worker.Start();
                }
                return InteropStatus.StatusOk;
            });
        }

        /// <summary>
        /// Needs no device, so it also works while the connection is lost.
        /// </summary>
        static InteropStatus Unsubscribe(StreamType stream)
        {
            lock (sync)
            {
                if (streams.Remove(stream)) Log(LogLevel.Information, stream + " stream stopped.");
                if (streams.Count == 0) worker = null;
                return InteropStatus.StatusOk;
            }
        }

        static void ReadScript()
        {
            string path = Environment.GetEnvironmentVariable("EYETRACKER_STANDIN_SCRIPT");
            script = string.IsNullOrEmpty(path) ? new string[0]
                : File.ReadAllLines(path).Select(text => text.Trim()).Where(text => text.Length > 0 && !text.StartsWith("#")).ToArray();
            line = 0;
        }

        /// <summary>
        /// Ticks at the gaze output frequency until it is no longer the worker: the last
        /// unsubscribe or Terminate ends it. Records are built under the lock and sent outside it.
        /// </summary>
        static void Run()
        {
            var clock = Stopwatch.StartNew();
            double due = 0;
            while (true)
            {
                var sends = new List<Action>();
                lock (sync)
                {
                    if (worker != Thread.CurrentThread) return;
                    Step(sends);
                    due = Math.Max(due, clock.Elapsed.TotalMilliseconds) + 1000.0 / frequency;
                }
                sends.ForEach(send => send());
                int wait = (int)(due - clock.Elapsed.TotalMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
            }
        }

        /// <summary>
        /// Takes the next script line: a gaze point (with the port value), "-" for no eyes, or a
        /// device event.
        /// </summary>
        static void Step(List<Action> sends)
        {
            if (script == null) ReadScript();
            string text = script.Length == 0 ? "-" : script[line++ % script.Length];
            string[] words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string rest = text.Substring(words[0].Length).Trim();
            uint lastPort = port;
            if (initialSignal) Signal(sends, ExternalSignalChangeType.InitialValue);
            initialSignal = false;
            switch (words[0])
            {
                case "lost":
                    connected = false;
                    Log(LogLevel.Warning, "Connection lost.");
                    Notify(new InteropNotification { NotificationType = InteropNotificationType.ConnectionLost });
                    break;
                case "restored":
                    connected = true;
                    Log(LogLevel.Information, "Connection restored.");
                    Notify(new InteropNotification { NotificationType = InteropNotificationType.ConnectionRestored });
                    Signal(sends, ExternalSignalChangeType.ConnectionRestored);
                    break;
                case "fault":
                    faults = rest;
                    Notify(new InteropNotification { NotificationType = InteropNotificationType.DeviceFaults });
                    break;
                case "warning":
                    warnings = rest;
                    Notify(new InteropNotification { NotificationType = InteropNotificationType.DeviceWarnings });
                    break;
                case "overflow":
                    Notify(new InteropNotification { NotificationType = InteropNotificationType.StreamBufferOverflow });
                    break;
                default:
                    float[] point = words.Length >= 2 ? new[] { Parse(words[0]), Parse(words[1]) } : null;
                    gaze = point != null && !float.IsNaN(point[0]) && !float.IsNaN(point[1]) ? point : null;
                    port = words.Length > 2 && uint.TryParse(words[2], out uint value) ? value : 0;
                    if (connected) SendRecords(sends);
                    if (connected && port != lastPort) Signal(sends, ExternalSignalChangeType.ValueChanged);
                    break;
            }
            foreach (InteropNotification notification in pending)
            {
                Add(sends, StreamType.Notification, _ => notification);
            }
            pending.Clear();
        }

        static float Parse(string word) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : float.NaN;

        /// <summary>
        /// One record for every subscribed data stream, built from the current gaze point.
        /// </summary>
        static void SendRecords(List<Action> sends)
        {
            long system = Now(), deviceTime = system - startTimeStamp;
            float[] point = gaze;
            Validity validity = point == null ? Validity.Invalid : Validity.Valid;
            float[] onDisplay = point ?? new[] { float.NaN, float.NaN };
            float[] user = UserPoint(onDisplay[0], onDisplay[1], 0, 0);
            float[] leftEye = UserPoint(0.5f, 0.5f, -32f, 600f), rightEye = UserPoint(0.5f, 0.5f, 32f, 600f);
            float found = point == null ? float.NaN : 1f;
            Add(sends, StreamType.GazeData, _ => new InteropGazeData
            {
                DeviceTimeStamp = deviceTime, SystemTimeStamp = system,
                LeftGazePointOnDisplayArea = onDisplay, LeftGazePointInUserCoordinateSystem = user, LeftGazePointValidity = validity,
                LeftPupilDiameter = 3f * found, LeftPupilValidity = validity,
                LeftGazeOriginInUserCoordinateSystem = leftEye.Select(value => value * found).ToArray(), LeftGazeOriginValidity = validity,
                RightGazePointOnDisplayArea = onDisplay, RightGazePointInUserCoordinateSystem = user, RightGazePointValidity = validity,
                RightPupilDiameter = 3f * found, RightPupilValidity = validity,
                RightGazeOriginInUserCoordinateSystem = rightEye.Select(value => value * found).ToArray(), RightGazeOriginValidity = validity,
            });
            Add(sends, StreamType.EyeOpenness, _ => new InteropEyeOpennessData
            {
                DeviceTimeStamp = deviceTime, SystemTimeStamp = system,
                LeftEyeValidity = validity, LeftEyeOpenness = 11f * found, RightEyeValidity = validity, RightEyeOpenness = 11f * found,
            });
            Add(sends, StreamType.UserPositionGuide, _ => new InteropUserPositionGuide
            {
                LeftUserPosition = new[] { 0.45f * found, 0.5f * found, 0.5f * found }, LeftUserPositionValidity = validity,
                RightUserPosition = new[] { 0.55f * found, 0.5f * found, 0.5f * found }, RightUserPositionValidity = validity,
            });
            Add(sends, StreamType.TimeSynchronization, _ => new InteropTimeSyncData { SystemRequestTimeStamp = system, DeviceTimeStamp = deviceTime, SystemResponseTimeStamp = Now() });
            var pixels = new Lazy<byte[]>(() => EyeImagePixels(point));
            var image = new Lazy<byte[]>(() => EncodeImage(pixels.Value));
            Add(sends, StreamType.EyeImage, data => new InteropEyeImage
            {
                DeviceTimeStamp = deviceTime, SystemTimeStamp = system, ImageType = EyeImageType.Full,
                ImageSize = (IntPtr)image.Value.Length, ImageData = data,
            }, () => image.Value);
            Add(sends, StreamType.EyeImageRaw, data => new InteropEyeImageRaw
            {
                DeviceTimeStamp = deviceTime, SystemTimeStamp = system, BitsPerPixel = 8, Width = ImageWidth, Height = ImageHeight,
                ImageType = EyeImageType.Full, DataSize = (IntPtr)pixels.Value.Length, Data = data,
            }, () => pixels.Value);
        }

        static void Signal(List<Action> sends, ExternalSignalChangeType changeType)
        {
            long system = Now();
            uint value = port;
            Add(sends, StreamType.ExternalSignal, _ => new InteropExternalSignalData { DeviceTimeStamp = system - startTimeStamp, SystemTimeStamp = system, Value = value, ChangeType = changeType });
        }

        static void Notify(InteropNotification notification)
        {
            if (!streams.ContainsKey(StreamType.Notification)) return;
            notification.SystemTimeStamp = Now();
            pending.Add(notification);
        }

        /// <summary>
        /// When the stream is subscribed, queues sending the record: the struct is laid out in
        /// unmanaged memory, with the buffer's bytes copied to the pointer that create is given.
        /// </summary>
        static void Add<T>(List<Action> sends, StreamType stream, Func<IntPtr, T> create, Func<byte[]> buffer = null)
        {
            if (!streams.TryGetValue(stream, out KeyValuePair<Action<IntPtr, IntPtr>, IntPtr> subscription)) return;
            sends.Add(() =>
            {
                byte[] bytes = buffer?.Invoke() ?? new byte[0];
                IntPtr data = Marshal.AllocHGlobal(Math.Max(1, bytes.Length));
                IntPtr record = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
                try
                {
                    Marshal.Copy(bytes, 0, data, bytes.Length);
                    Marshal.StructureToPtr(create(data), record, false);
                    subscription.Key(record, subscription.Value);
                    Marshal.DestroyStructure(record, typeof(T));
                }
                finally
                {
                    Marshal.FreeHGlobal(record);
                    Marshal.FreeHGlobal(data);
                }
            });
        }

        /// <summary>
        /// The point at (x, y) on the display area, moved sideways by dx and towards the user by
        /// dz millimetres.
        /// </summary>
        static float[] UserPoint(float x, float y, float dx, float dz)
        {
            Point3D topLeft = displayArea.TopLeft, topRight = displayArea.TopRight, bottomLeft = displayArea.BottomLeft;
            return new[]
            {
                topLeft.X + x * (topRight.X - topLeft.X) + y * (bottomLeft.X - topLeft.X) + dx,
                topLeft.Y + x * (topRight.Y - topLeft.Y) + y * (bottomLeft.Y - topLeft.Y),
                topLeft.Z + x * (topRight.Z - topLeft.Z) + y * (bottomLeft.Z - topLeft.Z) + dz,
            };
        }

        /// <summary>
        /// A grey frame with a dark pupil where the gaze is.
        /// </summary>
        static byte[] EyeImagePixels(float[] point)
        {
            var pixels = new byte[ImageWidth * ImageHeight];
            for (int i = 0; i < pixels.Length; i++)
            {
                bool pupil = point != null && Math.Abs(i % ImageWidth - point[0] * ImageWidth) < 3 && Math.Abs(i / ImageWidth - point[1] * ImageHeight) < 3;
                pixels[i] = pupil ? (byte)20 : (byte)128;
            }
            return pixels;
        }

        static byte[] EncodeImage(byte[] pixels)
        {
            using (var bitmap = new Bitmap(ImageWidth, ImageHeight))
            using (var stream = new MemoryStream())
            {
                for (int i = 0; i < pixels.Length; i++)
                {
                    bitmap.SetPixel(i % ImageWidth, i / ImageWidth, Color.FromArgb(pixels[i], pixels[i], pixels[i]));
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        static InteropDisplayArea ToInterop(DisplayArea area)
        {
            return new InteropDisplayArea
            {
                BottomLeftX = area.BottomLeft.X, BottomLeftY = area.BottomLeft.Y, BottomLeftZ = area.BottomLeft.Z,
                BottomRightX = area.BottomRight.X, BottomRightY = area.BottomRight.Y, BottomRightZ = area.BottomRight.Z,
                TopLeftX = area.TopLeft.X, TopLeftY = area.TopLeft.Y, TopLeftZ = area.TopLeft.Z,
                TopRightX = area.TopRight.X, TopRightY = area.TopRight.Y, TopRightZ = area.TopRight.Z,
                Height = area.Height, Width = area.Width,
            };
        }

        static void Log(LogLevel level, string message) => log?.Invoke(Now(), LogSource.StreamEngine, level, message);

        /// <summary>
        /// Microseconds from a monotonic clock.
        /// </summary>
        static long Now() => (long)(Stopwatch.GetTimestamp() * (1000000.0 / Stopwatch.Frequency));
    }
}
