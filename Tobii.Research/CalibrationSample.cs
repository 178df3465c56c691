namespace Tobii.Research
{
    /// <summary>
    /// Specifies the calibration sample from each eye showing both gaze point and calibration data.
    /// </summary>
    public class CalibrationSample : System.IEquatable<CalibrationSample>
    {
        /// <summary>
        /// Constructor for CalibrationSample.
        /// </summary>
        /// <param name="leftEye">Specifies the datas for the left eye.</param>
        /// <param name="rightEye">Specifies the datas for the right eye.</param>
        internal CalibrationSample(CalibrationEyeData leftEye, CalibrationEyeData rightEye)
        {
            // Either eye may be null. Equals handles that through ==, but GetHashCode would throw.
            LeftEye = leftEye;
            RightEye = rightEye;
        }

        /// <summary>
        /// The datas for the left eye.
        /// </summary>
        public CalibrationEyeData LeftEye { get; }

        /// <summary>
        /// The datas for the right eye.
        /// </summary>
        public CalibrationEyeData RightEye { get; }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="obj1">First object.</param>
        /// <param name="obj2">Second object.</param>
        /// <returns>True if both objects contain the same data.</returns>
        public static bool operator ==(CalibrationSample obj1, CalibrationSample obj2)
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
        public static bool operator !=(CalibrationSample obj1, CalibrationSample obj2)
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
        public bool Equals(CalibrationSample other)
        {
            // This uses the overloaded ==, so only a null other gives false here.
            if (other == null)
            {
                return false;
            }

            // These comparisons use CalibrationEyeData's == operator, which compares by value and
            // treats two null eyes as equal.
            return LeftEye == other.LeftEye
                && RightEye == other.RightEye;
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

            return Equals(obj as CalibrationSample);
        }

        /// <summary>
        /// Returns the hash code for the object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // This throws NullReferenceException if either eye is null, even though Equals accepts
            // null eyes.
            return LeftEye.GetHashCode() * 17 +
                RightEye.GetHashCode();
        }
    }
}
