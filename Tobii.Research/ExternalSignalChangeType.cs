namespace Tobii.Research
{
    /// <summary>
    /// Represents the possible change types of an external signal.
    /// </summary>
    public enum ExternalSignalChangeType
    {
        /// <summary>
        /// External signal changed value.
        /// </summary>
        ValueChanged = 0,
        /// <summary>
        /// First external signal value.
        /// </summary>
        InitialValue = 1,
        /// <summary>
        /// Restored with new value.
        /// </summary>
        ConnectionRestored = 2
    }
}
