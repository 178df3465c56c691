using System;

namespace Tobii.Research
{
    /// <summary>
    /// Enumeration used to describe the eye tracker device capabilities.
    /// </summary>
    [Flags]
    public enum Capabilities
    {
        /// <summary>
        /// The eye tracker doesn't have any capabilities.
        /// </summary>
        None = 0,
        /// <summary>
        /// The eye tracker can set display area.
        /// </summary>
        CanSetDisplayArea = 1 << 0,
        /// <summary>
        /// The eye tracker has external signal.
        /// </summary>
        HasExternalSignal = 1 << 1,
        /// <summary>
        /// The eye tracker can provide eye images.
        /// </summary>
        HasEyeImages = 1 << 2,
        /// <summary>
        /// The eye tracker can provide gaze data.
        /// </summary>
        HasGazeData = 1 << 3,
        /// <summary>
        /// The eye tracker can do screen based calibration.
        /// </summary>
        CanDoScreenBasedCalibration = 1 << 5,
        /// <summary>
        /// The eye tracker can do monocular calibration.
        /// </summary>
        CanDoMonocularCalibration = 1 << 8,
        /// <summary>
        /// The eye tracker can provide eye openness data.
        /// </summary>
        HasEyeOpennessData = 1 << 9,
    }
}
