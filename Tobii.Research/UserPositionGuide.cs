using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a user position guide for one eye.
    /// </summary>
    public class UserPositionGuide : IEquatable<UserPositionGuide>
    {
        /// <summary>
        /// Constructor for creating a UserPositionGuide instance
        /// </summary>
        public UserPositionGuide(NormalizedPoint3D userPosition, Validity validity)
        {
            // No validation: a null position is stored as given.
            this.UserPosition = userPosition;
            this.Validity = validity;
        }

        /// <summary>
        /// Gets the position of the user in normalized coordinates, as provided by the eye tracker, for this eye.
        /// </summary>
        public NormalizedPoint3D UserPosition { get; }

        /// <summary>
        /// Gets the validity of the user position.
        /// </summary>
        public Validity Validity { get; }

        /// <summary>
        /// 'is null' avoids re-entering this operator; null equals only null.
        /// </summary>
        static public bool operator ==(UserPositionGuide obj1, UserPositionGuide obj2)
        {
            if (obj1 is null)
            {
                if (obj2 is null)
                {
                    return true;
                }
                return false;
            }
            return obj1.Equals(obj2);
        }

        static public bool operator !=(UserPositionGuide obj1, UserPositionGuide obj2)
        {
            if (obj1 is null)
            {
                if (obj2 is null)
                {
                    return false;
                }
                return true;
            }
            return !obj1.Equals(obj2);
        }

        public bool Equals(UserPositionGuide other)
        {
            // Uses the overloaded ==, so a non-null other recurses once with null and returns
            // false.
            if (other == null)
            {
                return false;
            }
            // NormalizedPoint3D takes the Point3D operator, which compares exact x, y, z floats, so a
            // NaN makes the positions unequal.
            return UserPosition == other.UserPosition
                && Validity == other.Validity;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            return Equals(obj as UserPositionGuide);
        }

        public override int GetHashCode()
        {
            return (UserPosition.GetHashCode() * 19 + UserPosition.GetHashCode() * 17 + Validity.GetHashCode());
        }
    }
}
