/*
 * Wraps a native eye tracker handle as a managed object that exposes device properties with change
 * notification, events fed by native callbacks, and settings and maintenance calls passed to
 * EyeTrackingOperations.Interop. Each public event stores handlers in a matching private event and
 * registers the tracker with InteropCallbacks for one subscriber type. InteropCallbacks then calls
 * the internal callback methods, which forward data to those private events unless disposal has
 * begun. A nested observer receives updated device data and copies it onto the tracker when the
 * serial number matches. Dispose cancels that observer and removes the tracker from
 * InteropCallbacks, after which the device calls and event accessors throw
 * ObjectDisposedException.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    /// <summary>
    /// Implements both the public tracker API and the maintenance API; most maintenance members are
    /// explicit interface implementations, so callers must cast to IEyeTrackerMaintenance to reach
    /// them, while SetDeviceName is public.
    /// </summary>
    internal class EyeTracker : IEyeTracker, IDisposable, INotifyPropertyChanged, IEyeTrackerMaintenance
    {
        /// <summary>
        /// Set once by Dispose(bool) and never cleared. It is read without taking disposeLock,
        /// unlike isDisposing.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// True only while Dispose(bool) runs. It is reset in its finally block, so after disposal
        /// the disposed flag alone blocks further use.
        /// </summary>
        private bool isDisposing;
        /// <summary>
        /// The address is kept as the Uri's original string. The Address getter builds a new Uri
        /// from it on every read.
        /// </summary>
        private string addressInternal;
        private string deviceNameInternal;
        private string firmwareVersionInternal;
        private string runtimeVersionInternal;
        /// <summary>
        /// Cancelled and set to null during disposal, so a second Dispose does not try to cancel it
        /// again.
        /// </summary>
        private DataChangeObserver dataChangeObserver;
        /// <summary>
        /// Guards only isDisposing through the IsDisposing property. The other fields are not
        /// protected by this lock.
        /// </summary>
        private object disposeLock = new object();

        /// <summary>
        /// Each property with a custom setter goes through UpdateProperty here, but no
        /// PropertyChanged handler can be attached yet, so no event is seen. SerialNumber is
        /// assigned before the observer is created, because the observer's OnNext compares incoming
        /// data against it.
        /// </summary>
        internal EyeTracker(InteropEyeTrackerData eyeTrackerData)
        {
            Address = eyeTrackerData.Address;
            DeviceName = eyeTrackerData.DeviceName;
            SerialNumber = eyeTrackerData.SerialNumber;
            Model = eyeTrackerData.Model;
            FirmwareVersion = eyeTrackerData.FirmwareVersion;
            RuntimeVersion = eyeTrackerData.RuntimeVersion;
            DeviceCapabilities = eyeTrackerData.DeviceCapabilities;
            NativeEyeTracker = eyeTrackerData.NativeEyeTracker;
            dataChangeObserver = new DataChangeObserver(this);
        }

        /// <summary>
        /// Dispose(bool) does not look at its argument, so finalization runs the same observer
        /// cancellation and InteropCallbacks removal as an explicit Dispose.
        /// </summary>
        ~EyeTracker()
        {
            Dispose(false);
        }

        /// <summary>
        /// Every event below follows the same pattern. The accessor throws once disposal has begun
        /// (even on remove), updates the private event, and then calls InteropCallbacks. Every add
        /// calls SubscribeTo, even for a second handler, and every remove calls UnsubscribeFrom;
        /// how repeated calls are counted is left to InteropCallbacks.
        /// </summary>
        public event EventHandler<GazeDataEventArgs> GazeDataReceived
        {
            add
            {
                ThrowExceptionIfDisposed();
                GazeDataReceivedInternal += value;
                // The tracker itself is passed so that InteropCallbacks can later invoke
                // GazeDataSubscribeCallback on it.
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.GazeData);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                GazeDataReceivedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.GazeData);
            }
        }

        public event EventHandler<EyeOpennessDataEventArgs> EyeOpennessDataReceived
        {
            add
            {
                ThrowExceptionIfDisposed();
                EyeOpennessDataReceivedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.EyeOpenness);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                EyeOpennessDataReceivedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.EyeOpenness);
            }
        }

        public event EventHandler<UserPositionGuideEventArgs> UserPositionGuideReceived
        {
            add
            {
                ThrowExceptionIfDisposed();
                UserPositionGuideReceivedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.UserPositionGuide);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                UserPositionGuideReceivedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.UserPositionGuide);
            }
        }

        /// <summary>
        /// The public name differs from its backing event: handlers are stored in
        /// TimeSynchronizedInternal and raised by TimeSynchronizationCallback.
        /// </summary>
        public event EventHandler<TimeSynchronizationReferenceEventArgs> TimeSynchronizationReferenceReceived
        {
            add
            {
                ThrowExceptionIfDisposed();
                TimeSynchronizedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.TimeSynchronization);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                TimeSynchronizedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.TimeSynchronization);
            }
        }

        public event EventHandler<ExternalSignalValueEventArgs> ExternalSignalReceived
        {
            add
            {
                ThrowExceptionIfDisposed();
                ExternalSignalReceivedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.ExternalSignal);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                ExternalSignalReceivedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.ExternalSignal);
            }
        }

        public event EventHandler<EventErrorEventArgs> EventErrorOccurred
        {
            add
            {
                ThrowExceptionIfDisposed();
                EventErrorOccurredInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.EventError);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                EventErrorOccurredInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.EventError);
            }
        }

        public event EventHandler<EyeImageEventArgs> EyeImageReceived
        {
            add
            {
                ThrowExceptionIfDisposed();
                EyeImageReceivedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.EyeImage);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                EyeImageReceivedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.EyeImage);
            }
        }

        /// <summary>
        /// Raw images have their own subscriber type and backing event, separate from
        /// EyeImageReceived, so subscribing to one does not raise the other.
        /// </summary>
        public event EventHandler<EyeImageRawEventArgs> EyeImageRawReceived
        {
            add
            {
                ThrowExceptionIfDisposed();
                EyeImageRawReceivedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.EyeImageRaw);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                EyeImageRawReceivedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.EyeImageRaw);
            }
        }

        /// <summary>
        /// This and the next ten events all register under SubscriberType.Notification. Which one
        /// fires is decided later by the notification type switch in NotificationReceivedCallback.
        /// </summary>
        public event EventHandler<GazeOutputFrequencyEventArgs> GazeOutputFrequencyChanged
        {
            add
            {
                ThrowExceptionIfDisposed();
                GazeOutputFrequencyChangedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                GazeOutputFrequencyChangedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        public event EventHandler<CalibrationModeEnteredEventArgs> CalibrationModeEntered
        {
            add
            {
                ThrowExceptionIfDisposed();
                CalibrationModeEnteredInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                CalibrationModeEnteredInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        public event EventHandler<CalibrationModeLeftEventArgs> CalibrationModeLeft
        {
            add
            {
                ThrowExceptionIfDisposed();
                CalibrationModeLeftInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                CalibrationModeLeftInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        public event EventHandler<CalibrationChangedEventArgs> CalibrationChanged
        {
            add
            {
                ThrowExceptionIfDisposed();
                CalibrationChangedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                CalibrationChangedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        public event EventHandler<DisplayAreaEventArgs> DisplayAreaChanged
        {
            add
            {
                ThrowExceptionIfDisposed();
                DisplayAreaChangedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                DisplayAreaChangedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        public event EventHandler<ConnectionLostEventArgs> ConnectionLost
        {
            add
            {
                ThrowExceptionIfDisposed();
                ConnectionLostInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                ConnectionLostInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        public event EventHandler<ConnectionRestoredEventArgs> ConnectionRestored
        {
            add
            {
                ThrowExceptionIfDisposed();
                ConnectionRestoredInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                ConnectionRestoredInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        /// <summary>
        /// When raised, this event queries the device for a fault state string at notification
        /// time, not at subscribe time.
        /// </summary>
        public event EventHandler<DeviceFaultsEventArgs> DeviceFaults
        {
            add
            {
                ThrowExceptionIfDisposed();
                DeviceFaultsInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                DeviceFaultsInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        /// <summary>
        /// When raised, this event queries the device for a warning state string at notification
        /// time.
        /// </summary>
        public event EventHandler<DeviceWarningsEventArgs> DeviceWarnings
        {
            add
            {
                ThrowExceptionIfDisposed();
                DeviceWarningsInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                DeviceWarningsInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        public event EventHandler<EyeTrackingModeChangedEventArgs> EyeTrackingModeChanged
        {
            add
            {
                ThrowExceptionIfDisposed();
                EyeTrackingModeChangedInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                EyeTrackingModeChangedInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        /// <summary>
        /// Raised from the Notification subscription like the other device notifications, with only
        /// a timestamp in its arguments.
        /// </summary>
        public event EventHandler<StreamBufferOverflowEventArgs> StreamBufferOverflow
        {
            add
            {
                ThrowExceptionIfDisposed();
                StreamBufferOverflowInternal += value;
                InteropCallbacks.SubscribeTo(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
            remove
            {
                ThrowExceptionIfDisposed();
                StreamBufferOverflowInternal -= value;
                InteropCallbacks.UnsubscribeFrom(this, NativeEyeTracker, InteropCallbacks.SubscriberType.Notification);
            }
        }

        /// <summary>
        /// Raised only by OnPropertyChanged, and only for properties whose setter goes through
        /// UpdateProperty: Address, DeviceName, FirmwareVersion and RuntimeVersion. SerialNumber,
        /// Model and DeviceCapabilities change silently.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing events hold the actual handler lists. The public events above only add and
        /// remove entries here, and the internal callbacks read them.
        /// </summary>
        private event EventHandler<GazeDataEventArgs> GazeDataReceivedInternal;
        private event EventHandler<EyeOpennessDataEventArgs> EyeOpennessDataReceivedInternal;
        private event EventHandler<UserPositionGuideEventArgs> UserPositionGuideReceivedInternal;
        private event EventHandler<TimeSynchronizationReferenceEventArgs> TimeSynchronizedInternal;
        private event EventHandler<ExternalSignalValueEventArgs> ExternalSignalReceivedInternal;
        private event EventHandler<EventErrorEventArgs> EventErrorOccurredInternal;
        private event EventHandler<EyeImageEventArgs> EyeImageReceivedInternal;
        private event EventHandler<EyeImageRawEventArgs> EyeImageRawReceivedInternal;
        private event EventHandler<GazeOutputFrequencyEventArgs> GazeOutputFrequencyChangedInternal;
        private event EventHandler<CalibrationModeEnteredEventArgs> CalibrationModeEnteredInternal;
        private event EventHandler<CalibrationModeLeftEventArgs> CalibrationModeLeftInternal;
        private event EventHandler<CalibrationChangedEventArgs> CalibrationChangedInternal;
        private event EventHandler<DisplayAreaEventArgs> DisplayAreaChangedInternal;
        private event EventHandler<ConnectionLostEventArgs> ConnectionLostInternal;
        private event EventHandler<ConnectionRestoredEventArgs> ConnectionRestoredInternal;
        private event EventHandler<EyeTrackingModeChangedEventArgs> EyeTrackingModeChangedInternal;
        private event EventHandler<DeviceFaultsEventArgs> DeviceFaultsInternal;
        private event EventHandler<DeviceWarningsEventArgs> DeviceWarningsInternal;
        private event EventHandler<StreamBufferOverflowEventArgs> StreamBufferOverflowInternal;

        #region IEyeTracker API

        /// <summary>
        /// A Uri is rebuilt from the stored string on each read, so two reads give equal but
        /// distinct Uri instances. The setter stores OriginalString, and CallerMemberName makes
        /// UpdateProperty report "Address".
        /// </summary>
        public Uri Address
        {
            get { return new Uri(addressInternal); }
            private set { UpdateProperty(ref addressInternal, value.OriginalString); }
        }

        /// <summary>
        /// This can change after construction, through SetDeviceName, a firmware update, or the
        /// data observer.
        /// </summary>
        public string DeviceName
        {
            get { return deviceNameInternal; }
            private set { UpdateProperty(ref deviceNameInternal, value); }
        }

        /// <summary>
        /// Fixed at construction. The data observer relies on it to recognise data for this device
        /// and never changes it.
        /// </summary>
        public string SerialNumber
        {
            get;
            private set;
        }

        public string Model
        {
            get;
            private set;
        }

        public string FirmwareVersion
        {
            get { return firmwareVersionInternal; }
            private set { UpdateProperty(ref firmwareVersionInternal, value); }
        }

        public string RuntimeVersion
        {
            get { return runtimeVersionInternal; }
            private set { UpdateProperty(ref runtimeVersionInternal, value); }
        }

        /// <summary>
        /// The observer can replace this, but as an auto-property it raises no PropertyChanged.
        /// </summary>
        public Capabilities DeviceCapabilities
        {
            get;
            private set;
        }

        /// <summary>
        /// The native handle is set only by the constructor. It is passed to every interop call
        /// and, together with this object, to InteropCallbacks for subscription and removal.
        /// </summary>
        internal IntPtr NativeEyeTracker
        {
            get;
        }

        /// <summary>
        /// Reads and writes take disposeLock, so callbacks on native threads see the value
        /// Dispose(bool) has set.
        /// </summary>
        private bool IsDisposing
        {
            get
            {
                lock (disposeLock)
                {
                    return isDisposing;
                }
            }
            set
            {
                lock (disposeLock)
                {
                    isDisposing = value;
                }
            }
        }

        /// <summary>
        /// The raw interop result is wrapped in a new GazeOutputFrequencyCollection on each call.
        /// </summary>
        public GazeOutputFrequencyCollection GetAllGazeOutputFrequencies()
        {
            ThrowExceptionIfDisposed();
            return new GazeOutputFrequencyCollection(EyeTrackingOperations.Interop.GetAllGazeOutputFrequencies(NativeEyeTracker));
        }

        public float GetGazeOutputFrequency()
        {
            ThrowExceptionIfDisposed();
            return EyeTrackingOperations.Interop.GetGazeOutputFrequency(NativeEyeTracker);
        }

        /// <summary>
        /// The value is passed straight to the device without local validation. A
        /// GazeOutputFrequencyChanged event comes only if the device sends that notification.
        /// </summary>
        public void SetGazeOutputFrequency(float gazeOutputFrequency)
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.SetGazeOutputFrequency(NativeEyeTracker, gazeOutputFrequency);
        }

        public EyeTrackingModeCollection GetAllEyeTrackingModes()
        {
            ThrowExceptionIfDisposed();
            return new EyeTrackingModeCollection(EyeTrackingOperations.Interop.GetAllEyeTrackingModes(NativeEyeTracker));
        }

        public string GetEyeTrackingMode()
        {
            ThrowExceptionIfDisposed();
            return EyeTrackingOperations.Interop.GetEyeTrackingMode(NativeEyeTracker);
        }

        /// <summary>
        /// The mode string is passed as given. Valid values are those reported by
        /// GetAllEyeTrackingModes.
        /// </summary>
        public void SetEyeTrackingMode(string eyeTrackingMode)
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.SetEyeTrackingMode(NativeEyeTracker, eyeTrackingMode);
        }

        public CalibrationData RetrieveCalibrationData()
        {
            ThrowExceptionIfDisposed();
            return EyeTrackingOperations.Interop.RetrieveCalibrationData(NativeEyeTracker);
        }

        /// <summary>
        /// The calibration data is handed to the device as given. Its CalibrationChanged
        /// notification, if any, arrives through NotificationReceivedCallback.
        /// </summary>
        public void ApplyCalibrationData(CalibrationData calibrationData)
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.ApplyCalibrationData(NativeEyeTracker, calibrationData);
        }

        public DisplayArea GetDisplayArea()
        {
            ThrowExceptionIfDisposed();
            return EyeTrackingOperations.Interop.GetDisplayArea(NativeEyeTracker);
        }

        public void SetDisplayArea(DisplayArea displayArea)
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.SetDisplayArea(NativeEyeTracker, displayArea);
        }

        /// <summary>
        /// The return value is derived from the failure list. For example, applying three licenses
        /// where one is rejected gives a list with one entry and returns false; an empty list
        /// returns true.
        /// </summary>
        public bool TryApplyLicenses(LicenseCollection licenses, out FailedLicenseCollection failedLicenses)
        {
            ThrowExceptionIfDisposed();
            failedLicenses = EyeTrackingOperations.Interop.ApplyLicenses(NativeEyeTracker, licenses);
            return failedLicenses.Count == 0;
        }

        public void ClearAppliedLicenses()
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.ClearAppliedLicenses(NativeEyeTracker);
        }
        #endregion

        #region IEyeTrackerMaintenance API

        /// <summary>
        /// After flashing, UpdatePropertiesFromDevice reloads the device data by Address, so
        /// FirmwareVersion and RuntimeVersion reflect the new firmware and raise PropertyChanged if
        /// they changed. RefreshData follows with this tracker.
        /// </summary>
        void IEyeTrackerMaintenance.UpdateFirmware(byte[] firmware)
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.UpdateFirmware(NativeEyeTracker, firmware);
            UpdatePropertiesFromDevice();
            EyeTrackingOperations.Interop.RefreshData(NativeEyeTracker, this);
        }

        /// <summary>
        /// Runs the synchronous overload on a thread-pool thread. Its exceptions, including
        /// ObjectDisposedException, surface when the returned task is awaited.
        /// </summary>
        async Task IEyeTrackerMaintenance.UpdateFirmwareAsync(byte[] firmware)
        {
            await Task.Run(() =>
            {
                ((IEyeTrackerMaintenance)this).UpdateFirmware(firmware);
            });
        }

        void IEyeTrackerMaintenance.UpdateFirmware(Stream firmware)
        {
            // The stream is buffered from its position to its end, so it must support Length. A
            // non-seekable stream throws NotSupportedException here. Read may give fewer bytes
            // than asked, so it is called until the buffer is full or the stream ends, and only
            // the bytes read are passed on.
            byte[] buffer = new byte[firmware.Length - firmware.Position];
            // For example, with Length 100 and Position 20 the buffer holds 80 bytes. Reads
            // returning 50 and then 30 give read == 80, and the loop stops without another Read
            // call.
            int read = 0, count;
            while (read < buffer.Length && (count = firmware.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += count;
            }
            // The MemoryStream is limited to the first read bytes, so ToArray yields exactly those
            // bytes for the byte-array overload, which does the disposal check and the device
            // update.
            MemoryStream ms = new MemoryStream(buffer, 0, read);
            ((IEyeTrackerMaintenance)this).UpdateFirmware(ms.ToArray());
        }

        /// <summary>
        /// The whole stream, including buffering, is read on the thread-pool thread, so the
        /// caller's stream is in use until the task completes.
        /// </summary>
        async Task IEyeTrackerMaintenance.UpdateFirmwareAsync(Stream firmware)
        {
            await Task.Run(() =>
            {
                ((IEyeTrackerMaintenance)this).UpdateFirmware(firmware);
            });
        }

        /// <summary>
        /// The three arguments go to the device unchanged. The package comes back as one byte array
        /// held fully in memory.
        /// </summary>
        byte[] IEyeTrackerMaintenance.GetDiagnosticsPackage(int imageCount, int frequency, bool includeImages)
        {
            ThrowExceptionIfDisposed();
            return EyeTrackingOperations.Interop.GetDiagnosticsPackage(NativeEyeTracker, imageCount, frequency, includeImages);
        }

        /// <summary>
        /// Runs the synchronous version on a thread-pool thread and returns its byte array.
        /// Failures are rethrown when the task is awaited.
        /// </summary>
        async Task<byte[]> IEyeTrackerMaintenance.GetDiagnosticsPackageAsync(int imageCount, int frequency, bool includeImages)
        {
            return await Task.Run(() =>
            {
                return ((IEyeTrackerMaintenance)this).GetDiagnosticsPackage(imageCount, frequency, includeImages);
            });
        }

        /// <summary>
        /// validationResult is always set from the device's answer, and the method returns true
        /// only for LicenseValidationResult.Ok. Any other value returns false with the reason in
        /// validationResult.
        /// </summary>
        bool IEyeTrackerMaintenance.TrySaveLicenseOnDevice(LicenseKey licenseKey, out LicenseValidationResult validationResult)
        {
            ThrowExceptionIfDisposed();
            validationResult = EyeTrackingOperations.Interop.SaveLicenseOnDevice(NativeEyeTracker, licenseKey);
            return validationResult == LicenseValidationResult.Ok;
        }

        /// <summary>
        /// Success is judged only by whether the interop call produced a key: a null key gives
        /// false.
        /// </summary>
        bool IEyeTrackerMaintenance.TryReadLicenseFromDevice(out LicenseKey licenseKey)
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.ReadLicenseFromDevice(NativeEyeTracker, out licenseKey);
            return licenseKey != null;
        }

        void IEyeTrackerMaintenance.ClearSavedLicenseFromDevice()
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.ClearSavedLicenseFromDevice(NativeEyeTracker);
        }

        /// <summary>
        /// After renaming, the device data is reloaded by Address so DeviceName takes the name the
        /// device now reports. PropertyChanged is raised only if that differs from the cached
        /// value.
        /// </summary>
        public void SetDeviceName(string deviceName)
        {
            ThrowExceptionIfDisposed();
            EyeTrackingOperations.Interop.SetDeviceName(NativeEyeTracker, deviceName);
            UpdatePropertiesFromDevice();
            EyeTrackingOperations.Interop.RefreshData(NativeEyeTracker, this);
        }

        LicenseLevel IEyeTrackerMaintenance.GetLicenseLevel()
        {
            ThrowExceptionIfDisposed();
            return EyeTrackingOperations.Interop.GetLicenseLevel(NativeEyeTracker);
        }

        /// <summary>
        /// The package bytes are only checked against this device, not applied. Use UpdateFirmware
        /// to flash.
        /// </summary>
        FirmwarePackageCompatibility IEyeTrackerMaintenance.CheckFirmwarePackageCompatibility(byte[] firmwarePackage)
        {
            ThrowExceptionIfDisposed();
            return EyeTrackingOperations.Interop.CheckFirmwarePackageCompatibility(NativeEyeTracker, firmwarePackage);
        }

        #endregion

        /// <summary>
        /// SuppressFinalize stops the finalizer from running Dispose again after an explicit call.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The delegate is copied into a local before the check, so a handler removed on another
        /// thread between the check and the call cannot make the invocation hit null. Data is
        /// dropped while disposing, after disposal, or when nobody is subscribed.
        /// </summary>
        internal void GazeDataSubscribeCallback(GazeDataEventArgs data)
        {
            EventHandler<GazeDataEventArgs> handler = GazeDataReceivedInternal;
            if (IsDisposing || disposed || handler == null)
            {
                return;
            }
            handler(this, data);
        }

        /// <summary>
        /// Same copy-then-check forwarding as the gaze callback, for eye openness data.
        /// </summary>
        internal void EyeOpennessDataSubscribeCallback(EyeOpennessDataEventArgs data)
        {
            EventHandler<EyeOpennessDataEventArgs> handler = EyeOpennessDataReceivedInternal;
            if (IsDisposing || disposed || handler == null)
            {
                return;
            }
            handler(this, data);
        }

        /// <summary>
        /// Same copy-then-check forwarding, for user position guide data.
        /// </summary>
        internal void UserPositionGuideSubscribeCallback(UserPositionGuideEventArgs data)
        {
            EventHandler<UserPositionGuideEventArgs> handler = UserPositionGuideReceivedInternal;
            if (IsDisposing || disposed || handler == null)
            {
                return;
            }
            handler(this, data);
        }

        /// <summary>
        /// Forwards to TimeSynchronizedInternal, the backing event of
        /// TimeSynchronizationReferenceReceived.
        /// </summary>
        internal void TimeSynchronizationCallback(TimeSynchronizationReferenceEventArgs data)
        {
            EventHandler<TimeSynchronizationReferenceEventArgs> handler = TimeSynchronizedInternal;
            if (IsDisposing || disposed || handler == null)
            {
                return;
            }
            handler(this, data);
        }

        /// <summary>
        /// Same copy-then-check forwarding, for external signal values.
        /// </summary>
        internal void ExternalSignalReceivedCallback(ExternalSignalValueEventArgs data)
        {
            EventHandler<ExternalSignalValueEventArgs> handler = ExternalSignalReceivedInternal;
            if (IsDisposing || disposed || handler == null)
            {
                return;
            }
            handler(this, data);
        }

        /// <summary>
        /// Same copy-then-check forwarding, for errors reported on the event stream.
        /// </summary>
        internal void EventErrorOccurredCallback(EventErrorEventArgs data)
        {
            EventHandler<EventErrorEventArgs> handler = EventErrorOccurredInternal;
            if (IsDisposing || disposed || handler == null)
            {
                return;
            }
            handler(this, data);
        }

        /// <summary>
        /// Same copy-then-check forwarding, for processed eye images.
        /// </summary>
        internal void EyeImageReceivedCallback(EyeImageEventArgs data)
        {
            EventHandler<EyeImageEventArgs> handler = EyeImageReceivedInternal;
            if (IsDisposing || disposed || handler == null)
            {
                return;
            }
            handler(this, data);
        }

        /// <summary>
        /// Same copy-then-check forwarding, for raw eye images.
        /// </summary>
        internal void EyeImageRawReceivedCallback(EyeImageRawEventArgs data)
        {
            EventHandler<EyeImageRawEventArgs> handler = EyeImageRawReceivedInternal;
            if (IsDisposing || disposed || handler == null)
            {
                return;
            }
            handler(this, data);
        }

        /// <summary>
        /// A single entry point for every notification type. The disposal check comes first, then
        /// the switch picks the one private event that matches the type and builds its arguments
        /// from the notification's timestamp and payload.
        /// </summary>
        internal void NotificationReceivedCallback(InteropNotification notification)
        {
            if (IsDisposing || disposed)
            {
                return;
            }

            switch (notification.NotificationType)
            {
                case InteropNotificationType.GazeOutputFrequencyChanged:
                {
                    EventHandler<GazeOutputFrequencyEventArgs> handler = GazeOutputFrequencyChangedInternal;
                    if (handler != null)
                    {
                        // Only this case and DisplayAreaChanged carry a payload from the
                        // notification besides the timestamp.
                        handler(this, new GazeOutputFrequencyEventArgs(notification.SystemTimeStamp, notification.GazeOutputFrequency));
                    }
                    break;
                }
                case InteropNotificationType.CalibrationModeEntered:
                {
                    EventHandler<CalibrationModeEnteredEventArgs> handler = CalibrationModeEnteredInternal;
                    if (handler != null)
                    {
                        handler(this, new CalibrationModeEnteredEventArgs(notification.SystemTimeStamp));
                    }
                    break;
                }
                case InteropNotificationType.CalibrationModeLeft:
                {
                    EventHandler<CalibrationModeLeftEventArgs> handler = CalibrationModeLeftInternal;
                    if (handler != null)
                    {
                        handler(this, new CalibrationModeLeftEventArgs(notification.SystemTimeStamp));
                    }
                    break;
                }
                case InteropNotificationType.DisplayAreaChanged:
                {
                    EventHandler<DisplayAreaEventArgs> handler = DisplayAreaChangedInternal;
                    if (handler != null)
                    {
                        handler(this, new DisplayAreaEventArgs(notification.SystemTimeStamp, notification.DisplayArea));
                    }
                    break;
                }
                case InteropNotificationType.ConnectionLost:
                {
                    EventHandler<ConnectionLostEventArgs> handler = ConnectionLostInternal;
                    if (handler != null)
                    {
                        handler(this, new ConnectionLostEventArgs(notification.SystemTimeStamp));
                    }
                    break;
                }
                case InteropNotificationType.ConnectionRestored:
                {
                    EventHandler<ConnectionRestoredEventArgs> handler = ConnectionRestoredInternal;
                    if (handler != null)
                    {
                        handler(this, new ConnectionRestoredEventArgs(notification.SystemTimeStamp));
                    }
                    break;
                }
                case InteropNotificationType.CalibrationChanged:
                {
                    EventHandler<CalibrationChangedEventArgs> handler = CalibrationChangedInternal;
                    if (handler != null)
                    {
                        handler(this, new CalibrationChangedEventArgs(notification.SystemTimeStamp));
                    }
                    break;
                }
                case InteropNotificationType.EyeTrackingModeChanged:
                {
                    EventHandler<EyeTrackingModeChangedEventArgs> handler = EyeTrackingModeChangedInternal;
                    if (handler != null)
                    {
                        handler(this, new EyeTrackingModeChangedEventArgs(notification.SystemTimeStamp));
                    }
                    break;
                }
                case InteropNotificationType.DeviceFaults:
                {
                    EventHandler<DeviceFaultsEventArgs> handler = DeviceFaultsInternal;
                    if (handler != null)
                    {
                        // The fault text is fetched from the device only when a handler exists, so
                        // unsubscribed fault notifications cost no extra interop call.
                        string faults = EyeTrackingOperations.Interop.GetStateString(NativeEyeTracker, StateStringType.Fault);
                        handler(this, new DeviceFaultsEventArgs(notification.SystemTimeStamp, faults));
                    }
                    break;
                }
                case InteropNotificationType.DeviceWarnings:
                {
                    EventHandler<DeviceWarningsEventArgs> handler = DeviceWarningsInternal;
                    if (handler != null)
                    {
                        string warnings = EyeTrackingOperations.Interop.GetStateString(NativeEyeTracker, StateStringType.Warning);
                        handler(this, new DeviceWarningsEventArgs(notification.SystemTimeStamp, warnings));
                    }
                    break;
                }
                case InteropNotificationType.StreamBufferOverflow:
                {
                    EventHandler<StreamBufferOverflowEventArgs> handler = StreamBufferOverflowInternal;
                    if (handler != null)
                    {
                        handler(this, new StreamBufferOverflowEventArgs(notification.SystemTimeStamp));
                    }
                    break;
                }
                // Notification types without a case are ignored and raise nothing.
                default:
                    return;
            }
        }

        /// <summary>
        /// IsDisposing is set before the disposed check, so callbacks arriving during teardown
        /// return early. The finally block clears it even if cancelling the observer or removing
        /// the tracker throws; in that case disposed stays false and a later call retries. On a
        /// second call disposed is already true, and only the flag toggling happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                IsDisposing = true;
                if (!disposed)
                {
                    if (dataChangeObserver != null)
                    {
                        dataChangeObserver.Unsubscribe();
                        dataChangeObserver = null;
                    }
                    // Removes this tracker's registration for the handle, so InteropCallbacks
                    // stops routing native callbacks to it.
                    InteropCallbacks.RemoveEyeTracker(NativeEyeTracker, this);
                    disposed = true;
                }
            }
            finally
            {
                IsDisposing = false;
            }
        }

        /// <summary>
        /// The exception's object name is the device address string, which tells apart several
        /// trackers in one process.
        /// </summary>
        private void ThrowExceptionIfDisposed()
        {
            if (IsDisposing || disposed)
            {
                throw new ObjectDisposedException(Address.OriginalString);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name. For example, setting DeviceName
        /// from "A" to "B" stores "B" and raises PropertyChanged with "DeviceName", while setting
        /// "A" to "A" returns early and raises nothing. The == comparison is by string value.
        /// </summary>
        private void UpdateProperty(ref string property, string value, [CallerMemberName] string propertyName = null)
        {
            if (property == value)
            {
                return;
            }
            property = value;
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Notifications are suppressed once disposal has begun, so property updates during or
        /// after Dispose reach no handler.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            if (IsDisposing || disposed)
            {
                return;
            }
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Looks the device up again by its current Address. If no data is returned, the cached
        /// name and versions are kept unchanged.
        /// </summary>
        private void UpdatePropertiesFromDevice()
        {
            InteropEyeTrackerData data = EyeTrackingOperations.Interop.Get(Address);
            if (data != null)
            {
                DeviceName = data.DeviceName;
                FirmwareVersion = data.FirmwareVersion;
                RuntimeVersion = data.RuntimeVersion;
            }
        }

        /// <summary>
        /// Receives device data updates from EyeTrackingOperations.Interop for any device and
        /// applies those for this tracker.
        /// </summary>
        private class DataChangeObserver : ITobiiObserver<InteropEyeTrackerData>
        {
            /// <summary>
            /// The tracker is held only through a WeakReference, so this observer does not itself
            /// keep the tracker reachable, and the finalizer can still run.
            /// </summary>
            private WeakReference weakEyeTracker;
            private IDisposable cancellation;

            internal DataChangeObserver(EyeTracker eyeTracker)
            {
                weakEyeTracker = new WeakReference(eyeTracker);
                // The subscription starts in the constructor. Its cancellation handle is kept for
                // Unsubscribe, which is called only from Dispose(bool).
                cancellation = EyeTrackingOperations.Interop.Subscribe(this);
            }

            /// <summary>
            /// Does nothing if the tracker has been collected or the data's serial number differs.
            /// Otherwise it copies address, name, versions and capabilities; only the first four
            /// raise PropertyChanged, and only if their values changed.
            /// </summary>
            public void OnNext(InteropEyeTrackerData data)
            {
                EyeTracker eyeTracker = weakEyeTracker.Target as EyeTracker;
                if (eyeTracker != null && eyeTracker.SerialNumber == data.SerialNumber)
                {
                    eyeTracker.Address = data.Address;
                    eyeTracker.DeviceName = data.DeviceName;
                    eyeTracker.FirmwareVersion = data.FirmwareVersion;
                    eyeTracker.RuntimeVersion = data.RuntimeVersion;
                    eyeTracker.DeviceCapabilities = data.DeviceCapabilities;
                }
            }

            /// <summary>
            /// Cancels the subscription through the handle from Subscribe. It is called only once,
            /// because Dispose(bool) clears its reference afterwards.
            /// </summary>
            internal void Unsubscribe()
            {
                cancellation.Dispose();
            }
        }
    }
}
