namespace Tobii.Research
{
    /// <summary>
    /// Class representing a collection of modes that the eye tracker supports.
    /// </summary>
    public class EyeTrackingModeCollection : System.Collections.ObjectModel.ReadOnlyCollection<string>
    {
        /// <summary>
        /// Wraps the given list without copying it, so later changes to that list show through.
        /// </summary>
        internal EyeTrackingModeCollection(System.Collections.Generic.IList<string> eyeTrackingModes) : base(eyeTrackingModes)
        {
        }
    }
}
