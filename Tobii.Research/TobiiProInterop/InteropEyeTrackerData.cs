using System;

namespace Tobii.Research.TobiiProInterop
{
    /// <summary>
    /// Container for all data members of a current state of an <see cref="TobiiProInterop.InteropEyeTracker"/>.
    /// </summary>
    internal class InteropEyeTrackerData
    {
        /// <summary>
        /// Gets the eye tracker address.
        /// </summary>
        /// <value>The eye tracker address.</value>
        internal Uri Address { get; set; }

        /// <summary>
        /// Gets the device name configured on the eye tracker.
        /// </summary>
        /// <value>The device name.</value>
        internal string DeviceName { get; set; }

        /// <summary>
        /// Gets the serial number of the eye tracker.
        /// </summary>
        /// <value>The serial number.</value>
        internal string SerialNumber { get; set; }

        /// <summary>
        /// Gets the model of the eye tracker.
        /// </summary>
        /// <value>The model.</value>
        internal string Model { get; set; }

        /// <summary>
        /// Gets the firmware version of the eye tracker.
        /// </summary>
        /// <value>The firmware version.</value>
        internal string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets the runtime version of the eye tracker.
        /// </summary>
        /// <value>The runtime version.</value>
        internal string RuntimeVersion { get; set; }

        /// <summary>
        /// Gets the device capabilities.
        /// </summary>
        /// <value>The device capabilities.</value>
        internal Capabilities DeviceCapabilities { get; set; }

        /// <summary>
        /// Gets the nativeEyeTracker.
        /// </summary>
        /// <value>The native eye tracker.</value>
        internal IntPtr NativeEyeTracker { get; set; }
    }
}
