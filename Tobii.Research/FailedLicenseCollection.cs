namespace Tobii.Research
{
    /// <summary>
    /// Class representing a collection of failed licenses.
    /// </summary>
    public class FailedLicenseCollection : System.Collections.ObjectModel.ReadOnlyCollection<FailedLicense>
    {
        internal FailedLicenseCollection(System.Collections.Generic.IList<FailedLicense> failedLicenses) : base(failedLicenses)
        {
        }
    }
}
