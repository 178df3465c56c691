using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a point in 2D space. (0, 0) is the top left corner and (1, 1) the bottom right corner of an active display area.
    /// </summary>
    public class NormalizedPoint2D : IEquatable<NormalizedPoint2D>
    {
        /// <summary>
        /// Creates a Point instance
        /// </summary>
        public NormalizedPoint2D(float x, float y)
        {
            // No range check: values outside 0..1 are stored as given.
            X = x;
            Y = y;
        }

        /// <summary>
        /// Gets the x position of the point.
        /// </summary>
        public float X { get; }

        /// <summary>
        /// Gets the y position of the point.
        /// </summary>
        public float Y { get; }

        /// <summary>
        /// 'is null' stops the check from re-entering this operator; null equals only null.
        /// </summary>
        static public bool operator ==(NormalizedPoint2D obj1, NormalizedPoint2D obj2)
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

        static public bool operator !=(NormalizedPoint2D obj1, NormalizedPoint2D obj2)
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

        public bool Equals(NormalizedPoint2D other)
        {
            if(other == null) 
            {
                return false;
            }
            // Exact float comparison; a NaN in either coordinate makes the points unequal.
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
            {
                return false;
            }
            return Equals(obj as NormalizedPoint2D);
        }

         public override int GetHashCode() 
         {
             // Weighting X by 17 makes (a, b) and (b, a) usually hash differently; overflow wraps
             // unchecked.
             return ((X.GetHashCode() * 17) + Y.GetHashCode());
         }
    }
}
