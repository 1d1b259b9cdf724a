using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// An arc primitive.
    /// </summary>
    public struct Arc : IDrawingPrimitive, IEquatable<Arc>
    {
        #region Fields

        private double _startRadians;

        private double _endRadians;

        private Vector2 _topLeft;

        private Size2 _size;

        /// <summary>
        /// Null only in default(Arc), because the constructor rejects a null pen.
        /// </summary>
        private Pen _pen;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Arc"/> struct.
        /// </summary>
        /// <param name="startRadians">The starting point of the arc in radians.</param>
        /// <param name="endRadians">The ending point of the arc in radians.</param>
        /// <param name="topLeft">The position of the top left corner of the outer box.</param>
        /// <param name="size">The size of the outer box.</param>
        /// <param name="pen">The <see cref="Pen"/> object used to color and style the arc.</param>
        public Arc(double startRadians, double endRadians, Vector2 topLeft, Size2 size, Pen pen)
        {
            // Rejecting null here means only a default instance can carry a null pen, and Equals
            // and GetHashCode handle that case.
            if (pen == null) { throw new ArgumentNullException("pen"); }

            _startRadians = startRadians;
            _endRadians = endRadians;
            _topLeft = topLeft;
            _size = size;
            _pen = pen;
        }

        #endregion

        #region Interface Implementations

        #region IDrawingPrimitive

        /// <summary>
        /// Draws the arc overt the specified draw context.
        /// </summary>
        /// <param name="drawContext">The context over which the arc is drawn.</param>
        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawArc(StartRadians, EndRadians, TopLeft, Size, Pen);
        }

        #endregion

        #endregion

        #region Operator Overloads

        #region IEquatable

        /// <summary>
        /// Returns an indicator of whether the arc is equal to a specified object.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>true if the arc is equal to the specified object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type is never equal. The unboxing cast runs only
            // after the type test succeeds.
            return (obj is Arc) && Equals((Arc)obj);
        }

        /// <summary>
        /// Returns the hash code of the arc.
        /// </summary>
        /// <returns>The hash code of the arc.</returns>
        public override int GetHashCode()
        {
            // Each field is weighted by a different prime, so moving a value from one field to
            // another usually changes the hash. Overflow wraps around under the default unchecked
            // arithmetic instead of throwing.
            int result = 13 + 17 * _startRadians.GetHashCode() + 19 * _endRadians.GetHashCode()
                + 23 * _topLeft.GetHashCode() + 29 * _size.GetHashCode();

            // A null pen adds nothing, so a default arc hashes on its geometry alone. Equals then
            // asks only that the other pen be null as well.
            if (_pen != null) { result += 31 * _pen.GetHashCode(); }

            return result;
        }

        /// <summary>
        /// Returns an indicator of whether the arc is equal to a specified arc.
        /// </summary>
        /// <param name="other">The arc to be compared to the said arc.</param>
        /// <returns>true if the arc is equal to the specified arc; false otherwise.</returns>
        public bool Equals(Arc other)
        {
            // Double.Equals treats NaN as equal to NaN, unlike ==, so an arc with NaN angles still
            // equals itself. Pen derives from DependencyObject, whose sealed Equals compares
            // references, so two distinct pens with the same look make arcs unequal.
            if (_pen != null)
            {
                return _startRadians.Equals(other._startRadians) && _endRadians.Equals(other._endRadians)
                    && _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && _pen.Equals(other._pen);
            }
            else
            {
                // Without a pen, this arc equals only an arc with the same geometry and a null
                // pen.
                return _startRadians.Equals(other._startRadians) && _endRadians.Equals(other._endRadians)
                    && _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && other._pen == null;
            }
        }

        #endregion

        #region Operator Overloads

        /// <summary>
        /// Returns an indicator of whether the arc is equal to another arc.
        /// </summary>
        /// <param name="arcA">The first arc.</param>
        /// <param name="arcB">The second arc.</param>
        /// <returns>true if the arc is equal to the specified arc; false otherwise.</returns>
        public static bool operator==(Arc arcA, Arc arcB)
        {
            return arcA.Equals(arcB);
        }

        /// <summary>
        /// Returns an indicator of whether the arc is not equal to another arc.
        /// </summary>
        /// <param name="arcA">The first arc.</param>
        /// <param name="arcB">The second arc.</param>
        /// <returns>true if the arc is not equal to the specified arc; false otherwise.</returns>
        public static bool operator!=(Arc arcA, Arc arcB)
        {
            return !arcA.Equals(arcB);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets the starting point of the arc in radians.
        /// </summary>
        public double StartRadians
        {
            get { return _startRadians; }
        }

        /// <summary>
        /// Gets the ending point of the arc in radians.
        /// </summary>
        public double EndRadians
        {
            get { return _endRadians; }
        }

        /// <summary>
        /// Gets the position of the top left corner of the outer box.
        /// </summary>
        public Vector2 TopLeft
        {
            get { return _topLeft; }
        }

        /// <summary>
        /// Gets the size of the outer box.
        /// </summary>
        public Size2 Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Gets the <see cref="Pen"/> object used to color and style the arc.
        /// </summary>
        public Pen Pen
        {
            get { return _pen; }
        }

        #endregion
    }
}
