using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Tobii.Research
{
    /// <summary>
    /// The list of calibration samples from a calibration result, <see cref="CalibrationPoint.CalibrationSamples"/>.
    /// </summary>
    public class CalibrationSampleCollection : ReadOnlyCollection<CalibrationSample>
    {
        /// <summary>
        /// Constructor for CalibrationSampleCollection
        /// </summary>
        /// <param name="calibrationSamples">Specifies the list that should be wrapped.</param>
        internal CalibrationSampleCollection(IList<CalibrationSample> calibrationSamples)
            : base(calibrationSamples)
        {
        }
    }
}
