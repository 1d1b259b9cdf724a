using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Presentation;
using Ok.Analysis;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// Describes a filled ellipse.
    /// </summary>
    public struct FilledEllipse : IDrawingPrimitive, IEquatable<FilledEllipse>
    {
        #region Fields

        /// <summary>
        /// Top left corner of the ellipse.
        /// </summary>
        private Vector2 _topLeft;

        /// <summary>
        /// Size of the ellipse.
        /// </summary>
        private Size2 _size;

        /// <summary>
        /// Brush used to describe how the fill of the ellipse is drawn.
        /// </summary>
        private Brush _brush;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="topLeft">Top left corner of the ellipse.</param>
        /// <param name="size">Size of the ellipse.</param>
        /// <param name="brush">Brush instance used to draw the fill of the ellipse.</param>
        public FilledEllipse(Vector2 topLeft, Size2 size, Brush brush)
        {
            // A struct can still be made without this constructor, so default(FilledEllipse) holds
            // a null brush; Equals and GetHashCode allow for that case.
            if (brush == null)
                throw new ArgumentNullException("brush");

            _topLeft = topLeft;
            _size = size;
            _brush = brush;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the top left corner of the ellipse.
        /// </summary>
        public Vector2 TopLeft
        {
            get { return _topLeft; }
        }

        /// <summary>
        /// Gets the size of the ellipse.
        /// </summary>
        public Size2 Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Gets the brush used to describe how to fill the ellipse.
        /// </summary>
        public Brush Brush
        {
            get { return _brush; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Draws the primitive using the specified drawing context.
        /// </summary>
        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawFilledEllipse(TopLeft, Size, Brush);
        }

        public override bool Equals(object obj)
        {
            return obj is FilledEllipse && Equals((FilledEllipse)obj);
        }

        public override int GetHashCode()
        {
            // The weighted sums may overflow; unchecked makes them wrap instead of throwing when
            // the build enables overflow checking.
            unchecked
            {
                var hash = 13;
                hash += 17 * _size.GetHashCode();
                hash += 19 * _topLeft.GetHashCode();
                // A null brush adds nothing, so ellipses with equal position and size and no brush
                // hash alike, matching Equals.
                if (_brush != null)
                    hash += 23 * _brush.GetHashCode();
                return hash;
            }
        }

        public bool Equals(FilledEllipse other)
        {
            // Two ellipses with null brushes are equal when position and size match; a null brush
            // never equals a non-null one.
            if (_brush != null)
                return _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && _brush.Equals(other._brush);
            return _topLeft.Equals(other._topLeft) && _size.Equals(other._size) && other._brush == null;
        }

        public static bool operator ==(FilledEllipse ellipseA, FilledEllipse ellipseB)
        {
            return ellipseA.Equals(ellipseB);
        }

        public static bool operator !=(FilledEllipse ellipseA, FilledEllipse ellipseB)
        {
            // Defined through Equals so == and != can never disagree.
            return ellipseA.Equals(ellipseB) == false;
        }

        #endregion
    }
}
