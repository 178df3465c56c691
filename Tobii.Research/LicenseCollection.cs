/*
 * Editable list of license keys that wraps the list passed to the constructor.
 */
using System.Collections.Generic;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a collection of licenses.
    /// </summary>
    public class LicenseCollection : System.Collections.ObjectModel.Collection<LicenseKey>
    {
        public LicenseCollection(IList<LicenseKey> licenseKeys) : base(licenseKeys)
        {
        }

        /// <summary>
        /// Wraps raw bytes in a LicenseKey before adding them.
        /// </summary>
        public void Add(byte[] license) 
        {
            Add(new LicenseKey(license));
        }  
    }
}
