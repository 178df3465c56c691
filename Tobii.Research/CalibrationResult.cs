namespace Tobii.Research
{
    /// <summary>
    /// Specifies the result from a calibration run.
    /// </summary>
    public class CalibrationResult
    {
        /// <summary>
        /// Constructor for CalibrationResult.
        /// </summary>
        /// <param name="calibrationPoints">Specifies the calibration points for the calibration result.</param>
        /// <param name="status">Specifies the status from the calibration run.</param>
        internal CalibrationResult(CalibrationPointCollection calibrationPoints, CalibrationStatus status)
        {
            // Both values are stored as given. The collection is a read-only view over the
            // caller's list.
            CalibrationPoints = calibrationPoints;
            Status = status;
        }

        /// <summary>
        /// The calibration points reported from the eye tracker. 
        /// </summary>
        public CalibrationPointCollection CalibrationPoints { get; }

        /// <summary>
        /// The status from the calibration run.
        /// </summary>
        public CalibrationStatus Status { get; }
    }
}
