using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// A hollow ellipse primitive.
    /// </summary>
    public struct HollowEllipse: IDrawingPrimitive, IEquatable<HollowEllipse>
    {
        #region Fields

        private Vector2 _topLeft;

        private Size2 _size;

        /// <summary>
        /// Null only in default(HollowEllipse), because the constructor rejects a null pen.
        /// </summary>
        private Pen _pen;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HollowEllipse"/> struct.
        /// </summary>
        /// <param name="topLeft">The position of the top left corner of the box that bounds the ellipse.</param>
        /// <param name="size">The size of the box that bounds the ellipse.</param>
        /// <param name="pen">The <see cref="Pen"/> object that colors and style the ellipse.</param>
        public HollowEllipse(Vector2 topLeft, Size2 size, Pen pen)
        {
            // Only the pen is checked. The bounding box position and size are stored as given,
            // with no check on sign or zero.
            if (pen == null) { throw new ArgumentNullException("pen"); }

            _topLeft = topLeft;
            _size = size;
            _pen = pen;
        }

        #endregion

        #region Interface Implementations

        #region IDrawingPrimitive

        /// <summary>
        /// Draws the hollow ellipse overt the specified draw context.
        /// </summary>
        /// <param name="drawContext">The context over which the hollow ellipse is drawn.</param>
        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawHollowEllipse(TopLeft, Size, Pen);
        }

        #endregion

        #endregion

        #region Operator Overloads

        #region IEquatable

        /// <summary>
        /// Returns an indicator of whether the hollow ellipse is equal to a specified object.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>true if the hollow ellipse is equal to the specified object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type is never equal. The unboxing cast runs only
            // after the type test succeeds.
            return (obj is HollowEllipse) && Equals((HollowEllipse)obj);
        }

        /// <summary>
        /// Returns the hash code of the hollow ellipse.
        /// </summary>
        /// <returns>The hash code of the hollow ellipse.</returns>
        public override int GetHashCode()
        {
            // Position is weighted 17 and size 19. Overflow wraps around under unchecked
            // arithmetic, so any field values are safe to hash.
            int result = 13 + 17 * _topLeft.GetHashCode() + 19 * _size.GetHashCode();
            // A null pen adds nothing, so a default ellipse hashes the same as any other default
            // ellipse.
            if (_pen != null) { result += 23 * _pen.GetHashCode(); }
            return result;
        }

        /// <summary>
        /// Returns an indicator of whether the hollow ellipse is equal to a specified hollow ellipse.
        /// </summary>
        /// <param name="other">The hollow ellipse to be compared to the said hollow ellipse.</param>
        /// <returns>true if the hollow ellipse is equal to the specified hollow ellipse; false otherwise.</returns>
        public bool Equals(HollowEllipse other)
        {
            // Pen comparison is by reference, because Pen derives from DependencyObject. An
            // identical-looking but separate pen makes the ellipses unequal.
            if (_pen != null)
            {
                return _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && _pen.Equals(other._pen);
            }
            else
            {
                // Without a pen, this ellipse equals only one with the same box and a null pen.
                return _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && other._pen == null;
            }
        }

        #endregion

        #region Operator Overloads

        /// <summary>
        /// Returns an indicator of whether the hollow ellipse is equal to another hollow ellipse.
        /// </summary>
        /// <param name="ellipseA">The first hollow ellipse.</param>
        /// <param name="ellipseB">The second hollow ellipse.</param>
        /// <returns>true if the hollow ellipse is equal to the specified hollow ellipse; false otherwise.</returns>
        public static bool operator==(HollowEllipse ellipseA, HollowEllipse ellipseB)
        {
            return ellipseA.Equals(ellipseB);
        }

        /// <summary>
        /// Returns an indicator of whether the hollow ellipse is not equal to another hollow ellipse.
        /// </summary>
        /// <param name="ellipseA">The first hollow ellipse.</param>
        /// <param name="ellipseB">The second hollow ellipse.</param>
        /// <returns>true if the hollow ellipse is not equal to the specified hollow ellipse; false otherwise.</returns>
        public static bool operator!=(HollowEllipse ellipseA, HollowEllipse ellipseB)
        {
            return !ellipseA.Equals(ellipseB);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets the position of the top left corner of the box that bounds the ellipse.
        /// </summary>
        public Vector2 TopLeft
        {
            get { return _topLeft; }
        }

        /// <summary>
        /// Gets the size of the box that bounds the ellipse.
        /// </summary>
        public Size2 Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Gets the <see cref="Pen"/> object that colors and style the ellipse.
        /// </summary>
        public Pen Pen
        {
            get { return _pen; }
        }

        #endregion
    }
}
