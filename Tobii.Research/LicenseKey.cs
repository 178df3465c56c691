/*
 * Wraps license bytes and compares and hashes them by content, so keys built from separate arrays
 * holding the same bytes are equal.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a license key.
    /// </summary>
    [DataContract()]
    public class LicenseKey : IEquatable<LicenseKey>
    {
        /// <summary>
        /// Used to create a license key object
        /// </summary>
        public LicenseKey(byte[] key) 
        {
            // The array is stored as given, so later changes the caller makes to it change this
            // key's equality and hash.
            Key = key;
        }

        /// <summary>
        /// Gets the license key.
        /// </summary>
        [DataMember]
        public byte[] Key { get; }

        static public bool operator ==(LicenseKey obj1, LicenseKey obj2)
        {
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

        static public bool operator !=(LicenseKey obj1, LicenseKey obj2)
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

        public bool Equals(LicenseKey other)
        {
            if(other == null) 
            {
                return false;
            }
            // The keys are equal only when both arrays have the same length and the same bytes in
            // the same order.
            return Key.SequenceEqual(other.Key);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
            {
                return false;
            }
            return Equals(obj as LicenseKey);
        }

        public override int GetHashCode() 
        {
            int hash = 17;
            foreach (byte value in Key)
            {
                // For bytes {1, 2}: 17*31+1 = 528, then 528*31+2 = 16370. The unchecked block lets
                // long keys wrap around instead of throwing in a checked build.
                hash = unchecked(hash * 31 + value);
            }
            return hash;
        }
    }
}
