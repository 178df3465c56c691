using System;
using System.IO;
using System.Threading.Tasks;

namespace Tobii.Research {

    /// <summary>
    /// Interface regarding maintenance for a research eye tracker.
    /// </summary>
    /// <seealso cref="Tobii.Research.IEyeTracker"/>
    public interface IEyeTrackerMaintenance {
        /// <summary>
        /// Update firmware on device. This method returns when the device is upgraded.
        /// </summary>
        /// <remarks>
        /// Exception of type <see cref="Tobii.Research.FirmwareUpgradeFailedException"/> can be thrown on error.
        /// </remarks>
        /// <param name="firmware">A byte buffer containing the firmware.</param>
        void UpdateFirmware(byte[] firmware);

        /// <summary>
        /// Update firmware on device. This method returns when the device is upgraded.
        /// </summary>
        /// <remarks>
        /// Exception of type <see cref="Tobii.Research.FirmwareUpgradeFailedException"/> can be thrown on error.
        /// </remarks>
        /// <param name="firmware">A byte buffer containing the firmware.</param>
        Task UpdateFirmwareAsync(byte[] firmware);

        /// <summary>
        /// Update firmware on device. This method returns when the device is upgraded.
        /// </summary>
        /// <remarks>
        /// Exception of type <see cref="Tobii.Research.FirmwareUpgradeFailedException"/> can be thrown on error.
        /// </remarks>
        /// <param name="firmware">A stream containing the firmware.</param>
        void UpdateFirmware(Stream firmware);

        /// <summary>
        /// Update firmware on device. This method returns when the device is upgraded.
        /// </summary>
        /// <remarks>
        /// Exception of type <see cref="Tobii.Research.FirmwareUpgradeFailedException"/> can be thrown on error.
        /// </remarks>
        /// <param name="firmware">A stream containing the firmware.</param>
        Task UpdateFirmwareAsync(Stream firmware);

        /// <summary>
        /// Gets a package from the eye tracker containing recorded data and other information.
        /// </summary>
        /// <param name="imageCount">The number of images.</param>
        /// <param name="frequency">The recording frequency.</param>
        /// <param name="includeImages">Include images stored in eye tracker.</param>
        /// <returns>Byte array containing diagnostics package.</returns>
        /// <exception cref="Tobii.Research.UndefinedException">If unknown error occurred.</exception>
        /// <exception cref="Tobii.Research.InsufficientMemoryException">If a memory allocation failed.</exception>
        byte[] GetDiagnosticsPackage(int imageCount, int frequency, bool includeImages);

        /// <summary>
        /// Asynchronously gets a package from the eye tracker containing recorded data and other information.
        /// </summary>
        /// <param name="imageCount">The number of images.</param>
        /// <param name="frequency">The recording frequency.</param>
        /// <param name="includeImages">Include images stored in eye tracker.</param>
        /// <returns>Byte array containing diagnostics package.</returns>
        /// <exception cref="Tobii.Research.UndefinedException">If unknown error occurred.</exception>
        /// <exception cref="Tobii.Research.InsufficientMemoryException">If a memory allocation failed.</exception>
        Task<byte[]> GetDiagnosticsPackageAsync(int imageCount, int frequency, bool includeImages);
	
		/// <summary>
		/// Saves a license on the connected device.
		/// </summary>
		/// <param name="licenseKey">The license key.</param>
		/// <param name="validationResult">The result of the license validation.</param>
		/// <returns>The result of the save operation.</returns>
		bool TrySaveLicenseOnDevice(LicenseKey licenseKey, out LicenseValidationResult validationResult);
		
		/// <summary>
		/// Attempt to read the software license saved on the device.
		/// </summary>
		/// <remarks>
		/// This operation is usually only supported on internal prototype devices.
		/// </remarks>
		/// <param name="licenseKey">The license key, evaluates to null when the method returns false.</param>
		/// <returns>True if a license was found on the device, false otherwise.</returns>
		bool TryReadLicenseFromDevice(out LicenseKey licenseKey);

		/// <summary>
		/// Clears the currently saved software license from the device.
		/// </summary>
		void ClearSavedLicenseFromDevice();
		
		/// <summary>
		/// Get license level from device.
		/// </summary>
		/// <returns>License level of device.</returns>
		LicenseLevel GetLicenseLevel();
		
		/// <summary>
		/// Check whether firmware package can be installed on the device. In cases where the device has a
		/// consumer license and the package contains professional firmware, a downgrade count will be returned.
		/// Only consumer devices using professional firmware are allowed to downgrade the firmware.
		/// </summary>
		/// <param name="firmwarePackage">A byte buffer containing the firmware package.</param>
		/// <returns>A description of the compatibility.</returns>
		FirmwarePackageCompatibility CheckFirmwarePackageCompatibility(byte[] firmwarePackage);
    }
}
