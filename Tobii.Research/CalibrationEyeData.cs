namespace Tobii.Research
{
    /// <summary>
    /// Specifies the calibration sample from one of the eyes showing both gaze point and calibration data.
    /// </summary>
    public class CalibrationEyeData : System.IEquatable<CalibrationEyeData>
    {
        /// <summary>
        /// Constructor for CalibrationEyeData.
        /// </summary>
        /// <param name="positionOnDisplayArea">Specifies the point which the eye was looking at.</param>
        /// <param name="validity">Specifies the validity for the measured eye data.</param>
        internal CalibrationEyeData(NormalizedPoint2D positionOnDisplayArea, CalibrationEyeValidity validity)
        {
            // Both values are assigned once and are read-only after construction, so a stored hash
            // code stays valid.
            PositionOnDisplayArea = positionOnDisplayArea;
            Validity = validity;
        }

        /// <summary>
        /// The point which the eye was looking at, normalized within the display area.
        /// If the eye is looking at the top right corner, the normalized point will be 1.0, 0.0
        /// </summary>
        public NormalizedPoint2D PositionOnDisplayArea { get; }

        /// <summary>
        /// The validity for the measured eye data.
        /// </summary>
        public CalibrationEyeValidity Validity { get; }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="obj1">First object.</param>
        /// <param name="obj2">Second object.</param>
        /// <returns>True if both objects contain the same data.</returns>
        public static bool operator ==(CalibrationEyeData obj1, CalibrationEyeData obj2)
        {
            // The check uses "is null" rather than == so that this operator does not call itself.
            // Two nulls compare equal.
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
        public static bool operator !=(CalibrationEyeData obj1, CalibrationEyeData obj2)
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
        public bool Equals(CalibrationEyeData other)
        {
            // This uses the overloaded ==, which returns true only when both sides are null, so a
            // null other returns false.
            if (other == null)
            {
                return false;
            }

            // This relies on NormalizedPoint2D's own == operator. Validity is compared by enum
            // value.
            return PositionOnDisplayArea == other.PositionOnDisplayArea
                && Validity == other.Validity;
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

            return Equals(obj as CalibrationEyeData);
        }

        /// <summary>
        /// Returns the hash code for the object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The multiplier 17 mixes the two parts. For example, hashes 2 and 3 give 2*17+3 = 37.
            // Overflow wraps silently in the default unchecked context.
            return PositionOnDisplayArea.GetHashCode() * 17 +
                Validity.GetHashCode();
        }
    }
}
