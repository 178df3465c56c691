using System.Runtime.InteropServices;
using System.Security;

namespace Tobii.Research.TobiiProInterop
{
    /// <summary>
    /// Defines the display area corners in the user coordinate system,
    /// expressed in the user coordinate system.
    /// All coordinates are expressed in millimeters.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential)]
    internal struct InteropDisplayAreaCoordinates
    {
        /// <summary>
        /// Represents the display area TopLeft coordinate in xyz space. Use float[3] in c interface for the point.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]  
        internal float[] TopLeft;
        /// <summary>
        /// Represents the display area BottomLeft coordinate in xyz space. Use float[3] in c interface for the point.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]  
        internal float[] BottomLeft;
        /// <summary>
        /// Represents the display area TopRight coordinate in xyz space. Use float[3] in c interface for the point.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]  
        internal float[] TopRight;

        /// <summary>
        /// Copies each corner's X, Y and Z in that order into three-element arrays. Their length
        /// must match SizeConst = 3 for by-value marshalling.
        /// </summary>
        internal InteropDisplayAreaCoordinates(DisplayArea displayArea)
        {
            // A struct constructor must assign every field before use, and this line does so
            // before the arrays are filled in.
            this = new InteropDisplayAreaCoordinates();
            TopLeft = new float[3];
            TopLeft[0] = displayArea.TopLeft.X;
            TopLeft[1] = displayArea.TopLeft.Y;
            TopLeft[2] = displayArea.TopLeft.Z;
            BottomLeft = new float[3];
            BottomLeft[0] = displayArea.BottomLeft.X;
            BottomLeft[1] = displayArea.BottomLeft.Y;
            BottomLeft[2] = displayArea.BottomLeft.Z;
            TopRight = new float[3];
            TopRight[0] = displayArea.TopRight.X;
            TopRight[1] = displayArea.TopRight.Y;
            TopRight[2] = displayArea.TopRight.Z;
        }
    }
}
