namespace Tobii.Research
{
    /// <summary>
    /// Represents whether a validation point was calibrated and whether it was used in the calibration.
    /// </summary>
    public enum CalibrationEyeValidity
    {
        /// <summary>
        /// Calibration failed for the point.
        /// </summary>
        InvalidAndNotUsed = -1,
        /// <summary>
        /// Calibration was successful for the point but the point was not part of the final calibration.
        /// </summary>
        ValidButNotUsed = 0,
        /// <summary>
        /// Calibration was successful for the point and the point was part of the final calibration.
        /// </summary>
        ValidAndUsed = 1,
    }
}
