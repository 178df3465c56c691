using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing the position in user coordinates and the validity of the origin of the gaze vector.
    /// </summary>
    public class GazeOrigin : IEquatable<GazeOrigin>
    {
        /// <summary>
        /// Constructor for creating a GazeOrigin instance when e.g. reading gaze data from a file
        /// </summary>
        public GazeOrigin(Point3D positionInUserCoordinates, Validity validity)
        {
            PositionInUserCoordinates = positionInUserCoordinates;
            Validity = validity;
        }

        /// <summary>
        /// Gets the position of the gaze point in user coordinates.
        /// </summary>
        public Point3D PositionInUserCoordinates { get; }

        /// <summary>
        /// Gets the validity of the origin of the gaze vector.
        /// </summary>
        public Validity Validity { get; }

        /// <summary>
        /// 'is null' avoids calling this operator again; null equals only null.
        /// </summary>
        static public bool operator ==(GazeOrigin obj1, GazeOrigin obj2)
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
    
        static public bool operator !=(GazeOrigin obj1, GazeOrigin obj2)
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

        public bool Equals(GazeOrigin other)
        {
            // Goes through the overloaded ==, so a non-null other re-enters Equals with null and
            // yields false.
            if(other == null) 
            {
                return false;
            }
            // Point3D equality is exact per float, so a NaN coordinate makes the origin unequal
            // even to itself.
            return PositionInUserCoordinates == other.PositionInUserCoordinates
                && Validity == other.Validity;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
            {
                return false;
            }
            return Equals(obj as GazeOrigin);
        }

        public override int GetHashCode()
        {
            // Needs a non-null position and relies on default unchecked arithmetic to wrap on
            // overflow.
            return ((PositionInUserCoordinates.GetHashCode() * 19) + Validity.GetHashCode());
        }
    }
}
