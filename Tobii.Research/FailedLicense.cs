/*
 * Pairs a license key with the result of validating it and gives the pair value equality, so
 * instances with the same key bytes and the same result compare equal and hash alike.
 */
using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a failed license.
    /// </summary>
    public class FailedLicense : IEquatable<FailedLicense>
    {
        internal FailedLicense(LicenseKey licenseKey, LicenseValidationResult validationResult)
        {
           LicenseKey = licenseKey;
           ValidationResult = validationResult;        
        }

		/// <summary>
        /// Gets the license key.
        /// </summary>
        public LicenseKey LicenseKey { get; }

		/// <summary>
        /// Gets the result of the license validation.
        /// </summary>
        public LicenseValidationResult ValidationResult { get; }

        static public bool operator ==(FailedLicense obj1, FailedLicense obj2)
        {
            // Two nulls are equal, and a null left side is unequal to any instance, so no method
            // is called on null.
            if (obj1 is null) 
            {
                if (obj2 is null)
                {
                    return true;
                }
                return false;
            }
            return obj1.Equals(obj2);
        }

        static public bool operator !=(FailedLicense obj1, FailedLicense obj2)
        {
            if (obj1 is null)
            {
                if (obj2 is null)
                {
                    return false;
                }
                return true;
            }
            return !obj1.Equals(obj2);
        }

        public bool Equals(FailedLicense other)
        {
            // This goes through the overloaded operator: for a non-null other it calls
            // other.Equals(null), which returns false at this same check.
            if(other == null) 
            {
                return false;
            }
            // The keys are compared through the LicenseKey operator, which compares bytes, not
            // array references.
            return LicenseKey == other.LicenseKey
                && ValidationResult == other.ValidationResult;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
            {
                return false;
            }
            return Equals(obj as FailedLicense);
        }

        public override int GetHashCode() 
        {
            // Built from the key's content hash, so instances that Equals treats as equal get the
            // same value.
            return (LicenseKey.GetHashCode() * 17 + ValidationResult.GetHashCode());
        }
    }
}
