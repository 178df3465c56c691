namespace Tobii.Research {
    /// <summary>
    /// Enumeration of on which eyes to operate.
    /// </summary>
    public enum SelectedEye
	{
        /// <summary>
        /// Operate on the left eye.
        /// </summary>
        LeftEye = 0,

        /// <summary>
        /// Operate on the right eye.
        /// </summary>
        RightEye = 1,

        /// <summary>
        /// Operate on both eyes.
        /// </summary>
        BothEyes = 2
    }
}
