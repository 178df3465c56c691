namespace Tobii.Research {
    /// <summary>
    /// Enumeration of possible version comparison results.
    /// </summary>
    public enum VersionComparison
    {
        /// <summary>
        /// The package is an upgrade
        /// </summary>
        Upgrade,

        /// <summary>
        /// The package is a downgrade
        /// </summary>
        Downgrade,

        /// <summary>
        /// The versions are the equivalent
        /// </summary>
        Same,

        /// <summary>
        /// No comparison could be performed
        /// </summary>
        Invalid
    }
}
