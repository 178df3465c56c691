namespace Tobii.Research
{
    /// <summary>
    /// Type of eye image.
    /// </summary>
    public enum EyeImageType
    {
        /// <summary>
        /// Full eye image.
        /// </summary>
        Full = 0,
        /// <summary>
        /// Cropped eye image.
        /// </summary>
        Cropped = 1,
        /// <summary>
        /// Multi region of interest eye image.
        /// </summary>
        MultiRoi = 2,
        /// <summary>
        /// An unknown eye image.
        /// </summary>
        Unknown = 3,
    }
}
