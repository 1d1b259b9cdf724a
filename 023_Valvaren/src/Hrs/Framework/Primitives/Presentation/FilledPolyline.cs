using System;
using System.Collections.Generic;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// An immutable struct describing a filled polyline.
    /// It has a collection of Vector2 points that define
    /// its outline. The Brush is used to fill it.
    /// </summary>
    public struct FilledPolyline : IDrawingPrimitive,IEquatable<FilledPolyline>
    {
        /// <summary>
        /// Both fields are null only in default(FilledPolyline); equality and hashing below treat
        /// that case separately.
        /// </summary>
        private readonly ImmutableCollection<Vector2> _points;
        private readonly Brush _brush;

        /// <summary>
        /// Creates the polyline from a set of points, which are Vector2 values that tell where the outline goes, and the Brush
        /// used to fill it.
        /// </summary>
        public FilledPolyline(IEnumerable<Vector2> points, Brush brush)
        {            
            points.CheckNotNull("points");
            brush.CheckNotNull("brush");
            _points = new ImmutableCollection<Vector2>(points);
            _brush = brush;
        }
       
        /// <summary>
        /// Passes the Points and the Brush to the IDrawContext, which draws the filled polyline.
        /// </summary>
        public void Draw(IDrawContext drawContext)
        {
            // For a default instance Points is null and is passed to the draw context as such.
            drawContext.DrawFilledPolyline(Points,Brush);
        }

        /// <summary>
        /// Override will check if the other object is a FilledPolyline, and passes it to be compared.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return obj is FilledPolyline && Equals((FilledPolyline) obj);
        }

        /// <summary>
        /// Returns a hash code combined from the Points and the Brush.
        /// </summary>
        public override int GetHashCode()
        {
            // Any instance with a null field hashes to 13, so all default instances share one
            // hash. Otherwise, a points hash of 2 and a brush hash of 3 give 13 + 34 + 57 = 104;
            // the sum wraps on overflow unless checked arithmetic is enabled.
            int hash = 13;
            if (_points != null && _brush != null)
            {
                hash += 17* _points.GetHashCode() + 19 * _brush.GetHashCode();
            }
            return hash;
        }
        
        /// <summary> 
        /// Compares the Points and the Brush with those of the other FilledPolyline.
        /// </summary>
        /// <param name="other">FilledPolyline</param>
        public bool Equals(FilledPolyline other)
        {
            // An instance with both fields set compares each field by that field's own Equals. An
            // instance with a null field equals only one whose fields are both null, so two
            // default instances are equal.
            return _points != null && _brush != null
                ? _points.Equals(other._points) && _brush.Equals(other._brush)
                : other._points == null && other._brush == null;
        }
        /// <summary>
        /// == between left and right uses Equals. 
        /// </summary>
        /// <returns>Bool</returns>
        public static bool operator ==(FilledPolyline first, FilledPolyline second)
        {
            return first.Equals(second);
        }
        /// <summary>
        /// != between left and right uses Equals, and gives us the reverse of what equals would give.
        /// </summary> 
        /// <returns>Bool</returns>
        public static bool operator !=(FilledPolyline first, FilledPolyline second)
        {
            return !first.Equals(second);
        }

        /// <summary>
        /// The set of Points this struct has.
        /// </summary>
        public ICollection<Vector2> Points
        {
            // Returns null for a default instance.
            get { return _points; }
        }

        /// <summary>
        /// The Brush used to fill the polyline.
        /// </summary>
        public Brush Brush
        {
            get { return _brush; }
        }
    }
}
