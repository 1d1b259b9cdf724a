using System;
using System.Collections.Generic;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// A polyline primitive.
    /// </summary>
    public struct Polyline : IDrawingPrimitive, IEquatable<Polyline>
    {
        #region Fields

        private readonly ImmutableCollection<Vector2> _points;

        /// <summary>
        /// Both fields are null only in default(Polyline), because the constructor requires both
        /// arguments.
        /// </summary>
        private readonly Pen _pen;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Polyline"/> struct.
        /// </summary>
        /// <param name="points">The set of <see cref="System.Windows.Point"/> objects that represent the vertexes of the polyline.</param>
        /// <param name="pen">The <see cref="System.Windows.Media.Pen"/> object used to color and style the polyline.</param>
        public Polyline(IEnumerable<Vector2> points, Pen pen)
        {
            // Both arguments are required, so every constructed polyline has points and a pen.
            PreconditionHelper.CheckNotNull(points, "points");
            PreconditionHelper.CheckNotNull(pen, "pen");

            _points = new ImmutableCollection<Vector2>(points);
            _pen = pen;
        }

        #endregion

        #region Interface Implementations

        #region IDrawingPrimitive

        /// <summary>
        /// Draws te polyline over a specified draw context.
        /// </summary>
        /// <param name="drawContext">The specified draw context.</param>
        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawPolyline(Points, Pen);
        }

        #endregion

        #endregion

        #region Operator Overloads

        #region IEquatable

        /// <summary>
        /// Returns an indicator of whether the polyline is equal to a specified object.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>true if the polyline is equal to the specified object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            return (obj is Polyline) && Equals((Polyline)obj);
        }

        /// <summary>
        /// Returns the hash code of the polyline.
        /// </summary>
        /// <returns>The hash code of the polyline.</returns>
        public override int GetHashCode()
        {
            // 13 is the whole hash of a default polyline, because both of its fields are null.
            int result = 13;
            // Points and pen are added together or not at all. The points term is whatever
            // ImmutableCollection.GetHashCode returns.
            if (_points != null && _pen != null) { result += 17 * _points.GetHashCode() + 19 * _pen.GetHashCode();}
            return result;
        }

        /// <summary>
        /// Returns an indicator of whether the polyline is equal to another polyline.
        /// </summary>
        /// <param name="other">The polyline to be compared to the said polyline.</param>
        /// <returns>true if the polyline is equal to the specified polyline; false otherwise.</returns>
        public bool Equals(Polyline other)
        {
            // If either field is null this is a default instance. It equals only another polyline
            // whose fields are both null.
            if (_points != null && _pen != null)
            {
                // Point comparison is defined by ImmutableCollection.Equals. Pen comparison is by
                // reference, because Pen derives from DependencyObject.
                return _points.Equals(other._points) && _pen.Equals(other._pen);
            }
            else
            {
                return other._points == null && other._pen == null;
            }
        }

        #endregion

        #region Operator Overloads

        /// <summary>
        /// Returns an indicator of whether the polyline is equal to another polyline.
        /// </summary>
        /// <param name="polylineA">The first polyline.</param>
        /// <param name="polylineB">The second polyline.</param>
        /// <returns>true if the polyline is equal to the specified polyline; false otherwise.</returns>
        public static bool operator==(Polyline polylineA, Polyline polylineB)
        {
            return polylineA.Equals(polylineB);
        }

        /// <summary>
        /// Returns an indicator of whether the polyline is not equal to another polyline.
        /// </summary>
        /// <param name="polylineA">The first polyline.</param>
        /// <param name="polylineB">The second polyline.</param>
        /// <returns>true if the polyline is not equal to the specified polyline; false otherwise.</returns>
        public static bool operator!=(Polyline polylineA, Polyline polylineB)
        {
            return !polylineA.Equals(polylineB);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets the set of <see cref="System.Windows.Point"/> objects that represent the vertexes of the polyline.
        /// </summary>
        public ICollection<Vector2> Points
        {
            // Returns the stored collection itself, typed as ICollection<Vector2>, so each call
            // returns the same instance.
            get { return _points; }
        }

        /// <summary>
        /// Gets the <see cref="Pen"/> object used to color and style the polyline.
        /// </summary>
        public Pen Pen
        {
            get { return _pen; }
        }

        #endregion
    }
}
