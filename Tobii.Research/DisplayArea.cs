using System;
using Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    /// <summary>
    /// Represents the display area in user-coordinate system.
    /// The coordinate system is accessible by subscribing to the user
    /// coordinate events on the eye tracker.
    /// </summary>
    public class DisplayArea : IEquatable<DisplayArea>
    {
        /// <summary>
        /// These three corners are the stored inputs. BottomRight, Width and Height are derived
        /// from them by Calculate.
        /// </summary>
        private Point3D topLeft;
        private Point3D bottomLeft;
        private Point3D topRight;

        /// <summary>
        /// Constructs a new display area.
        /// </summary>
        /// <param name="topLeft">The position of the top left corner of the display.</param>
        /// <param name="bottomLeft">The position of the bottom left corner of the display.</param>
        /// <param name="topRight">The position of the top right corner of the display.</param>
        /// <remarks>
        /// Note that all setters for this class will update the other values since there values between 
        /// the values are dependet on eachother.
        /// </remarks>
        public DisplayArea(Point3D topLeft, Point3D bottomLeft, Point3D topRight)
        {
            this.topLeft = topLeft;
            this.bottomLeft = bottomLeft;
            this.topRight = topRight;
            // Calculate must run after all three corners are assigned, because it reads every one
            // of them.
            Calculate();
        }

        /// <summary>
        /// This constructor takes all six values from the interop struct as they are and does not
        /// call Calculate. Derived values here therefore come from the device and are not
        /// recomputed.
        /// </summary>
        internal DisplayArea(InteropDisplayArea interopDisplayArea)
        {
            bottomLeft = new Point3D(interopDisplayArea.BottomLeftX, interopDisplayArea.BottomLeftY, interopDisplayArea.BottomLeftZ);
            BottomRight = new Point3D(interopDisplayArea.BottomRightX, interopDisplayArea.BottomRightY, interopDisplayArea.BottomRightZ);
            Height = interopDisplayArea.Height;
            topLeft = new Point3D(interopDisplayArea.TopLeftX, interopDisplayArea.TopLeftY, interopDisplayArea.TopLeftZ);
            topRight = new Point3D(interopDisplayArea.TopRightX, interopDisplayArea.TopRightY, interopDisplayArea.TopRightZ);
            Width = interopDisplayArea.Width;
        }

        /// <summary>
        /// Gets or sets the position of the bottom left corner of the display.
        /// </summary>
        /// <remarks>
        /// Note that all setters for this class will update the other values since there values between 
        /// the values are dependet on eachother.
        /// </remarks>
        public Point3D BottomLeft
        {
            get => bottomLeft;
            set
            {
                bottomLeft = value;
                // Any later corner change recomputes BottomRight, Width and Height, which
                // overwrites the values that came from interop.
                Calculate();
            }
        }

        /// <summary>
        /// Gets the position of the bottom right corner of the display.
        /// </summary>
        public Point3D BottomRight { get; private set; }

        /// <summary>
        /// Gets the height of the display.
        /// </summary>
        public float Height { get; private set; }


        /// <summary>
        /// Gets or sets the position of the top left corner of the display.
        /// </summary>
        /// <remarks>
        /// Note that all setters for this class will update the other values since there values between 
        /// the values are dependet on eachother.
        /// </remarks>
        public Point3D TopLeft
        {
            get => topLeft;
            set
            {
                topLeft = value;
                Calculate();
            }
        }

        /// <summary>
        /// Gets or sets the position of the top right corner of the display.
        /// </summary>
        /// <remarks>
        /// Note that all setters for this class will update the other values since there values between 
        /// the values are dependet on eachother.
        /// </remarks>
        public Point3D TopRight
        {
            get => topRight;
            set
            {
                topRight = value;
                Calculate();
            }
        }

        /// <summary>
        /// Gets the width of the display.
        /// </summary>
        public float Width { get; private set; }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="obj1">First object.</param>
        /// <param name="obj2">Second object.</param>
        /// <returns>True if both objects contain the same data.</returns>
        public static bool operator ==(DisplayArea obj1, DisplayArea obj2)
        {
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
        public static bool operator !=(DisplayArea obj1, DisplayArea obj2)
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
        public bool Equals(DisplayArea other)
        {
            if (other == null)
            {
                return false;
            }

            // Height and Width are floats compared exactly. Areas whose derived sizes differ by
            // rounding are therefore unequal.
            return BottomLeft == other.BottomLeft &&
                BottomRight == other.BottomRight &&
                Height == other.Height &&
                TopLeft == other.TopLeft &&
                TopRight == other.TopRight &&
                Width == other.Width;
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

            return Equals(obj as DisplayArea);
        }

        /// <summary>
        /// Returns the hash code for the object.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Each field gets its own prime multiplier, so swapping two field values usually
            // changes the hash. The arithmetic wraps silently on overflow.
            return BottomLeft.GetHashCode() * 31 +
                BottomRight.GetHashCode() * 29 +
                Height.GetHashCode() * 23 +
                TopLeft.GetHashCode() * 19 +
                TopRight.GetHashCode() * 17 +
                Width.GetHashCode();
        }

        /// <summary>
        /// This assumes the display is a parallelogram that can be fully described by three
        /// corners.
        /// </summary>
        private void Calculate()
        {
            // Height is the Euclidean distance from TopLeft to BottomLeft. For example, (0,0,0)
            // and (0,3,4) give sqrt(9+16) = 5.
            Height = (float)(Math.Sqrt(Math.Pow(topLeft.X - bottomLeft.X, 2) + Math.Pow(topLeft.Y - bottomLeft.Y, 2) + Math.Pow(topLeft.Z - bottomLeft.Z, 2)));
            // Width is the Euclidean distance from TopLeft to TopRight.
            Width = (float)(Math.Sqrt(Math.Pow(topLeft.X - topRight.X, 2) + Math.Pow(topLeft.Y - topRight.Y, 2) + Math.Pow(topLeft.Z - topRight.Z, 2)));
            // The fourth corner is found as BottomRight = TopRight - TopLeft + BottomLeft. For
            // example, TL (0,10), TR (20,10), BL (0,0) give BR (20,0).
            var x = topRight.X - topLeft.X + bottomLeft.X;
            var y = topRight.Y - topLeft.Y + bottomLeft.Y;
            var z = topRight.Z - topLeft.Z + bottomLeft.Z;
            BottomRight = new Point3D(x, y, z);
        }
    }
}
