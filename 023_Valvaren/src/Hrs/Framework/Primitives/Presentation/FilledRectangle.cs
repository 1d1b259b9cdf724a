using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// A filled rectangle primitive.
    /// </summary>
    public struct FilledRectangle : IDrawingPrimitive, IEquatable<FilledRectangle>
    {
        #region Fields

        private Vector2 _topLeft;

        private Size2 _size;

        /// <summary>
        /// Null only in default(FilledRectangle), because the constructor rejects a null brush.
        /// </summary>
        private Brush _brush;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FilledRectangle"/> struct.
        /// </summary>
        /// <param name="topLeft">The position of the top left corner of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="brush">The <see cref="Brush"/> object used to paint the rectangle.</param>
        public FilledRectangle(Vector2 topLeft, Size2 size, Brush brush)
        {
            // Only the brush is checked. Position and size are value types and are stored as
            // given, including zero or negative sizes.
            if (brush == null) { throw new ArgumentNullException("brush"); }

            _topLeft = topLeft;
            _size = size;
            _brush = brush;
        }

        #endregion

        #region Interface Implementations

        #region IDrawingPrimitive

        /// <summary>
        /// Draws the filled rectangle overt the specified draw context.
        /// </summary>
        /// <param name="drawContext">The context over which the filled rectangle is drawn.</param>
        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawFilledRectangle(TopLeft, Size, Brush);
        }

        #endregion

        #endregion

        #region Operator Overloads

        #region IEquatable

        /// <summary>
        /// Returns an indicator of whether the filled rectangle is equal to a specified object.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>true if the filled rectangle is equal to the specified object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type is never equal. The unboxing cast runs only
            // after the type test succeeds.
            return (obj is FilledRectangle) && Equals((FilledRectangle)obj);
        }

        /// <summary>
        /// Returns the hash code of the filled rectangle.
        /// </summary>
        /// <returns>The hash code of the filled rectangle.</returns>
        public override int GetHashCode()
        {
            // Size is weighted 17 and position 19, the reverse of field order. The weights may
            // change freely, provided Equals keeps comparing the same fields. Overflow wraps
            // around under unchecked arithmetic.
            int result = 13 + 17 * _size.GetHashCode() + 19 * _topLeft.GetHashCode();
            // A null brush adds nothing, which keeps a default instance hashable and consistent
            // with the null branch in Equals.
            if (_brush != null) { result += 23 * _brush.GetHashCode();}
            return result;
        }

        /// <summary>
        /// Returns an indicator of whether the filled rectangle is equal to a specified filled rectangle.
        /// </summary>
        /// <param name="other">The filled rectangle to be compared to the said filled rectangle.</param>
        /// <returns>true if the filled rectangle is equal to the specified filled rectangle; false otherwise.</returns>
        public bool Equals(FilledRectangle other)
        {
            // Brush derives from DependencyObject, whose sealed Equals compares references. Two
            // separate brushes of the same colour therefore make rectangles unequal.
            if (_brush != null)
            {
                return _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && _brush.Equals(other._brush);
            }
            else
            {
                // Without a brush, this rectangle equals only one with the same geometry and a
                // null brush.
                return _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && other._brush == null;
            }
        }

        #endregion

        #region Operator Overloads

        /// <summary>
        /// Returns an indicator of whether the filled rectangle is equal to another filled rectangle.
        /// </summary>
        /// <param name="rectangleA">The first filled rectangle.</param>
        /// <param name="rectangleB">The second filled rectangle.</param>
        /// <returns>true if the filled rectangle is equal to the specified filled rectangle; false otherwise.</returns>
        public static bool operator==(FilledRectangle rectangleA, FilledRectangle rectangleB)
        {
            return rectangleA.Equals(rectangleB);
        }

        /// <summary>
        /// Returns an indicator of whether the filled rectangle is not equal to another filled rectangle.
        /// </summary>
        /// <param name="rectangleA">The first filled rectangle.</param>
        /// <param name="rectangleB">The second filled rectangle.</param>
        /// <returns>true if the filled rectangle is not equal to the specified filled rectangle; false otherwise.</returns>
        public static bool operator!=(FilledRectangle rectangleA, FilledRectangle rectangleB)
        {
            return !rectangleA.Equals(rectangleB);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets the position of the top left corner of the filled rectangle.
        /// </summary>
        public Vector2 TopLeft
        {
            get { return _topLeft; }
        }

        /// <summary>
        /// Gets the size of the filled rectangle.
        /// </summary>
        public Size2 Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Gets the <see cref="Brush"/> object used to paint the filled rectangle.
        /// </summary>
        public Brush Brush
        {
            get { return _brush; }
        }

        #endregion
    }
}
