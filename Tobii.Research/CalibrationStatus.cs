namespace Tobii.Research
{
    /// <summary>
    /// Represents the result of an otherwise successful calibration.
    /// </summary>
    public enum CalibrationStatus
    {
        /// <summary>
        /// Calibration failed.
        /// </summary>
        Failure = 0,
        /// <summary>
        /// Calibration succeeded.
        /// </summary>
        Success = 1,
        /// <summary>
        /// Calibration succeeded with only the left eye. (Applies to Tracker2 only.)
        /// </summary>
        SuccessLeftEye = 2,
        /// <summary>
        /// Calibration succeeded with only the right eye. (Applies to Tracker2 only.)
        /// </summary>
        SuccessRightEye = 3,
    }
}
