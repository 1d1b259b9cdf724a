/*
 * Immutable value describing text drawn from a top-left point with a font and foreground brush and
 * no bounding region. Draw uses the DrawArbitraryText overload that takes no bounds. Equality and
 * hashing compare all four fields, so identical primitives are recognised as equal.
 */
using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    public struct UnjustifiedText : IDrawingPrimitive, IEquatable<UnjustifiedText>
    {
        private Vector2 _topLeft;
        private FontInfo _fontInfo;
        private Brush _foreground;
        private String _text;

        /// <summary>
        /// Brush and text are required. A default(UnjustifiedText) bypasses these checks and holds
        /// null for both.
        /// </summary>
        public UnjustifiedText(Vector2 topLeft, FontInfo fontInfo, Brush brush, String text)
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
            _fontInfo = fontInfo;
            _foreground = brush;
            _text = text;
        }

        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawArbitraryText(TopLeft, this.FontInfo, Foreground, Text);
        }

        public override bool Equals(object obj)
        {
            return ((obj is UnjustifiedText) && Equals((UnjustifiedText) obj));
        }

        public override int GetHashCode()
        {
            // The hash starts from position and font. Brush and text are folded in with primes 23
            // and 29 only when both are set, so a default value hashes on position and font alone.
            Int32 hash = 13 + 17 * _topLeft.GetHashCode() + 19 * _fontInfo.GetHashCode();

            if (_foreground != null && _text != null)
            {
                hash += 23 * _foreground.GetHashCode() + 29 * _text.GetHashCode();
            }

            return hash;
        }

        public Boolean Equals(UnjustifiedText other)
        {
            // Constructed instances take this branch. The fallback lets a default value equal only
            // another value whose brush and text are also null.
            if (_foreground != null && _text != null)
            {
                return (_topLeft.Equals(other._topLeft) && _fontInfo.Equals(other._fontInfo) && _foreground.Equals(other._foreground) && _text.Equals(other._text));
            }

            return (_topLeft.Equals(other._topLeft) && _fontInfo.Equals(other._fontInfo) && other._foreground == null && other._text == null);
        }

        public static bool operator ==(UnjustifiedText textA, UnjustifiedText textB)
        {
            return textA.Equals(textB);
        }

        public static bool operator !=(UnjustifiedText textA, UnjustifiedText textB)
        {
            return (!textA.Equals(textB));
        }

        public Vector2 TopLeft
        {
            get
            {
                return _topLeft;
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
