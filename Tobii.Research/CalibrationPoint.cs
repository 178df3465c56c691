namespace Tobii.Research
{
    /// <summary>
    /// Specifies the state of the calibration process.
    /// </summary>
    public class CalibrationPoint : System.IEquatable<CalibrationPoint>
    {
        /// <summary>
        /// Constructor for CalibrationPoint.
        /// </summary>
        /// <param name="positionOnDisplayArea">Specifies the point for the calibration sample.</param>
        /// <param name="calibrationSamples">Specifies the datas for the calibration sample.</param>
        internal CalibrationPoint(NormalizedPoint2D positionOnDisplayArea, CalibrationSampleCollection calibrationSamples)
        {
            // The sample collection is stored by reference. It is a read-only wrapper, but the
            // list it wraps is not copied.
            PositionOnDisplayArea = positionOnDisplayArea;
            CalibrationSamples = calibrationSamples;
        }

        /// <summary>
        /// The point the eyes are looking at, normalized on the display area.
        /// If the eye is looking at the top right corner, the normalized point will be 1.0, 0.0
        /// </summary>
        public NormalizedPoint2D PositionOnDisplayArea { get; }

        /// <summary>
        /// The datas reported as the eye tracker looked at the point.
        /// </summary>
        public CalibrationSampleCollection CalibrationSamples { get; }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="obj1">First object.</param>
        /// <param name="obj2">Second object.</param>
        /// <returns>True if both objects contain the same data.</returns>
        public static bool operator ==(CalibrationPoint obj1, CalibrationPoint obj2)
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
        public static bool operator !=(CalibrationPoint obj1, CalibrationPoint obj2)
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
        public bool Equals(CalibrationPoint other)
        {
            // This uses the overloaded ==, so only a null other gives false here.
            if (other == null)
            {
                return false;
            }

            // CalibrationSampleCollection does not overload ==, so this compares the two
            // collections by reference, not by their contents.
            return PositionOnDisplayArea == other.PositionOnDisplayArea
                && CalibrationSamples == other.CalibrationSamples;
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

            return Equals(obj as CalibrationPoint);
        }

        /// <summary>
        /// Returns the hash code for the object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The collection's hash here is the default reference-based hash.
            return PositionOnDisplayArea.GetHashCode() * 17 +
                CalibrationSamples.GetHashCode();
        }
    }
}
