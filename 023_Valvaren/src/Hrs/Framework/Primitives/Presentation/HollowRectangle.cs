using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// A hollow rectangle primitive.
    /// </summary>
    public struct HollowRectangle: IDrawingPrimitive, IEquatable<HollowRectangle>
    {
        #region Fields

        private Vector2 _topLeft;

        private Size2 _size;

        /// <summary>
        /// Null only in default(HollowRectangle), because the constructor rejects a null pen.
        /// </summary>
        private Pen _pen;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HollowRectangle"/> struct.
        /// </summary>
        /// <param name="topLeft">The position of the top left corner of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="pen">The <see cref="Pen"/> object used to color and style the rectangle.</param>
        public HollowRectangle(Vector2 topLeft, Size2 size, Pen pen)
        {
            // Only the pen is checked. Position and size are value types and are stored unchanged,
            // whatever their sign.
            if (pen == null) { throw new ArgumentNullException("pen"); }

            _topLeft = topLeft;
            _size = size;
            _pen = pen;
        }

        #endregion

        #region Interface Implementations

        #region IDrawingPrimitive

        /// <summary>
        /// Draws the hollow rectangle overt the specified draw context.
        /// </summary>
        /// <param name="drawContext">The context over which the hollow rectangle is drawn.</param>
        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawHollowRectangle(TopLeft, Size, Pen);
        }

        #endregion

        #endregion

        #region Operator Overloads

        #region IEquatable

        /// <summary>
        /// Returns an indicator of whether the hollow rectangle is equal to a specified object.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>true if the hollow rectangle is equal to the specified object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type is never equal. The unboxing cast runs only
            // after the type test succeeds.
            return (obj is HollowRectangle) && Equals((HollowRectangle)obj);
        }

        /// <summary>
        /// Returns the hash code of the hollow rectangle.
        /// </summary>
        /// <returns>The hash code of the hollow rectangle.</returns>
        public override int GetHashCode()
        {
            // Position is weighted 17 and size 19. Overflow wraps around under unchecked
            // arithmetic rather than throwing.
            int result = 13 + 17 * _topLeft.GetHashCode() + 19 * _size.GetHashCode();
            // A null pen adds nothing, which matches the null branch of Equals, so a default
            // rectangle hashes consistently.
            if (_pen != null) { result += 23 * _pen.GetHashCode(); }
            return result;
        }

        /// <summary>
        /// Returns an indicator of whether the hollow rectangle is equal to a specified hollow rectangle.
        /// </summary>
        /// <param name="other">The hollow rectangle to be compared to the said hollow rectangle.</param>
        /// <returns>true if the hollow rectangle is equal to the specified hollow rectangle; false otherwise.</returns>
        public bool Equals(HollowRectangle other)
        {
            // Pen comparison is by reference through DependencyObject's sealed Equals. Two
            // separately created pens with the same brush and thickness compare unequal.
            if (_pen != null)
            {
                return _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && _pen.Equals(other._pen);
            }
            else
            {
                // Without a pen, this rectangle equals only one with the same geometry and a null
                // pen.
                return _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && other._pen == null;
            }
        }

        #endregion

        #region Operator Overloads

        /// <summary>
        /// Returns an indicator of whether the hollow rectangle is equal to another hollow rectangle.
        /// </summary>
        /// <param name="rectangleA">The first hollow rectangle.</param>
        /// <param name="rectangleB">The second hollow rectangle.</param>
        /// <returns>true if the hollow rectangle is equal to the specified hollow rectangle; false otherwise.</returns>
        public static bool operator==(HollowRectangle rectangleA, HollowRectangle rectangleB)
        {
            return rectangleA.Equals(rectangleB);
        }

        /// <summary>
        /// Returns an indicator of whether the hollow rectangle is not equal to another hollow rectangle.
        /// </summary>
        /// <param name="rectangleA">The first hollow rectangle.</param>
        /// <param name="rectangleB">The second hollow rectangle.</param>
        /// <returns>true if the hollow rectangle is not equal to the specified hollow rectangle; false otherwise.</returns>
        public static bool operator!=(HollowRectangle rectangleA, HollowRectangle rectangleB)
        {
            return !rectangleA.Equals(rectangleB);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets the position of the top left corner of the hollow rectangle.
        /// </summary>
        public Vector2 TopLeft
        {
            get { return _topLeft; }
        }

        /// <summary>
        /// Gets the size of the hollow rectangle.
        /// </summary>
        public Size2 Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Gets the <see cref="Pen"/> object used to color and style the hollow rectangle.
        /// </summary>
        public Pen Pen
        {
            get { return _pen; }
        }

        #endregion
    }
}
