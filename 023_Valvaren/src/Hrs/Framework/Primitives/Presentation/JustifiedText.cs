using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    /// <summary>
    /// A justified text primitive.
    /// </summary>
    public struct JustifiedText : IDrawingPrimitive, IEquatable<JustifiedText>
    {
        #region Contructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JustifiedText"/> struct.
        /// </summary>
        /// <param name="bounds">The <see cref="Bounds2"/> structure that provides the bounds within which to justify the text.</param>
        /// <param name="justifyId">The <see cref="JustifyId"/> value that determines justification.</param>
        /// <param name="fontInfo">The <see cref="FontInfo"/> structure that provides fonr metrics for the text to be drawn.</param>
        /// <param name="brush">The <see cref="Brush"/> object used to paint the text.</param>
        /// <param name="text">The text to be drawn.</param>
        public JustifiedText(Bounds2 bounds, JustifyId justifyId, FontInfo fontInfo, Brush brush, string text) : this()
        {
            // The this() call on the constructor zeroes every backing field first. That is
            // required because a struct constructor cannot call the auto-property setters below
            // until the instance is fully assigned.
            if (brush == null) { throw new ArgumentNullException("brush"); }
            // Brush and text are required. An empty string passes this check; only null is
            // rejected.
            if (text == null) { throw new ArgumentNullException("text"); }

            Bounds = bounds;
            JustifyId = justifyId;
            FontInfo = fontInfo;
            Foreground = brush;
            Text = text;
        }

        #endregion

        #region Interface Implementations

        #region IDrawingPrimitive
        
        /// <summary>
        /// Draws the justified text over the specified draw context.
        /// </summary>
        /// <param name="drawContext">The draw context over which the text is to be drawn.</param>
        public void Draw(IDrawContext drawContext)
        {
            drawContext.DrawArbitraryText(Bounds, false, JustifyId, FontInfo, Foreground, Text);
        }

        #endregion

        #endregion

        #region Operator Overloads

        #region IEquatable

        /// <summary>
        /// Returns an indicator of whether the justified text is equal to a specified object.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>true if the justified text is equal to the specified object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type is never equal. The unboxing cast runs only
            // after the type test succeeds.
            return (obj is JustifiedText) && Equals((JustifiedText)obj);
        }

        /// <summary>
        /// Returns the hash code of the justified text.
        /// </summary>
        /// <returns>The hash code of the justified text.</returns>
        public override int GetHashCode()
        {
            // Bounds, justification and font info always contribute to the hash. Overflow wraps
            // around under unchecked arithmetic.
            int result = 13 + 17 * Bounds.GetHashCode() + 19 * JustifyId.GetHashCode() + 23 * FontInfo.GetHashCode();
            // Foreground and text are added only when both are set. That holds for every
            // constructed instance; only default(JustifiedText) skips this step.
            if (Foreground != null && Text != null) { result += 29 * Foreground.GetHashCode() + 31 * Text.GetHashCode(); }
            return result;
        }

        /// <summary>
        /// Returns an indicator of whether the justified text is equal to another justified text.
        /// </summary>
        /// <param name="other">The justified text to be compared to the said justified text.</param>
        /// <returns>true if the justified text is equal to the specified justified text; false otherwise.</returns>
        public bool Equals(JustifiedText other)
        {
            // Only a default instance takes the else branch. It equals another instance only when
            // that one's foreground and text are both null and its value fields match.
            if (Foreground != null && Text != null)
            {
                // Text uses string.Equals, which is an ordinal, case-sensitive comparison.
                // Foreground is compared by reference, because Brush derives from
                // DependencyObject.
                return Bounds.Equals(other.Bounds) && JustifyId.Equals(other.JustifyId)
                    && FontInfo.Equals(other.FontInfo) && Foreground.Equals(other.Foreground) && Text.Equals(other.Text);
            }
            else
            {
                return Bounds.Equals(other.Bounds) && JustifyId.Equals(other.JustifyId)
                    && FontInfo.Equals(other.FontInfo) && other.Foreground == null && other.Text == null;
            }
        }

        #endregion

        #region Operator Overloads
        
        /// <summary>
        /// Returns an indicator of whether the justified text is equal to another justified text.
        /// </summary>
        /// <param name="textA">The first justified text.</param>
        /// <param name="textB">The second justified text.</param>
        /// <returns>true if the justified text is equal to the specified justified text; false otherwise.</returns>
        public static bool operator==(JustifiedText textA, JustifiedText textB)
        {
            return textA.Equals(textB);
        }

        /// <summary>
        /// Returns an indicator of whether the justified text is not equal to another justified text.
        /// </summary>
        /// <param name="textA">The first justified text.</param>
        /// <param name="textB">The second justified text.</param>
        /// <returns>true if the justified text is not equal to the specified justified text; false otherwise.</returns>
        public static bool operator!=(JustifiedText textA, JustifiedText textB)
        {
            return !textA.Equals(textB);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="Bounds2"/> structure that provides the bounds within which to justify the text.
        /// </summary>
        public Bounds2 Bounds { get; private set; }

        /// <summary>
        /// Gets the <see cref="JustifyId"/> value that determines justification.
        /// </summary>
        public JustifyId JustifyId { get; private set; }

        /// <summary>
        /// Gets the <see cref="FontInfo"/> structure that provides font metrics for the text to be drawn.
        /// </summary>
        public FontInfo FontInfo { get; private set; }

        /// <summary>
        /// Gets the <see cref="Brush"/> object used to paint the text.
        /// </summary>
        public Brush Foreground { get; private set; }

        /// <summary>
        /// Gets the text to be drawn.
        /// </summary>
        public string Text { get; private set; }

        #endregion
    }
}
