/*
 * Places, hit-tests and sizes text drawn inside rectangular bounds, using an ITextExtents measurer
 * for every size. ComputeTextTopLeft spreads the spare width and height of the bounds according to
 * the justification. ComputeTextOrigin then moves that point by the text's own alignment. The two
 * cursor methods map a view-space mouse point, taken relative to the text position, to a hit test
 * or a character index. The font-size methods share a screen DPI cached on first use and feed
 * GetFont.
 */
using System;
using System.Drawing;
using System.IO;
using Valvaren.Hrs.Framework.Dictionary.Presentation;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Elements;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.Presentation
{
    public static class DrawnTextHelpers
    {
        #region fields

        /// <summary>
        /// Horizontal DPI of the screen device context, read once by ComputeDpiScaledFontSize and
        /// reused by every later call.
        /// </summary>
        private static double? _WinDpi;

        #endregion

        #region methods

        //if we are justifying and vertical alignment is bottom, then we expect our text to have a single line
        public static bool IsJustifiedVerticallyToBottom(JustifyId justifyId)
        {
            return justifyId == JustifyIds.BottomCenter
                || justifyId == JustifyIds.BottomLeft
                || justifyId == JustifyIds.BottomRight;
        }

        public static bool IsJustifiedVerticallyToCenter(JustifyId justifyId)
        {
            // Only CenterCenter counts; LeftCenter and RightCenter return false.
            return justifyId == JustifyIds.CenterCenter;
        }

        public static Vector2 ComputeTextOrigin(string text, ITextExtents textExtents, Bounds2 bounds, JustifyId justifyId, FontInfo fontInfo)
        {
            var textExtent = textExtents.GetArbitraryTextExtents(fontInfo, text);
            var textTopLeft = ComputeTextTopLeft(text, textExtents, bounds, justifyId, fontInfo);
            // The justified top-left is moved to the anchor the alignment draws from: for text 40
            // wide, Right adds 40 and Center adds 20 to X, while other alignments keep it.
            if (fontInfo.TextAlignment == System.Windows.TextAlignment.Right)
            {
                textTopLeft = new Vector2(textTopLeft.X + textExtent.Width, textTopLeft.Y);
            }
            else if (fontInfo.TextAlignment == System.Windows.TextAlignment.Center)
            {
                textTopLeft = new Vector2(textTopLeft.X + textExtent.Width/2, textTopLeft.Y);
            }
            return textTopLeft;
        }

        public static Vector2 ComputeTextTopLeft(string text, ITextExtents textExtents, Bounds2 bounds, JustifyId justifyId, FontInfo fontInfo)
        {
            var textExtent = textExtents.GetArbitraryTextExtents(fontInfo, text);
            // Remainders go negative when the text is larger than the bounds, so right and bottom
            // justification then move the text left or up past the bounds' edge.
            var widthRemainder = bounds.Width - textExtent.Width;
            var heightRemainder = bounds.Height - textExtent.Height;
            // TopLeft and any justification not matched below keep the bounds' top-left corner.
            var textTopLeft = new Vector2(bounds.LeftTop.X, bounds.LeftTop.Y);
            if (justifyId == JustifyIds.TopRight)
            {
                textTopLeft = new Vector2(textTopLeft.X + widthRemainder, textTopLeft.Y);
            }
            else if (justifyId == JustifyIds.BottomLeft)
            {
                textTopLeft = new Vector2(textTopLeft.X, textTopLeft.Y + heightRemainder);
            }
            else if (justifyId == JustifyIds.BottomRight)
            {
                textTopLeft = new Vector2(textTopLeft.X + widthRemainder, textTopLeft.Y + heightRemainder);
            }
            else if (justifyId == JustifyIds.TopCenter)
            {
                textTopLeft = new Vector2(textTopLeft.X + widthRemainder/2, textTopLeft.Y);
            }
            else if (justifyId == JustifyIds.RightCenter)
            {
                textTopLeft = new Vector2(textTopLeft.X + widthRemainder, textTopLeft.Y + heightRemainder/2);
            }
            else if (justifyId == JustifyIds.BottomCenter)
            {
                textTopLeft = new Vector2(textTopLeft.X + widthRemainder / 2, textTopLeft.Y + heightRemainder);
            }
            else if (justifyId == JustifyIds.LeftCenter)
            {
                textTopLeft = new Vector2(textTopLeft.X, textTopLeft.Y + heightRemainder/2);
            }
            else if (justifyId == JustifyIds.CenterCenter)
            {
                // Example: bounds at (10, 0) sized 100 by 20 with text 40 by 12 give remainders 60
                // and 8, so the result is (40, 4).
                textTopLeft = new Vector2(textTopLeft.X + widthRemainder / 2, textTopLeft.Y + heightRemainder / 2);
            }
            return textTopLeft;
        }

        public static bool CursorInTextBounds(string text, ITextExtents textExtents, FontInfo fontInfo, Vector2 viewSpaceMousePos, Vector2 viewSpaceTextPos)
        {
            var relativeMouseLocation = viewSpaceMousePos.Subtract(viewSpaceTextPos);

            // A point left of or above the text position is outside; the far edges below are
            // inclusive, so a point exactly at the text's width still counts.
            if (relativeMouseLocation.X < 0 || relativeMouseLocation.Y < 0)
            {
                return false;
            }

            // The whole string is measured as one extent, so multi-line text is tested against
            // whatever single box the measurer returns for it.
            var tExtents = textExtents.GetArbitraryTextExtents(fontInfo, text);
            if (relativeMouseLocation.X > tExtents.Width || relativeMouseLocation.Y > tExtents.Height)
            {
                return false;
            }

            return true;
        }

        public static int CursorPositionFromMousePosition(string text, ITextExtents textExtents, FontInfo fontInfo, Vector2 viewSpaceMousePos, Vector2 viewSpaceTextPos)
        {
            // text extents do not work with newlines and multiple lines of text are not currently wrapping correctly
            // therefore we manually determine our cursor position using newline breaks AND newline wrapping

            var characterPosition = 0;

            var relativeMouseLocation = viewSpaceMousePos.Subtract(viewSpaceTextPos);
            // Points left of or above the text are clamped to zero, so they select the first line
            // or a line's first character instead of falling outside.
            if (relativeMouseLocation.X < 0)
            {
                relativeMouseLocation = new Vector2(0, relativeMouseLocation.Y);
            }
            if (relativeMouseLocation.Y < 0)
            {
                relativeMouseLocation = new Vector2(relativeMouseLocation.X, 0);
            }

            // Get line of cursor
            var yHeight = 0.0;
            var line = "";
            var reader = new StringReader(text);
            while (reader.Peek() != -1)
            {
                // ReadLine drops the line break, so the break's character is added back separately
                // when moving past a line.
                line = reader.ReadLine();
                Size2 tExtents;
                if (string.IsNullOrEmpty(line))
                {
                    // An empty line is measured as a single space so it still has a height and can
                    // be hit.
                    tExtents = textExtents.GetArbitraryTextExtents(fontInfo, " ");
                }
                else
                {
                    tExtents = textExtents.GetArbitraryTextExtents(fontInfo, line);
                }
                
                if (relativeMouseLocation.Y >= yHeight && relativeMouseLocation.Y < yHeight + tExtents.Height)
                {
                    // We found our line
                    break;
                }

                // Offsets are only added when another line follows; if the mouse is below all
                // lines, the loop ends with line still holding the last line, so the X scan below
                // runs against it.
                yHeight += tExtents.Height;
                // Add one for line breaks, always add one for an empty string because we want to be after the line break
                if (reader.Peek() != -1)
                {
                    characterPosition += line.Length;
                    characterPosition++;
                }
                else if (relativeMouseLocation.Y > yHeight && text.EndsWith("\n", StringComparison.Ordinal))
                {
                    // Special case where we are past bounds and at the end of the text and the end of the text ends with a new line
                    characterPosition += line.Length;
                    characterPosition++;
                    // Clearing line leaves no characters to scan, so the index stays right after
                    // the final newline; StringReader yields no empty line after a trailing
                    // newline, which is why this case is handled here.
                    line = "";
                }
            }

            // One range per character index is built so GetCharacterRangeExtents returns one box
            // per character.
            var characterRanges = new IntegerRange[line.Length];
            for (var i = 0; i < line.Length; i++)
            {
                characterRanges[i] = IntegerRange.Val(i);
            }
            var extents = new Bounds2[0];
            // An empty line skips measuring and leaves extents empty, so only the line's start
            // offset is returned; empty text returns 0.
            if (characterRanges.Length != 0)
            {
                extents = textExtents.GetCharacterRangeExtents(fontInfo, line, characterRanges);
            }

            var xPosition = 0.0;
            // Characters wholly left of the mouse are counted by summing widths: with widths 5, 5,
            // 5 for "abc" and X = 12, a and b are passed and the index lands before c; an X past
            // the end adds the line's full length.
            foreach (var charExtent in extents)
            {
                if (relativeMouseLocation.X >= xPosition && relativeMouseLocation.X < xPosition + charExtent.Width)
                {
                    break;
                }
                characterPosition++;
                xPosition += charExtent.Width;
            }

            return characterPosition;
        }

        public static double ComputeDpiScaledFontSize(double baseFontSize, double pixelsPerMM)
        {
            if (!_WinDpi.HasValue)
            {
                using (var g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    _WinDpi = g.DpiX;
                }
            }
            var inchesPerMM = Helpers.ConvertMMToInches(pixelsPerMM);
            var scaledFontSize = (baseFontSize/_WinDpi.Value)*inchesPerMM;
            // The scaled size passes through Helpers.Clamp with bounds 4 and 72 before it is
            // returned.
            var clampedFontSize = Helpers.Clamp<double>(scaledFontSize, 4, 72);
            return clampedFontSize;
        }

        public static double ComputePointWpfFontSize(double pixelFontSize)
        {
            // Example: 12 gives 12 × 96 / 72 = 16.
            var convertedPoints = (((pixelFontSize*96.0)/72.0));
            return convertedPoints;
        }

        public static Font GetFont(FontInfo fontInfo, double pixelsPerMM)
        {
            var fontFamilySource = fontInfo.Typeface.FontFamily.Source;
            // The System.Drawing font takes the WPF typeface's family name and the DPI-scaled
            // EmSize; Font is disposable, and the returned instance belongs to the caller.
            var fontHandle = new Font(fontFamilySource, (float)ComputeDpiScaledFontSize(fontInfo.EmSize, pixelsPerMM));
            return fontHandle;
        }

        #endregion
    }
}
