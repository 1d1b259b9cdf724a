/*
 * Create builds one instance per pixels-per-mm. Each instance shares one measuring Graphics, held
 * on a 1x1 bitmap, across calls, guarded by _lock. Every call builds a font from FontInfo at that
 * density and disposes it afterwards. Null text is measured as an empty string.
 */
using System;
using System.Drawing;
using System.Linq;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// Measures text with GDI+ at one display density, with the fonts the draw context draws with.
    /// </summary>
    public sealed class TextExtents : ITextExtents
    {
        private readonly double _pixelsPerMM;
        private readonly object _lock = new object();
        private readonly Bitmap _measureBitmap = new Bitmap(1, 1);
        private readonly Graphics _measureGraphics;

        private TextExtents(double pixelsPerMM)
        {
            _pixelsPerMM = pixelsPerMM;
            _measureGraphics = Graphics.FromImage(_measureBitmap);
            // Measuring with the draw context's rendering hint keeps measured widths the same as
            // drawn ones.
            _measureGraphics.TextRenderingHint = DrawContext.TextRenderingHint;
        }

        public static ITextExtents Create(double pixelsPerMM)
        {
            return new TextExtents(pixelsPerMM);
        }

        public Size2 GetArbitraryTextExtents(FontInfo fontInfo, string text)
        {
            using (var font = DrawnTextHelpers.GetFont(fontInfo, _pixelsPerMM))
            {
                lock (_lock)
                {
                    // GenericTypographic drops the padding GDI+ adds by default, so the size fits
                    // the glyphs closely.
                    SizeF size = _measureGraphics.MeasureString(text ?? string.Empty, font, PointF.Empty, StringFormat.GenericTypographic);
                    return new Size2(size.Width, size.Height);
                }
            }
        }

        /// <summary>
        /// The bounds of each character range of the text, measured on one line from the origin.
        /// </summary>
        public Bounds2[] GetCharacterRangeExtents(FontInfo fontInfo, string text, IntegerRange[] ranges)
        {
            if (ranges == null)
                throw new ArgumentNullException("ranges");
            var result = new Bounds2[ranges.Length];
            using (var font = DrawnTextHelpers.GetFont(fontInfo, _pixelsPerMM))
            using (var format = new StringFormat(StringFormat.GenericTypographic))
            {
                // Trailing spaces count toward the bounds, and NoWrap keeps the whole text on one
                // line.
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
                // A layout box this large means nothing is clipped or wrapped.
                var layout = new RectangleF(0, 0, float.MaxValue, float.MaxValue);
                // GDI+ measures at most 32 ranges per call.
                for (int start = 0; start < ranges.Length; start += 32)
                {
                    // For example, 70 ranges give batches starting at 0, 32 and 64, holding 32, 32
                    // and 6 ranges.
                    var batch = ranges.Skip(start).Take(32).ToArray();
                    format.SetMeasurableCharacterRanges(batch.Select(r => new CharacterRange(r.Min, r.Length)).ToArray());
                    Region[] regions;
                    lock (_lock)
                    {
                        regions = _measureGraphics.MeasureCharacterRanges(text ?? string.Empty, font, layout, format);
                    }
                    for (int i = 0; i < regions.Length; i++)
                    {
                        RectangleF box;
                        lock (_lock)
                        {
                            // GetBounds also uses the shared Graphics, so it is taken under the
                            // lock as well.
                            box = regions[i].GetBounds(_measureGraphics);
                        }
                        // start + i maps the batch index back to the caller's range index. Bounds2
                        // takes left, right, top, bottom.
                        result[start + i] = new Bounds2(box.Left, box.Right, box.Top, box.Bottom);
                        regions[i].Dispose();
                    }
                }
            }
            return result;
        }
    }
}
