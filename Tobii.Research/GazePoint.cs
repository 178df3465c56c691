using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing the position of the gaze point in the active display area and user coordinates and the validity of the gaze point.
    /// </summary>
    public class GazePoint : IEquatable<GazePoint>
    {
        /// <summary>
        /// Constructor for creating a GazePoint instance when e.g. reading gaze data from a file.
        /// </summary>
        public GazePoint(NormalizedPoint2D positionOnDisplayArea, Point3D positionInUserCoordinates, Validity validity)
        {
            // No validation: null parts are stored as given.
            this.PositionOnDisplayArea = positionOnDisplayArea;
            this.PositionInUserCoordinates = positionInUserCoordinates;
            this.Validity = validity;
        }

        /// <summary>
        /// Gets the position where the gaze point intersects a plane at the active display area.
        /// </summary>
        public NormalizedPoint2D PositionOnDisplayArea { get; }

        /// <summary>
        /// Gets the position of the gaze point in user coordinates.
        /// </summary>
        public Point3D PositionInUserCoordinates { get; }

        /// <summary>
        /// Gets the validity of the gaze origin point.
        /// </summary>
        public Validity Validity { get; }

        /// <summary>
        /// 'is null' keeps the null check from re-entering this operator; null equals only null.
        /// </summary>
        static public bool operator ==(GazePoint obj1, GazePoint obj2)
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
    
        static public bool operator !=(GazePoint obj1, GazePoint obj2)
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

        public bool Equals(GazePoint other)
        {
            // Uses the overloaded ==, so a non-null other recurses once with null and returns
            // false.
            if(other == null) 
            {
                return false;
            }
            // All three parts must match. Float coordinates compare exactly, so values that differ
            // only by rounding are unequal.
            return PositionInUserCoordinates == other.PositionInUserCoordinates
                && PositionOnDisplayArea == other.PositionOnDisplayArea
                && Validity == other.Validity;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
            {
                return false;
            }
            return Equals(obj as GazePoint);
        }
    
        public override int GetHashCode()
        {
            // Needs non-null positions. The multipliers 19 and 17 weight the parts, and overflow
            // wraps under default unchecked arithmetic.
            return ((PositionInUserCoordinates.GetHashCode() * 19) + (PositionOnDisplayArea.GetHashCode() * 17) + Validity.GetHashCode());
        }
    }
}
