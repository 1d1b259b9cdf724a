using System;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A structure representing an axis aligned rectangle in 2D.
    /// </summary>
    public struct Bounds2 : IEquatable<Bounds2>
    {
        /// <summary>
        /// The left coordinate of the bounds
        /// </summary>
        private double _left;

        /// <summary>
        /// The right coordinate of the bounds
        /// </summary>
        private double _right;

        /// <summary>
        /// The top coordinate of the bounds
        /// </summary>
        private double _top;

        /// <summary>
        /// The bottom coordinate of the bounds
        /// </summary>
        private double _bottom;

        /// <summary>
        /// Initializes a new instance of the <see cref="Bounds2"/> struct.
        /// </summary>
        /// <param name="topLeftPosition">The top left position.</param>
        /// <param name="size">The size.</param>
        public Bounds2(Vector2 topLeftPosition, Size2 size)
        {
            // Bottom is Top plus Height, so Top is the smaller y for a positive size. This
            // constructor does not run the negative-size check; a negative width or height is
            // stored as given.
            _left = topLeftPosition.X;
            _right = topLeftPosition.X + size.Width;
            _top = topLeftPosition.Y;
            _bottom = topLeftPosition.Y + size.Height;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bounds2"/>  struct.
        /// </summary>
        /// <param name="size">an image size. This bounds rectangle by convention will take on the size of
        /// this input and placed in the first octant.</param>
        public Bounds2(Size2 size)
        {
            // Anchored at the origin: a 640 by 480 size gives Left 0, Right 640, Top 0, Bottom
            // 480. No negative-size check is made here either.
            _left = 0;
            _right = size.Width;
            _top = 0;
            _bottom = size.Height;
        }

        /// <summary>
        /// Creates a Bounds2 from an IntegerSize2. This bounds rectangle by convention will take on the size of
        /// this input and placed in the first octant.
        /// </summary>
        /// <param name="size">The size.</param>
        public Bounds2(IntegerSize2 size)
            : this(new Size2(size.Width, size.Height))
        {
        }

        /// <summary>
        /// Initializes a new instance of the Bounds2 class.
        /// </summary>
        /// <param name="left">Left.</param>
        /// <param name="right">Right.</param>
        /// <param name="top">Top.</param>
        /// <param name="bottom">Bottom.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String)")]
        public Bounds2(double left, double right, double top, double bottom)
        {
            // The argument order is left, right, top, bottom, not left, top, right, bottom. A call
            // written in the other order builds a different rectangle and may throw.
            _left = left;
            _right = right;
            _top = top;
            _bottom = bottom;

            // A bounds can never have a negative dimension
            if (Width < 0.0 || Height < 0.0)
            {
                // Zero width or height is allowed; only a negative one is rejected. A NaN edge
                // fails both comparisons, so it does not throw.
                throw new ArgumentException("Bounds2: Negative size: " + Width + " " + Height);
            }
        }

        /// <summary>
        /// Initializes a new instance of the Bounds2 structure that bounds the set of specified points.
        /// </summary>
        /// <param name="points">A number of points.</param>
        public Bounds2(IEnumerable<Vector2> points)
        {
            // Starting from the opposite extremes means the first point replaces all four values.
            _left = double.MaxValue;
            _right = double.MinValue;
            _top = double.MaxValue;
            _bottom = double.MinValue;

            // With an empty sequence the loop never runs and Left stays above Right, so Width is
            // negative; no size check is made. A single point gives a zero-size bounds. A null
            // sequence throws when enumerated.
            foreach (Vector2 position in points)
            {
                _left = Math.Min(_left, position.X);
                _right = Math.Max(_right, position.X);
                _top = Math.Min(_top, position.Y);
                _bottom = Math.Max(_bottom, position.Y);
            }
        }

        /// <summary>
        /// Gets the property Left, The x coordinate of the left edge.
        /// </summary>
        public double Left
        {
            get
            {
                return _left;
            }
        }

        /// <summary>
        /// Gets the property Right, The x coordinate of the right edge.
        /// </summary>
        public double Right
        {
            get
            {
                return _right;
            }
        }

        /// <summary>
        /// Gets the property Top, The y coordinate of the top edge.
        /// </summary>
        public double Top
        {
            get
            {
                return _top;
            }
        }

        /// <summary>
        /// Gets the property Bottom, The y coordinate of the bottom edge.
        /// </summary>
        public double Bottom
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
        public double Width
        {
            get
            {
                return _right - _left;
            }
        }

        /// <summary>
        /// Gets the property Height, the height difference between the bottom coordinate and the top one.
        /// </summary>
        public double Height
        {
            get
            {
                return _bottom - _top;
            }
        }

        /// <summary>
        /// Gets the property Area, the multiplication of its width and height.
        /// </summary>
        public double Area
        {
            get
            {
                return Width * Height;
            }
        }

        /// <summary>
        /// Gets the property Dimensions, the width and the height combined
        /// </summary>
        public Size2 Dimensions
        {
            get
            {
                return new Size2(Width, Height);
            }
        }

        /// <summary>
        /// Gets the property Center, the middle point of the rectangle
        /// </summary>
        public Vector2 Center
        {
            get
            {
                // Example: Left 2 and Width 6 give a center x of 5.
                return new Vector2(Left + (Width * 0.5), Top + (Height * 0.5));
            }
        }

        /// <summary>
        /// Does this contain a given point to a given tolerance
        /// </summary>
        /// <param name="point">point of interest</param>
        /// <param name="tolerance">tolerance in comparison</param>
        /// <returns>true if this contains the point (including the boundary)</returns>
        public bool Contains(Vector2 point, double tolerance)
        {
            // The near edges are tested with IsGreaterThanOrEqual and the far edges with
            // IsLessThan, so the two pairs of edges are not tested the same way. How the tolerance
            // widens each test is defined in Helpers.
            return
                Helpers.IsGreaterThanOrEqual(point.X, _left, tolerance) &&
                Helpers.IsLessThan(point.X, _right, tolerance) &&
                Helpers.IsGreaterThanOrEqual(point.Y, _top, tolerance) &&
                Helpers.IsLessThan(point.Y, _bottom, tolerance);
        }

        /// <summary>
        /// Returns a new Bounds2 which is clamped to the supplied Bounds2
        /// </summary>
        /// <param name="otherBounds2">The Bounds2 to clamp to</param>
        /// <returns>A new Bounds2 which is clamped to the supplied Bounds2</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.InvalidOperationException.#ctor(System.String)")]
        public Bounds2 Intersected(Bounds2 otherBounds2)
        {
            // Touching edges count as overlapping in IsOverlapping, so rectangles that only share
            // an edge get past this check.
            if (!IsOverlapping(otherBounds2))
            {
                throw new InvalidOperationException("Attempt to intersect non-overlapping Bounds.");
            }

            // Each edge of this bounds is clamped into the other's range on its own axis. Example:
            // (0, 10, 0, 10) against (5, 20, -5, 5) gives (5, 10, 0, 5), in left, right, top,
            // bottom order.
            return new Bounds2
            (
                Helpers.Clamp(_left, otherBounds2._left, otherBounds2._right),
                Helpers.Clamp(_right, otherBounds2._left, otherBounds2._right),
                Helpers.Clamp(_top, otherBounds2._top, otherBounds2._bottom),
                Helpers.Clamp(_bottom, otherBounds2._top, otherBounds2._bottom));
        }

        /// <summary>
        /// Union with otherBounds2, may include dead space, but guarantee to cover both as much as possible
        /// </summary>
        /// <param name="otherBounds2">Another Bounds2 to be converged with</param>
        /// <returns>A union version of this Bounds2 with the otherBounds2</returns>
        public Bounds2 Merged(Bounds2 otherBounds2)
        {
            // Taking the outer edge on each side covers both inputs and any gap between them.
            // Example: (0, 2, 0, 2) and (5, 6, 0, 1) merge to (0, 6, 0, 2).
            double l = Math.Min(Left, otherBounds2.Left);
            double r = Math.Max(Right, otherBounds2.Right);
            double t = Math.Min(Top, otherBounds2.Top);
            double b = Math.Max(Bottom, otherBounds2.Bottom);

            return new Bounds2(l, r, t, b);
        }

        /// <summary>
        /// Expand this Bounds2 by expandBy
        /// </summary>
        /// <param name="expandBy">The amount to expand the Bounds2 by (can be negative)</param>
        /// <returns>a new Bounds2 with this Bounds2 expanded</returns>
        public Bounds2 Inflated(double expandBy)
        {
            // Each side moves by the full amount, so width and height change by twice expandBy.
            // Example: a 10 wide bounds inflated by 2 is 14 wide. Deflated by 6 it would be -2
            // wide, and the constructor throws ArgumentException.
            double l = Left - expandBy;
            double r = Right + expandBy;
            double t = Top - expandBy;
            double b = Bottom + expandBy;

            return new Bounds2(l, r, t, b);
        }

        /// <summary>
        /// This is the opposite operation of Inflate
        /// </summary>
        /// <param name="deflateBy">The amount to deflate the Bounds2 by (can be negative)</param>
        /// <returns>a new Bounds2 with this Bounds2 deflated</returns>
        public Bounds2 Deflated(double deflateBy)
        {
            // Shares Inflated's path, so deflating by more than half the width or height throws
            // the same way.
            return Inflated(-deflateBy);
        }

        /// <summary>
        /// Offset the Bounds2 by deltaX, deltaY
        /// </summary>
        /// <param name="deltaX">change in X direction</param>
        /// <param name="deltaY">change in Y direction</param>
        /// <returns>a new Bounds2 with this Bounds2 changed by deltaX and deltaY</returns>
        public Bounds2 Offset(double deltaX, double deltaY)
        {
            // Both edges of an axis move by the same delta, so the size is kept and only the
            // position changes.
            return new Bounds2
            (
                _left + deltaX,
                _right + deltaX,
                _top + deltaY,
                _bottom + deltaY
            );
        }

        /// <summary>
        /// Resize the Bounds2 by moving the right-bottom corner by deltaX and deltaY
        /// </summary>
        /// <param name="deltaX">change in the X-direction</param>
        /// <param name="deltaY">change in the Y-direction</param>
        /// <returns>a new Bounds2 with this Bounds2 resized</returns>
        public Bounds2 Resized(double deltaX, double deltaY)
        {
            // Only Right and Bottom move, so the top-left corner stays fixed. A delta below minus
            // the current width or height makes the constructor throw.
            return new Bounds2
            (
                _left,
                _right + deltaX,
                _top,
                _bottom + deltaY
            );
        }

        /// <summary>
        /// Test if this bounds2 is overlapping with the otherBounds2
        /// </summary>
        /// <param name="otherBounds2">the other Bounds2 of interest</param>
        /// <returns>true if this Bounds2 and otherBounds2 overlap</returns>
        public bool IsOverlapping(Bounds2 otherBounds2)
        {
            // The bounds overlap when both the x ranges and the y ranges meet. All comparisons
            // are inclusive, so bounds that share only an edge or a corner count as overlapping.
            return
                (otherBounds2._left <= _right && otherBounds2._right >= _left) &&
                (otherBounds2._top <= _bottom && otherBounds2._bottom >= _top);
        }

        /// <summary>
        /// Produce a sequence of the Line2's that make up the boundaries of this Rectangle belonging to this Bounds2
        /// </summary>
        /// <returns>the boundaries of this Rectangle belonging to this Bounds2</returns>
        public IEnumerable<Line2> Edges()
        {
            // Each edge starts where the previous one ends, so the four lines form a closed loop
            // starting and ending at LeftTop.
            yield return new Line2(LeftTop, RightTop);
            yield return new Line2(RightTop, RightBottom);
            yield return new Line2(RightBottom, LeftBottom);
            yield return new Line2(LeftBottom, LeftTop);
        }

        /// <summary>
        /// Gets the hash code based on data construct
        /// </summary>
        /// <returns>An index used for matching equivalents</returns>
        public override int GetHashCode()
        {
            // Some prime numbers for use in Hash.
            const int SeedOffsetBasis = 11;
            const int Prime1 = 13;
            const int Prime2 = 17;
            const int Prime3 = 23;
            const int Prime4 = 29;

            // Uses the same four fields as Equals, so equal bounds hash alike. The sum wraps on
            // overflow in the default unchecked context.
            return SeedOffsetBasis +
                Prime1 * _left.GetHashCode() +
                Prime2 * _right.GetHashCode() +
                Prime3 * _top.GetHashCode() +
                Prime4 * _bottom.GetHashCode();
        }

        /// <summary>
        /// Gets whether the specified object is a Bounds2 equivalent to this instance
        /// </summary>
        /// <param name="obj">The object to compare</param>
        /// <returns>true if the two objects are equivalent, false otherwise</returns>
        public override bool Equals(object obj)
        {
            return obj is Bounds2 && this.Equals((Bounds2)obj);
        }

        /// <summary>
        /// Gets whether the specified Bounds2 is value-equivalent to this instance
        /// </summary>
        /// <param name="other">The Bounds2 to compare for content equivalence</param>
        /// <returns>true if the Bounds2 are equivalent, false otherwise</returns>
        public bool Equals(Bounds2 other)
        {
            // Exact comparison through double.Equals, which, unlike ==, treats NaN as equal to
            // NaN. The tolerance overload below is the one for computed values.
            return
                _left.Equals(other._left) &&
                _right.Equals(other._right) &&
                _top.Equals(other._top) &&
                _bottom.Equals(other._bottom);
        }

        /// <summary>
        /// Does this equal other to a given tolerance
        /// </summary>
        /// <param name="other">The other Vector to compare</param>
        /// <param name="tolerance">Two values are identical if there difference is equal to or less than this tolerance</param>
        /// <returns>true if the Bounds2 are equivalent to the given tolerance, false otherwise</returns>
        public bool Equals(Bounds2 other, double tolerance)
        {
            // Each edge is compared on its own. Two bounds whose edges all fall within the
            // tolerance are equal even if their widths differ by up to twice the tolerance.
            return
                Helpers.IsEqual(_left, other._left, tolerance) &&
                Helpers.IsEqual(_right, other._right, tolerance) &&
                Helpers.IsEqual(_top, other._top, tolerance) &&
                Helpers.IsEqual(_bottom, other._bottom, tolerance);
        }

        /// <summary>
        /// Get a string representation of this class
        /// </summary>
        /// <returns>A formatted string representing this instance</returns>
        public override string ToString()
        {
            // The doubles are concatenated using the current culture, so the decimal separator
            // depends on the machine.
            return "Bounds2((" + Left + "," + Top + ")(" + Right + "," + Bottom + ")";
        }

        /// <summary>
        /// Returns equality test between two structs
        /// </summary>
        /// <param name="bounds1">The value to compare to bounds2</param>
        /// <param name="bounds2">The value to compare to bounds1</param>
        /// <returns>Result of comparison</returns>
        public static bool operator ==(Bounds2 bounds1, Bounds2 bounds2)
        {
            return bounds1.Equals(bounds2);
        }

        /// <summary>
        /// Returns non-equality test between two structs
        /// </summary>
        /// <param name="bounds1">The value to compare to bounds2</param>
        /// <param name="bounds2">The value to compare to bounds1</param>
        /// <returns>Result of comparison</returns>
        public static bool operator !=(Bounds2 bounds1, Bounds2 bounds2)
        {
            return !(bounds1.Equals(bounds2));
        }
    }
}
