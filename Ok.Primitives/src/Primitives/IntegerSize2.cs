using System;

namespace Ok.Primitives
{
    /// <summary>
    ///     Describes 2-dimensional fix point-based or integer-based sizes as opposed to <see cref="Size2" /> which describe
    ///     floating point based sizes.
    /// </summary>
    public struct IntegerSize2 : IEquatable<IntegerSize2>
    {
        /// <summary>
        ///     Holds the width value.
        /// </summary>
        private int _width;
        /// <summary>
        ///     Holds the height value.
        /// </summary>
        private int _height;

        /// <summary>
        ///     Constructs a new <see cref="IntegerSize2" /> instance with the given <paramref name="width" /> and
        ///     <paramref name="height" /> values.
        /// </summary>
        /// <param name="width">The width for the <see cref="IntegerSize2" /> instance.</param>
        /// <param name="height">The height for the <see cref="IntegerSize2" /> instance.</param>
        public IntegerSize2(int width, int height)
        {
            // Zero is a legal width or height, so empty sizes and sizes with zero area are valid.
            // Only negative values are rejected.
            if (width < 0 || height < 0)
            {
                throw new ArgumentException("IntegerSize2: Invalid height=" + height + " or width=" + width);
            }

            _width = width;
            _height = height;
        }

        /// <summary>
        ///     Gets or sets the width.
        /// </summary>
        public int Width { get { return _width; } set { if (value < 0) throw new ArgumentException("IntegerSize2: Invalid Width=" + value); _width = value; } }
        /// <summary>
        ///     Gets or sets the height.
        /// </summary>
        public int Height { get { return _height; } set { if (value < 0) throw new ArgumentException("IntegerSize2: Invalid Height=" + value); _height = value; } }

        /// <summary>The larger of width and height.</summary>
        public int Maximum { get { return Math.Max(_width, _height); } }
        /// <summary>
        ///     Gets a value indicating whether the instance is empty.
        /// </summary>
        public bool IsEmpty { get { return _height == 0 && _width == 0; } }
        /// <summary>
        ///     Gets the smaller of the width and the height.
        /// </summary>
        public int Minimum { get { return Math.Min(_width, _height); } }

        /// <summary>
        ///     Gets the coordinates for the center of the current <see cref="IntegerSize2" /> instance.
        /// </summary>
        /// <returns>The coordinates for the center of the <see cref="IntegerSize2" /> instance.</returns>
        public Vector2 Center() { return new Vector2(_width*0.5, _height*0.5); }
        /// <summary>
        ///     Gets the area of the bounding box described by the <see cref="IntegerSize2" /> instance.
        /// </summary>
        /// <returns>The area of the <see cref="IntegerSize2" /> instance.</returns>
        public int Area() { return _width*_height; }

        /// <summary>
        ///     Compares the current <see cref="IntegerSize2" /> instance with the other <see cref="IntegerSize2" /> instance.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns><c>True</c> if the values are equal; <c>false</c> otherwise.</returns>
        public bool Equals(IntegerSize2 other)
        {
            return _width == other._width && _height == other._height;
        }

        /// <summary>
        ///     Compares the <see cref="IntegerSize2" /> instance with the provided <see cref="object" />instance.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns><c>True</c> if the values are equal; <c>false</c> otherwise.</returns>
        public override bool Equals(object obj)
        {
            return obj is IntegerSize2 && Equals((IntegerSize2)obj);
        }

        /// <summary>
        ///     Gets a string-based version of the current value of the <see cref="IntegerSize2" /> instance.
        /// </summary>
        /// <returns>The string-based instance descriptor.</returns>
        public override string ToString()
        {
            return "IntegerSize2(" + _width + "," + _height + ")";
        }
        
        /// <summary>
        ///     Gets a modified size with the same aspect values from the current size instance adjusted to fit within the current
        ///     size constraints.
        /// </summary>
        /// <param name="proportions">The proportions that size has to be the best possible subset of.</param>
        /// <returns>The maximal size.</returns>
        public IntegerSize2 MaximalSubset(double proportions)
        {
            // Proportions are height divided by width. A value of zero would make Height /
            // proportions below infinite, so it is rejected within the shared epsilon.
            if (Helpers.IsEqual(proportions, 0, Helpers.DoubleEpsilon))
            {
                throw new ArgumentException("IntegerSize2.MaximumalSubset: Invalid proportions: " + proportions, "proportions");
            }

            // With Width 0 this is +infinity, or NaN when Height is also 0. Either way the
            // comparison below is false, so the else branch returns (0, 0).
            double aspect = Height / (double)Width;

            // A smaller aspect means the current box is wider than the target, so height is the
            // limiting side and the width is shrunk. For example, 200x100 with proportions 1.0
            // gives aspect 0.5 and a result of 100x100. In the other case, 100x200 with
            // proportions 0.5 gives aspect 2 and a result of 100x50.
            if (aspect < proportions)
            {
                // The cast truncates toward zero, so for positive proportions the result never
                // exceeds the original width. For example, Height 100 with proportions 3.0 gives
                // 33.33, truncated to 33.
                var w1 = (int)(Height / proportions);
                return new IntegerSize2(w1, Height);
            }
            else
            {
                // The same truncation applies here. For example, Width 10 with proportions 0.33
                // gives 3.3, truncated to 3.
                var h1 = (int)(Width * proportions);
                return new IntegerSize2(Width, h1);
            }
        }

        /// <summary>
        ///     Gets a modified size with the same aspect values from the current size instance adjusted to fit within the current
        ///     size constraints.
        /// </summary>
        /// <param name="proportions">The proportions that size has to be the best possible subset of.</param>
        public IntegerSize2 MaximalSubset(IntegerSize2 proportions)
        {
            // A zero area means one side is zero. A zero width would divide by zero below, and a
            // zero height would give proportion 0, which the double overload rejects anyway.
            if (proportions.Area() == 0)
            {
                throw new ArgumentException("IntegerSize2.MaximumalSubset: Invalid proportions: " + proportions, "proportions");
            }

            // Uses the same height-over-width orientation as the double overload. For example, a
            // 16x9 size gives 9/16 = 0.5625.
            double proportionAspect = proportions.Height / (double)proportions.Width;

            return MaximalSubset(proportionAspect);
        }

        /// <summary>
        ///     Gets a hashcode based on the value of the <see cref="IntegerSize2" /> instance.
        /// </summary>
        /// <returns>The hashcode of the instance.</returns>
        public override int GetHashCode()
        {
            // Equal sizes hash equally, but distinct sizes can collide. For example, width 0 with
            // height 19 and width 17 with height 0 both hash to 336.
            return 13
                   + 17 * Height
                   + 19 * Width;
        }

        /// <summary>
        ///     Gets a value indicating whether two specified <see cref="IntegerSize2" /> instances are not equal.
        /// </summary>
        /// <param name="right">The first instance.</param>
        /// <param name="left">The second instance.</param>
        /// <returns><c>True</c> if the given instances are not equal; otherwise <c>false</c>.</returns>
        public static bool operator !=(IntegerSize2 right, IntegerSize2 left)
        {
            return !right.Equals(left);
        }

        /// <summary>
        ///     Gets a value indicating whether two specified <see cref="IntegerSize2" /> instances are equal.
        /// </summary>
        /// <param name="right">The first instance.</param>
        /// <param name="left">The second instance.</param>
        /// <returns><c>True</c> if the given instances are equal; otherwise <c>false</c>.</returns>
        public static bool operator ==(IntegerSize2 right, IntegerSize2 left)
        {
            return right.Equals(left);
        }
    }
}
