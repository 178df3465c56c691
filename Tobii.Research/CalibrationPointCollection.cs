using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Tobii.Research
{
    /// <summary>
    /// The list of calibration points from a calibration result, <see cref="CalibrationResult.CalibrationPoints"/>.
    /// </summary>
    public class CalibrationPointCollection : ReadOnlyCollection<CalibrationPoint>
    {
        /// <summary>
        /// Constructor for CalibrationPointCollection
        /// </summary>
        /// <param name="calibrationPoints">Specifies the list that should be wrapped.</param>
        internal CalibrationPointCollection(IList<CalibrationPoint> calibrationPoints)
            : base(calibrationPoints)
        {
        }
    }
}
