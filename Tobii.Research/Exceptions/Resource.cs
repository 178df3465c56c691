namespace Tobii.Research.Exceptions {
    using System;
    
    /// <summary>
    ///   A resource class for looking up error message strings.
    /// </summary>
    internal static class Resource {
        
        /// <summary>
        ///   Looks up a localized string similar to The eye tracker is already in calibration mode. API error code: {0}..
        /// </summary>
        internal static string AlreadyInCalibrationModeException {
            get {
                return "The eye tracker is already in calibration mode. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more parameters are invalid. API error code: {0}..
        /// </summary>
        internal static string ArgumentOutOfRangeException {
            get {
                return "One or more parameters are invalid. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The eye tracker does not support this calibration mode..
        /// </summary>
        internal static string CalibrationModeNotSupported {
            get {
                return "The eye tracker does not support this calibration mode.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection to the eye tracker was lost or could not be established. Make sure the eye tracker is connected. API error code: {0}..
        /// </summary>
        internal static string ConnectionFailedException {
            get {
                return "The connection to the eye tracker was lost or could not be established. Make sure the eye tracker " +
                    "is connected. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The display are is not valid. Please configure your eye tracker. API error code: {0}..
        /// </summary>
        internal static string DisplayAreaNotValid {
            get {
                return "The display are is not valid. Please configure your eye tracker. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No device is available. API error code: {0}..
        /// </summary>
        internal static string EyeTrackerUnavailableException {
            get {
                return "No device is available. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The feature is not supported by the eye tracker. API error code: {0}..
        /// </summary>
        internal static string FeatureNotSupportedException {
            get {
                return "The feature is not supported by the eye tracker. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The feature deprecated and will no longer return a value. API error code: {0}..
        /// </summary>
        internal static string FeatureDeprecatedException {
            get {
                return "The feature deprecated and will no longer return a value. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware upgrade is not supported. API error code: {0}..
        /// </summary>
        internal static string FirmwareUpgradeNotSupportedException {
            get {
                return "Firmware upgrade is not supported. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The eye tracker device does not match the firmware. API error code: {0}..
        /// </summary>
        internal static string IncompatibleFirmwarePackageException {
            get {
                return "The eye tracker device does not match the firmware. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license is insufficient. API error code: {0}..
        /// </summary>
        internal static string InsufficientLicenseException {
            get {
                return "The license is insufficient. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unspecified internal error occurred. API error code: {0}..
        /// </summary>
        internal static string InternalErrorException {
            get {
                return "An unspecified internal error occurred. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot apply license while subscribing to data streams. Finish the subscriptions and try again. API error code: {0}..
        /// </summary>
        internal static string InvalidOperationException {
            get {
                return "Cannot apply license while subscribing to data streams. Finish the subscriptions and try ag" +
                    "ain. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The eye tracker is not in calibration mode. API error code: {0}..
        /// </summary>
        internal static string NotInCalibrationModeException {
            get {
                return "The eye tracker is not in calibration mode. API error code: {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The saved license on the device failed to apply. It has probably expired. API error code: {0}..
        /// </summary>
        internal static string SavedLicenseFailedToApplyException {
            get {
                return "The saved license on the device failed to apply. It has probably expired. API error code" +
                    ": {0}.";
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware version is unknown. API error code: {0}..
        /// </summary>
        internal static string UnknownFirmwareVersionException {
            get {
                return "The firmware version is unknown. API error code: {0}.";
            }
        }
    }
}
