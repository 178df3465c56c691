using System;
using System.Text;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a eye tracker's firmware package compatibility.
    /// </summary>
    public class FirmwarePackageCompatibility
    {
        /// <summary>
        /// Both version strings must be non-null; they are parsed here, so a bad string makes
        /// construction fail.
        /// </summary>
        internal FirmwarePackageCompatibility(bool matchModel, string firmwareVersionOnDevice, string firmwareVersionInPackage, VersionComparison versionComparison)
        {
            MatchModel = matchModel;
            // System.Version throws if the trimmed text is empty or has fewer than two parts, e.g.
            // "1" or "x1.2".
            FirmwareVersionOnDevice = new System.Version(FormatVersionString(firmwareVersionOnDevice));
            FirmwareVersionInPackage = new System.Version(FormatVersionString(firmwareVersionInPackage));
            VersionComparison = versionComparison;
        }

        /// <summary>
        /// Indicates whether hardware model matches (headbox, camera, etc.) the current eye tracker.
        /// </summary>
        public bool MatchModel { get; }

        /// <summary>
        /// Gets the version of the firmware in eye trackers' firmware store.
        /// </summary>
        public System.Version FirmwareVersionOnDevice { get; }

        /// <summary>
        /// Gets the version of the firmware in package file.
        /// </summary>
        public System.Version FirmwareVersionInPackage { get; }

        /// <summary>
        /// Gets the version comparison compatibility result.
        /// </summary>
        public VersionComparison VersionComparison { get; }

        /// <summary>
        /// Keeps the leading run of digits and dots and drops everything from the first other
        /// character, e.g. "1.2.3-rc" gives "1.2.3".
        /// </summary>
        private static string FormatVersionString(string versionString)
        {
            var formattedString = new StringBuilder(versionString.Length);

            foreach(char character in versionString)
            {
                if(character != '.' && (character < '0' || character > '9'))
                {
                    break;
                }
                formattedString.Append(character);
            }

            return formattedString.ToString();
        }
    }
}
