namespace Tobii.Research
{
    /// <summary>
    /// Class representing a collection of frequencies that the eye tracker supports.
    /// </summary>
    public class GazeOutputFrequencyCollection : System.Collections.ObjectModel.ReadOnlyCollection<float>
    {
        /// <summary>
        /// Wraps the given list without copying it, so later changes to that list show through.
        /// </summary>
        internal GazeOutputFrequencyCollection(System.Collections.Generic.IList<float> gazeOutputFrequencies) : base(gazeOutputFrequencies)
        {
        }
    }
}
