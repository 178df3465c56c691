namespace Tobii.Research
{
    /// <summary>
    /// Class containing the eye datas for one eye.
    /// </summary>
    public class EyeData : System.IEquatable<EyeData>
    {
        /// <summary>
        /// Constructor for EyeData
        /// </summary>
        /// <param name="gazePoint">The gaze point for the eye.</param>
        /// <param name="pupil">The pupil data for the eye.</param>
        /// <param name="gazeOrigin">The gaze origin for the eye.</param>
        public EyeData(GazePoint gazePoint, PupilData pupil, GazeOrigin gazeOrigin)
        {
            // The parts are stored by reference. A null part makes GetHashCode throw.
            GazePoint = gazePoint;
            Pupil = pupil;
            GazeOrigin = gazeOrigin;
        }

        /// <summary>
        /// The gaze point for the eye, normalized in the active display area. 
        /// You get the active display area from the <see cref="IEyeTracker.DisplayArea"/> property, 
        /// or subscribing to the <see cref="IEyeTracker.DisplayAreaChanged"/> event.
        /// </summary>
        public GazePoint GazePoint { get; }

        /// <summary>
        /// The pupil data for the eye.
        /// </summary>
        public PupilData Pupil { get; }

        /// <summary>
        /// The gaze origin in the active user coordinate system. 
        /// </summary>
        public GazeOrigin GazeOrigin { get; }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="obj1">First object.</param>
        /// <param name="obj2">Second object.</param>
        /// <returns>True if both objects contain the same data.</returns>
        public static bool operator ==(EyeData obj1, EyeData obj2)
        {
            // The check uses "is null" to avoid calling this operator again. Two nulls compare
            // equal.
            if (obj1 is null)
            {
                return obj2 is null;
            }
            else
            {
                return obj1.Equals(obj2);
            }
        }

        /// <summary>
        /// Disequality operator.
        /// </summary>
        /// <param name="obj1">First object.</param>
        /// <param name="obj2">Second object.</param>
        /// <returns>False if both objects contain the same data.</returns>
        public static bool operator !=(EyeData obj1, EyeData obj2)
        {
            if (obj1 is null)
            {
                return !(obj2 is null);
            }
            else
            {
                return !obj1.Equals(obj2);
            }
        }

        /// <summary>
        /// Returns whether the instance is equal to another instance.
        /// </summary>
        /// <param name="other">Specifies the other instance.</param>
        /// <returns>True if the two instances are equal.</returns>
        public bool Equals(EyeData other)
        {
            // This uses the overloaded ==, so only a null other gives false here.
            if (other == null)
            {
                return false;
            }

            // Each part is compared through its own == operator, so this equality is only as deep
            // as those operators are.
            return GazePoint == other.GazePoint 
                && Pupil == other.Pupil
                && GazeOrigin == other.GazeOrigin;
        }

        /// <summary>
        /// Returns whether the instance is equal to another instance.
        /// </summary>
        /// <param name="obj">Specifies the other instance.</param>
        /// <returns>True if the two instances are equal.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return Equals(obj as EyeData);
        }

        /// <summary>
        /// Returns the hash code for the object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The distinct multipliers keep the part hashes from simply adding together. The
            // arithmetic wraps silently on overflow.
            return GazePoint.GetHashCode() * 19 +
                Pupil.GetHashCode() * 17 +
                GazeOrigin.GetHashCode();
        }
    }
}
