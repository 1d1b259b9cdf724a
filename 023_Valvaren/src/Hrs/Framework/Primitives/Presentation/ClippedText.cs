/*
 * Immutable value describing a run of text to draw: its top-left position, a bounding region,
 * font, foreground brush and string. Draw forwards all five unchanged to
 * IDrawContext.DrawArbitraryText, so the draw context decides how the bounds limit the text.
 * Equality and hashing cover every field, so two primitives that would draw the same thing compare
 * equal.
 */
using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    public struct ClippedText : IDrawingPrimitive, IEquatable<ClippedText>
    {
        private Vector2 _topLeft;
        private Bounds2 _bounds;
        private FontInfo _fontInfo;
        private Brush _foreground;
        private String _text;

        /// <summary>
        /// Brush and text must be non-null. A default(ClippedText) skips this constructor and
        /// leaves both null, and Equals and GetHashCode handle that case separately.
        /// </summary>
        public ClippedText(Vector2 topLeft, Bounds2 bounds, FontInfo fontInfo, Brush brush, String text)
        {
            if (brush == null)
            {
                throw new ArgumentNullException("brush");
            }

            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            _topLeft = topLeft;
            _bounds = bounds;
            _fontInfo = fontInfo;
            _foreground = brush;
            _text = text;
        }

        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawArbitraryText(TopLeft, Bounds, this.FontInfo, Foreground, Text);
        }

        public override bool Equals(object obj)
        {
            return ((obj is ClippedText) && Equals((ClippedText) obj));
        }

        public override int GetHashCode()
        {
            // Each field is weighted by a different prime, so equal values in different fields
            // still tend to give different hashes. The brush and text are added only when both are
            // set.
            Int32 hash = 13 + 17 * _topLeft.GetHashCode() + 19 * _bounds.GetHashCode() + 23 * _fontInfo.GetHashCode();

            if (_foreground != null && _text != null)
            {
                hash += 29 * _foreground.GetHashCode() + 31 * _text.GetHashCode();
            }

            return hash;
        }

        public Boolean Equals(ClippedText other)
        {
            // Any constructed instance has both references set and takes this field-by-field
            // branch. The other branch covers default(ClippedText), which equals another value
            // only if that value's brush and text are also null.
            if (_foreground != null && _text != null)
            {
                return (_topLeft.Equals(other._topLeft) && _bounds.Equals(other._bounds) && _fontInfo.Equals(other._fontInfo) && _foreground.Equals(other._foreground) && _text.Equals(other._text));
            }

            return (_topLeft.Equals(other._topLeft) && _bounds.Equals(other._bounds) && _fontInfo.Equals(other._fontInfo) && other._foreground == null && other._text == null);
        }

        public static bool operator ==(ClippedText clippedTextA, ClippedText clippedTextB)
        {
            return clippedTextA.Equals(clippedTextB);
        }

        public static bool operator !=(ClippedText clippedTextA, ClippedText clippedTextB)
        {
            return (!clippedTextA.Equals(clippedTextB));
        }

        public Vector2 TopLeft
        {
            get
            {
                return _topLeft;
            }
        }

        public Bounds2 Bounds
        {
            get
            {
                return _bounds;
            }
        }

        public FontInfo FontInfo
        {
            get
            {
                return _fontInfo;
            }
        }

        public Brush Foreground
        {
            get
            {
                return _foreground;
            }
        }

        public String Text
        {
            get
            {
                return _text;
            }
        }
    }
}
