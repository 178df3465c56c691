namespace Tobii.Research
{
    using System;

    /// <summary>
    /// Class representing a point in 3D space in millimeters.
    /// </summary>
    public class Point3D : IEquatable<Point3D>
    {
        /// <summary>
        /// Constructor for creating a Point3D instance
        /// </summary>
        public Point3D(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Reads the first three elements as x, y, z; a shorter array throws, and extra elements
        /// are ignored.
        /// </summary>
        internal Point3D(float[] coordinates)
        {
            X = coordinates[0];
            Y = coordinates[1];
            Z = coordinates[2];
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
        /// Gets the z position of the point.
        /// </summary>
        public float Z { get; }

        /// <summary>
        /// 'is null' avoids re-entering this operator; null equals only null.
        /// </summary>
        static public bool operator ==(Point3D obj1, Point3D obj2)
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

        static public bool operator !=(Point3D obj1, Point3D obj2)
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

        public bool Equals(Point3D other)
        {
            if(other == null) 
            {
                return false;
            }
            // Exact float comparison. Subclasses such as NormalizedPoint3D compare equal to a
            // Point3D with the same coordinates.
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) 
            {
                return false;
            }
            return Equals(obj as Point3D);
        }

         public override int GetHashCode() 
         { 
             // The weights 23 and 17 separate permuted coordinates; overflow wraps unchecked.
             return (X.GetHashCode() * 23 + Y.GetHashCode() * 17 + Z.GetHashCode());
         }
    }
}
