using System;
using System.ComponentModel;
using System.Linq;
using Tobii.Research;
using Tobii.Research.Properties;

namespace Tobii.Research
{
    /// <summary>
    /// Defines the interface to the eye tracker used for accessing gaze data and calibration and also three-dimensional position data.
    /// </summary>
    public interface IEyeTracker : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs every time an event with fresh gaze data is received.
        /// Use <see cref="M:GazeDataReceived(Object,EventArgs)"/> to start, and <see cref="M:GazeDataReceived(Object,EventArgs)"/> to stop the events with gaze data.
        /// </summary>
        event EventHandler<GazeDataEventArgs> GazeDataReceived;

        /// <summary>
        /// Occurs every time an event with fresh eye openness data is received.
        /// Use <see cref="M:EyeOpennessDataReceived(Object,EventArgs)"/> to start, and <see cref="M:EyeOpennessDataReceived(Object,EventArgs)"/> to stop the events with eye openness data.
        /// </summary>
        event EventHandler<EyeOpennessDataEventArgs> EyeOpennessDataReceived;

        /// <summary>
        /// Occurs every time an event with user position guide is received.
        /// Use <see cref="M:UserPositionGuideReceived(Object,EventArgs)"/> to start, and <see cref="M:UserPositionGuideReceived(Object,EventArgs)"/> to stop the events with user position guide.
        /// </summary>
        event EventHandler<UserPositionGuideEventArgs> UserPositionGuideReceived;

        /// <summary>
        /// Occurs when the time synchronization reference data is received.
        /// Use <see cref="M:TimeSynchronizationReferenceReceived(Object,EventArgs)"/> to start, and <see cref="M:TimeSynchronizationReferenceReceived(Object,EventArgs)"/> to stop the events with time synchronization data.
        /// </summary>
        event EventHandler<TimeSynchronizationReferenceEventArgs> TimeSynchronizationReferenceReceived;

        /// <summary>
        /// Occurs when an external signal value is received.
        /// Use <see cref="M:ExternalSignalReceived(Object,EventArgs)"/> to start, and <see cref="M:ExternalSignalReceived(Object,EventArgs)"/> to stop the events with external signal values.
        /// </summary>
        event EventHandler<ExternalSignalValueEventArgs> ExternalSignalReceived;
        
        /// <summary>
        /// Occurs when a stream error has occurred.
        /// Use <see cref="EyeTrackingOperations.EventErrorOccurred"/> to patch in eye tracker objects which should receive the event and <see cref="EyeTrackingOperations.ReportEventErrorOccurredToEyeTracker"/> to inject user defined errors.
        /// </summary>
        event EventHandler<EventErrorEventArgs> EventErrorOccurred;

        /// <summary>
        /// Occurs when an eye image is received.
        /// Use <see cref="EyeImageReceived(Object,EventArgs)"/> to start, and <see cref="EyeImageReceived(Object,EventArgs)"/> to stop the events with images.
        /// </summary>
        event EventHandler<EyeImageEventArgs> EyeImageReceived;

        /// <summary>
        /// Occurs when a raw unembedded eye image is received.
        /// Use <see cref="EyeImageRawReceived(Object,EventArgs)"/> to start, and <see cref="EyeImageRawReceived(Object,EventArgs)"/> to stop the events with raw images.
        /// </summary>
        event EventHandler<EyeImageRawEventArgs> EyeImageRawReceived;

        /// <summary>
        /// Occurs when gaze data output frequency has been changed.
        /// Usually it means that the operation mode (typically illumination mode) was changed.
        /// This event can be triggered by a manual change or automatic change from the device.
        /// If this event occurs, you need to execute GetAllGazeOutputFrequencies in order to retrieve updated available gaze data output frequency.
        /// For single subscriber if another subscriber changes it the event is triggered too.
        /// </summary>
        event EventHandler<GazeOutputFrequencyEventArgs> GazeOutputFrequencyChanged;

        /// <summary>
        /// Occurs each time the eye tracker enters calibration mode.
        /// </summary>
        event EventHandler<CalibrationModeEnteredEventArgs> CalibrationModeEntered;

        /// <summary>
        /// Occurs each time the eye tracker leaves calibration mode.
        /// </summary>
        event EventHandler<CalibrationModeLeftEventArgs> CalibrationModeLeft;

        /// <summary>
        /// Occurs when the calibration is altered.
        /// </summary>
        event System.EventHandler<CalibrationChangedEventArgs> CalibrationChanged;

        /// <summary>
        /// Occurs when the display area is changed.
        /// </summary>
        event EventHandler<DisplayAreaEventArgs> DisplayAreaChanged;

        /// <summary>
        /// Occurs when the connection state is lost.
        /// </summary>
        event EventHandler<ConnectionLostEventArgs> ConnectionLost;

        /// <summary>
        /// Occurs when the connection state is restored.
        /// </summary>
        event EventHandler<ConnectionRestoredEventArgs> ConnectionRestored;

        /// <summary>
        /// Occurs when the eye tracking mode is changed.
        /// Use <see cref="M:GetEyeTrackingMode()"/> and <see cref="M:SetEyeTrackingMode(string)"/> to manage the eye tracking mode.
        /// </summary>
        event EventHandler<EyeTrackingModeChangedEventArgs> EyeTrackingModeChanged;

        /// <summary>
        /// Occurs when a device fault happens.
        /// </summary>
        event EventHandler<DeviceFaultsEventArgs> DeviceFaults;

        /// <summary>
        /// Occurs when a device warning happens.
        /// </summary>
        event EventHandler<DeviceWarningsEventArgs> DeviceWarnings;

        /// <summary>
        /// Occurs when a stream buffer overflow.
        /// Indicates that streams in the SDK were generated faster then they were read.
        /// This can happen if the main thread is too busy to read the streams or the stream data is too big.
        /// </summary>
        event EventHandler<StreamBufferOverflowEventArgs> StreamBufferOverflow;

        /// <summary>
        /// Gets the eye tracker address.
        /// </summary>
        /// <value>The eye tracker address.</value>
        Uri Address { get; }

        /// <summary>
        /// Gets the device name configured on the eye tracker.
        /// </summary>
        /// <value>The device name.</value>
        string DeviceName { get; }

        /// <summary>
        /// Gets the serial number of the eye tracker.
        /// </summary>
        /// <value>The serial number.</value>
        string SerialNumber { get; }

        /// <summary>
        /// Gets the model of the eye tracker.
        /// </summary>
        /// <value>The model.</value>
        string Model { get; }

        /// <summary>
        /// Gets the firmware version of the eye tracker.
        /// </summary>
        /// <value>The firmware version.</value>
        string FirmwareVersion { get; }

        /// <summary>
        /// Gets the runtime version of the eye tracker.
        /// </summary>
        /// <value>The runtime version.</value>
        string RuntimeVersion { get; }

        /// <summary>
        /// Gets the device capabilities.
        /// </summary>
        /// <value>The device capabilities.</value>
        Capabilities DeviceCapabilities { get; }

        /// <summary>
        /// Get all the valid output frequencies in Hz.
        /// </summary>
        /// <returns>All the output frequencies in Hz.</returns>
        GazeOutputFrequencyCollection GetAllGazeOutputFrequencies();

        /// <summary>
        /// Gets current gaze data output frequency is Hz.
        /// </summary>
        /// <returns>The current output frequency in Hz.</returns>
        float GetGazeOutputFrequency();

        /// <summary>
        /// Sets new gaze data output frequency.
        /// This function can only be called when there are no subscribers to gaze data, calibration data and eye image data. note that Tobii Pro Nano has fixed output frequency.
        /// </summary>
        /// <param name="gazeOutputFrequency">Gaze output frequency in Hz.</param>
        void SetGazeOutputFrequency(float gazeOutputFrequency);

        /// <summary>
        /// Gets all the valid tracking modes.
        /// </summary>
        /// <returns>A collection with tracking modes.</returns>
        EyeTrackingModeCollection GetAllEyeTrackingModes();

        /// <summary>
        /// Gets current eye tracker tracking mode.
        /// </summary>
        /// <returns>The eye tracker current tracking mode.</returns>
        string GetEyeTrackingMode();

        /// <summary>
        /// Sets a tracking mode.
        /// You must make sure the eye tracking mode matches the current market which means the eye tracker will only run at one tracking mode at a given time.
        /// For example, the Tobii Pro Nano and the Tobii Pro X3-120.
        /// This function can only be called when there are no subscribers to gaze data.
        /// </summary>
        /// <param name="eyeTrackingMode">Name of the tracking mode.</param>
        void SetEyeTrackingMode(string eyeTrackingMode);

        /// <summary>
        /// Gets the eye tracker default calibration.
        /// </summary>
        /// <returns>The calibration.</returns>
        CalibrationData RetrieveCalibrationData();

        /// <summary>
        /// Applies a specific calibration to the eye tracker.
        /// </summary>
        /// <param name="calibrationData">The calibration.</param>
        void ApplyCalibrationData(CalibrationData calibrationData);

        /// <summary>
        /// Apply licenses to an eye tracker in order to get access to all its features.
        /// Tobii provide custom licenses to individual eye tracker distributors.
        /// Contact Tobii AB for more information. 
        /// This method is not allowed to be run while streaming gaze data.
        /// </summary>
        /// <param name="licenses">A collection of licenses to apply.</param>
        /// <param name="failedLicenses">A collection of licenses which failed to apply.</param>
        /// <returns>True if all the licenses applied.</returns>
        bool TryApplyLicenses(LicenseCollection licenses, out FailedLicenseCollection failedLicenses);

        /// <summary>
        /// Clears and unapplies all the licenses.
        /// This method is not allowed to be run while streaming gaze data.
        /// </summary>
        void ClearAppliedLicenses();

        /// <summary>
        /// Gets the display area used in the calibration and gaze data.
        /// </summary>
        /// <returns>The display area.</returns>
        DisplayArea GetDisplayArea();

        /// <summary>
        /// Sets the display area used in the calibration and gaze data.
        /// </summary>
        /// <param name="displayArea">The display area.</param>
        void SetDisplayArea(DisplayArea displayArea);

        /// <summary>
        /// Sets the device name in the eye tracker.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        void SetDeviceName(string deviceName);
    }
}
