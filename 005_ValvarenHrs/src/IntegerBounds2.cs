using System;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A structure for representing an axis-aligned rectangle in 2D, with the coordinates
    /// and sizes defined in integers.
    /// </summary>
    public struct IntegerBounds2 : IEquatable<IntegerBounds2>
    {
        /// <summary>
        /// The left coordinate of the bounds
        /// </summary>
        private int _left;

        /// <summary>
        /// The right coordinate of the bounds
        /// </summary>
        private int _right;

        /// <summary>
        /// The top coordinate of the bounds
        /// </summary>
        private int _top;

        /// <summary>
        /// The bottom coordinate of the bounds
        /// </summary>
        private int _bottom;

        /// <summary>
        /// Initializes a new instance of the IntegerBounds2 class.
        /// </summary>
        /// <param name="left">Left.</param>
        /// <param name="right">Right.</param>
        /// <param name="top">Top.</param>
        /// <param name="bottom">Bottom.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        public IntegerBounds2(int left, int right, int top, int bottom)
        {
            // The argument order is the same as Bounds2: left, right, top, bottom.
            _left = left;
            _right = right;
            _top = top;
            _bottom = bottom;

            // A bounds can never have a negative dimension
            if (Width < 0 || Height < 0)
            {
                // Zero width or height is allowed; only a negative one is rejected.
                throw new ArgumentException("IntegerBounds2: Negative size: " + Width + " " + Height);
            }
        }

        /// <summary>
        /// Gets the property Left, The x coordinate of the left edge.
        /// </summary>
        public int Left
        {
            get
            {
                return _left;
            }
        }

        /// <summary>
        /// Gets the property Right, The x coordinate of the right edge.
        /// </summary>
        public int Right
        {
            get
            {
                return _right;
            }
        }

        /// <summary>
        /// Gets the property Top, The y coordinate of the top edge.
        /// </summary>
        public int Top
        {
            get
            {
                return _top;
            }
        }

        /// <summary>
        /// Gets the property Bottom, The y coordinate of the bottom edge.
        /// </summary>
        public int Bottom
        {
            get
            {
                return _bottom;
            }
        }

        /// <summary>
        /// Gets the property LeftTop, The position of the left top corner
        /// </summary>
        public Vector2 LeftTop
        {
            get
            {
                return new Vector2(_left, _top);
            }
        }

        /// <summary>
        /// Gets the property RightTop, the position of the right top corner
        /// </summary>
        public Vector2 RightTop
        {
            get
            {
                return new Vector2(_right, _top);
            }
        }

        /// <summary>
        /// Gets the property LeftBottom, the position of the left bottom corner
        /// </summary>
        public Vector2 LeftBottom
        {
            get
            {
                return new Vector2(_left, _bottom);
            }
        }

        /// <summary>
        /// Gets the property RightBottom, the position of the right bottom corner
        /// </summary>
        public Vector2 RightBottom
        {
            get
            {
                return new Vector2(_right, _bottom);
            }
        }

        /// <summary>
        /// Gets the property Width, the width difference between the right coordinate and the left one.
        /// </summary>
        public int Width
        {
            get
            {
                // Int subtraction. In the default unchecked context, a span larger than
                // int.MaxValue wraps around.
                return _right - _left;
            }
        }

        /// <summary>
        /// Gets the property Height, the height difference between the bottom coordinate and the top one.
        /// </summary>
        public int Height
        {
            get
            {
                return _bottom - _top;
            }
        }

        /// <summary>
        /// Gets the property Area, the multiplication of its width and height.
        /// </summary>
        public int Area
        {
            get
            {
                // Int product with no widening. 50000 by 50000 is 2.5 billion, above int.MaxValue,
                // so it wraps in an unchecked context.
                return Width * Height;
            }
        }

        /// <summary>
        /// Gets the property Dimensions, the width and the height combined
        /// </summary>
        public IntegerSize2 Dimensions
        {
            get
            {
                return new IntegerSize2(Width, Height);
            }
        }

        /// <summary>
        /// Gets the property Center, the middle point of the rectangle
        /// </summary>
        public Vector2 Center
        {
            get
            {
                // Computed in double so an odd size gives a half-unit center. Example: Left 0 and
                // Right 5 give an x of 2.5.
                return new Vector2(Left + Convert.ToDouble(Width) * 0.5, Top + Convert.ToDouble(Height) * 0.5);
            }
        }

        /// <summary>
        /// Determines whether we are equal with another object
        /// </summary>
        /// <param name="obj">The object to check</param>
        /// <returns>Whether we are equal with the specified object</returns>
        public override bool Equals(object obj)
        {
            return obj is IntegerBounds2 && Equals((IntegerBounds2)obj);
        }

        /// <summary>
        /// To compare against other bounds of this same type instance
        /// </summary>
        /// <param name="other">the other one</param>
        /// <returns>true if the two bounds are equal, false otherwise</returns>
        public bool Equals(IntegerBounds2 other)
        {
            // The fields are compared in a different order from Bounds2, but all four must match,
            // so the result is the same.
            return other._top.Equals(_top) &&
                other._bottom.Equals(_bottom) &&
                other._left.Equals(_left) &&
                other._right.Equals(_right);
        }

        /// <summary>
        /// Returns equality test between two structs
        /// </summary>
        /// <param name="lhs">The value to compare to rhs</param>
        /// <param name="rhs">The value to compare to lhs</param>
        /// <returns>Result of comparison</returns>
        public static bool operator ==(IntegerBounds2 lhs, IntegerBounds2 rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Returns non-equality test between two structs
        /// </summary>
        /// <param name="lhs">The value to compare to rhs</param>
        /// <param name="rhs">The value to compare to lhs</param>
        /// <returns>Result of comparison</returns>
        public static bool operator !=(IntegerBounds2 lhs, IntegerBounds2 rhs)
        {
            return !lhs.Equals(rhs);
        }

        /// <summary>
        /// Gets the hash code for this instance
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // Some prime numbers for use in Hash.
            const int SeedOffsetBasis = 13;
            const int Prime1 = 17;
            const int Prime2 = 19;
            const int Prime3 = 23;
            const int Prime4 = 29;

            // Int32.GetHashCode returns the value itself, so this is a weighted sum of the edges.
            // Example: left 0, right 1, top 0, bottom 1 gives 13 + 19 + 23 = 55. Using a different
            // weight per edge keeps simple edge swaps from colliding.
            return SeedOffsetBasis +
                Prime1 * _top.GetHashCode() +
                Prime2 * _right.GetHashCode() +
                Prime3 * _bottom.GetHashCode() +
                Prime4 * _left.GetHashCode();
        }
    }
}
