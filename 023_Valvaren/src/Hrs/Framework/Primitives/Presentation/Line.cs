using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// A line primitive.
    /// </summary>
    public struct Line : IDrawingPrimitive, IEquatable<Line>
    {
        #region Fields

        private Vector2 _start;

        private Vector2 _end;

        private Pen _pen;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> struct with <see cref="HasEmphasis"/> is set to true.
        /// </summary>
        /// <param name="start">The beginning point of the line.</param>
        /// <param name="end">The end point of the line.</param>
        /// <param name="pen">The <see cref="Pen"/> object used to color and style the line.</param>
        public Line(Vector2 start, Vector2 end, Pen pen) : this(start, end, pen, true) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        /// <param name="start">The beginning point of the line.</param>
        /// <param name="end">The end point of the line.</param>
        /// <param name="pen">The <see cref="Pen"/> object used to color and style the line.</param>
        /// <param name="hasEmphasis">Indicates whether the line is emphasized.</param>
        public Line(Vector2 start, Vector2 end, Pen pen, bool hasEmphasis) : this()
        {
            // The this() call on the constructor zeroes every field first. That lets the
            // HasEmphasis auto-property be assigned below, which a struct constructor could not
            // otherwise do.
            if (pen == null) { throw new ArgumentNullException("pen"); }

            _start = start;
            _end = end;
            _pen = pen;

            // The three-argument constructor always passes true here.
            HasEmphasis = hasEmphasis;
        }

        #endregion

        #region Interface Implementations

        #region IDrawingPrimitive

        /// <summary>
        /// Draws the line over the specified draw context.
        /// </summary>
        /// <param name="drawContext">The draw context over which the line is to be drawn.</param>
        public void Draw(IDrawContext drawContext)
        {
            // HasEmphasis is passed to the draw context, even though it has no part in equality or
            // hashing.
            drawContext.DrawLine(Start, End, Pen, HasEmphasis);
        }

        #endregion

        #endregion

        #region Operator Overloads

        #region IEquatable

        /// <summary>
        /// Returns an indicator of whether the line is equal to a specified object.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>true if the line is equal to the specified object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type is never equal. The unboxing cast runs only
            // after the type test succeeds.
            return (obj is Line) && Equals((Line)obj);
        }

        /// <summary>
        /// Returns the hash code of the line.
        /// </summary>
        /// <returns>The hash code of the line.</returns>
        public override int GetHashCode()
        {
            // Start and end share the multiplier 17, so reversing a line leaves its hash
            // unchanged, as Equals requires. Example: (A, B) and (B, A) both give 13 + 17·hash(A)
            // + 17·hash(B).
            int result = 13 + 17 * _start.GetHashCode() + 17 * _end.GetHashCode();
            // A null pen adds nothing, so a default line hashes on its endpoints alone.
            if (_pen != null) { result += 19 * _pen.GetHashCode(); }
            return result;
        }

        /// <summary>
        /// Returns an indicator of whether the line is equal to a specified line.
        /// </summary>
        /// <param name="other">The line to be compared to the said line.</param>
        /// <returns>true if the line is equal to the specified line; false otherwise.</returns>
        public bool Equals(Line other)
        {
            // Direction is ignored, so a line equals its reverse. HasEmphasis is not compared, so
            // lines that differ only in emphasis are equal and hash alike. Pen comparison is by
            // reference.
            if (_pen != null)
            {
                return ((_start.Equals(other._start) && _end.Equals(other._end))
                    || (_start.Equals(other._end) && _end.Equals(other._start))) && _pen.Equals(other._pen);
            }
            else
            {
                // Without a pen, this line equals only a line with the same endpoints, in either
                // order, and a null pen.
                return ((_start.Equals(other._start) && _end.Equals(other._end))
                    || (_start.Equals(other._end) && _end.Equals(other._start))) && other._pen == null;
            }
        }

        #endregion

        #region Operator Overloads

        /// <summary>
        /// Returns an indicator of whether the line is equal to another line.
        /// </summary>
        /// <param name="lineA">The first line.</param>
        /// <param name="lineB">The second line.</param>
        /// <returns>true if the line is equal to the specified line; false otherwise.</returns>
        public static bool operator==(Line lineA, Line lineB)
        {
            return lineA.Equals(lineB);
        }

        /// <summary>
        /// Returns an indicator of whether the line is not equal to another line.
        /// </summary>
        /// <param name="lineA">The first line.</param>
        /// <param name="lineB">The second line.</param>
        /// <returns>true if the line is not equal to the specified line; false otherwise.</returns>
        public static bool operator!=(Line lineA, Line lineB)
        {
            return !lineA.Equals(lineB);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets whethe the line is emphasized.
        /// </summary>
        public bool HasEmphasis {get; set;}

        /// <summary>
        /// Gets the beginning point of the line.
        /// </summary>
        public Vector2 Start
        {
            get { return _start; }
        }

        /// <summary>
        /// Gets the end point of the line.
        /// </summary>
        public Vector2 End
        {
            get { return _end; }
        }

        /// <summary>
        /// Gets the <see cref="Pen"/> object used to color and style the line.
        /// </summary>
        public Pen Pen
        {
            get { return _pen; }
        }

        #endregion
    }
}
