using System.Linq;
using System.Runtime.Serialization;

namespace Tobii.Research
{
    /// <summary>
    /// Contains calibration data.
    /// </summary>
    [DataContract]
    public class CalibrationData : System.IEquatable<CalibrationData>
    {
        /// <summary>
        /// Constructor for CalibrationData.
        /// </summary>
        /// <param name="data">The calibration data</param>
        public CalibrationData(byte[] data)
        {
            // The array is kept by reference and not copied. A caller who changes it later also
            // changes what Equals and GetHashCode see.
            Data = data;
        }

        /// <summary> 
        /// The calibration data returned from the eye tracker. You can reapply this data
        /// using <see cref="IEyeTracker.ApplyCalibrationData"/>
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="obj1">First object.</param>
        /// <param name="obj2">Second object.</param>
        /// <returns>True if both objects contain the same data.</returns>
        public static bool operator ==(CalibrationData obj1, CalibrationData obj2)
        {
            // The null check uses "is null" so that it does not call this operator again. Two null
            // references compare equal.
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
        public static bool operator !=(CalibrationData obj1, CalibrationData obj2)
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
        public bool Equals(CalibrationData other)
        {
            // This calls the overloaded == with a null operand. That operator checks "is null"
            // first, so there is no recursion here.
            if (other == null)
            {
                return false;
            }

            // Equality compares the bytes element by element. SequenceEqual throws if either Data
            // is null.
            return Data.SequenceEqual(other.Data);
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

            return Equals(obj as CalibrationData);
        }

        /// <summary>
        /// Returns the hash code for the object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The hash is taken over the bytes, as Equals compares them, so instances that are
            // equal by content hash alike.
            return Data.Aggregate(17, (hash, value) => hash * 31 + value);
        }
    }
}
