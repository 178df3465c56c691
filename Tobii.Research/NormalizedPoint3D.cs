namespace Tobii.Research
{
    /// <summary>
    /// Class representing a point in 3D normalized space. (0, 0, 0) is the top left corner of track box and (1, 1, 1) the bottom right corner of track box.
    /// </summary>
    public class NormalizedPoint3D : Point3D
    {
        /// <summary>
        /// Constructor for creating a NormalizedPoint3D instance
        /// </summary>
        public NormalizedPoint3D(float x, float y, float z) : base(x, y, z)
        {
        }

        /// <summary>
        /// The array needs at least three elements in x, y, z order, or indexing throws.
        /// </summary>
        internal NormalizedPoint3D(float[] coordinates) : base(coordinates[0], coordinates[1], coordinates[2])
        {
        }
    }
}
