/*
 * Turns a status code returned by native interop calls into either a normal return or a thrown
 * exception whose type matches the failure. Callers pass each call's InteropStatus to
 * IfErrorCreateAndThrowException. FormatErrorMessage builds every exception message by filling a
 * resource template with that status. A status not listed in the switch becomes an
 * InternalErrorException, so no status is silently ignored.
 */
using System;
using System.Globalization;
using Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    internal static class ExceptionFactory
    {
        /// <summary>
        /// Returns only for StatusOk and throws for every other value, so code after this call can
        /// treat the interop operation as having succeeded.
        /// </summary>
        internal static void IfErrorCreateAndThrowException(InteropStatus status)
        {
            switch (status)
            {
                case InteropStatus.StatusOk:
                    return;
                case InteropStatus.SeInsufficientLicense:
                    throw new InsufficientLicenseException(
                        FormatErrorMessage(Exceptions.Resource.InsufficientLicenseException, status));
                case InteropStatus.SeNotSupported:
                    throw new FeatureNotSupportedException(
                        FormatErrorMessage(Exceptions.Resource.FeatureNotSupportedException, status));
                case InteropStatus.SeNotAvailable:
                    throw new EyeTrackerUnavailableException(
                        FormatErrorMessage(Exceptions.Resource.EyeTrackerUnavailableException, status));
                // Three separate statuses (connection failure, no firmware response,
                // firmware-upgrade connection failure) all become ConnectionFailedException, so
                // callers cannot tell them apart by exception type.
                case InteropStatus.SeConnectionFailed:
                case InteropStatus.SeFirmwareNoResponse:
                case InteropStatus.FirmwareUpgradeConnectionFailed:
                    throw new ConnectionFailedException(
                        FormatErrorMessage(Exceptions.Resource.ConnectionFailedException, status));
                case InteropStatus.SeCalibrationAlreadyStarted:
                    throw new AlreadyInCalibrationModeException(
                        FormatErrorMessage(Exceptions.Resource.AlreadyInCalibrationModeException, status));
                case InteropStatus.SeCalibrationNotStarted:
                    throw new NotInCalibrationModeException(
                        FormatErrorMessage(Exceptions.Resource.NotInCalibrationModeException, status));
                // This case throws the framework InvalidOperationException itself, not a type from
                // this library.
                case InteropStatus.InvalidOperation:
                    throw new InvalidOperationException(
                        FormatErrorMessage(Exceptions.Resource.InvalidOperationException, status));
                case InteropStatus.DisplayAreaNotValid:
                    throw new DisplayAreaNotValidException(
                        FormatErrorMessage(Exceptions.Resource.DisplayAreaNotValid, status));
                case InteropStatus.OutOfBounds:
                    throw new ArgumentOutOfRangeException(
                        FormatErrorMessage(Exceptions.Resource.ArgumentOutOfRangeException, status));
                // Three invalid-parameter statuses throw ArgumentException but use the same
                // message template as the OutOfBounds case above.
                case InteropStatus.SeInvalidParameter:
                case InteropStatus.InvalidParameter:
                case InteropStatus.FirmwareUpgradeInvalidParameter:
                    throw new ArgumentException(
                        FormatErrorMessage(Exceptions.Resource.ArgumentOutOfRangeException, status));
                case InteropStatus.SavedLicenseFailedToApplyException:
                    throw new SavedLicenseFailedToApplyException(
                        FormatErrorMessage(Exceptions.Resource.SavedLicenseFailedToApplyException, status));
                case InteropStatus.FirmwareUpgradeNotSupported:
                    throw new FirmwareUpgradeNotSupportedException(
                        FormatErrorMessage(Exceptions.Resource.FirmwareUpgradeNotSupportedException, status));
                case InteropStatus.FirmwareUpgradeUnknownFirmwareVersion:
                    throw new UnknownFirmwareVersionException(
                        FormatErrorMessage(Exceptions.Resource.UnknownFirmwareVersionException, status));
                case InteropStatus.FirmwareUpgradeDeviceMismatch:
                    throw new IncompatibleFirmwarePackageException(
                        FormatErrorMessage(Exceptions.Resource.IncompatibleFirmwarePackageException, status));
                case InteropStatus.Deprecated:
                    throw new FeatureDeprecatedException(
                        FormatErrorMessage(Exceptions.Resource.FeatureDeprecatedException, status));
                // Every status not matched above ends up here, including any InteropStatus value
                // that has no case of its own.
                default:
                    throw new InternalErrorException(
                        FormatErrorMessage(Exceptions.Resource.InternalErrorException, status));
            }
        }

        /// <summary>
        /// The status is the only format argument, so any {0} in the template shows the enum's
        /// ToString text: its name if the value is defined, otherwise its number.
        /// </summary>
        private static string FormatErrorMessage(string errorMessage, InteropStatus status)
        {
            return string.Format(CultureInfo.CurrentCulture, errorMessage, status);
        }
    }
}
