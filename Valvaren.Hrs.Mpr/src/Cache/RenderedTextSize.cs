/*
 * Measures the size a text takes when rendered in a given font, using a text-extents source taken
 * from an input state. The text, the font and the extents source are all inputs, so a change to
 * any of them leads to a new measurement.
 */
namespace Valvaren.Hrs.Mpr.Cache
{
    using Framework.Cache;
    using Framework.Primitives.Presentation;
    using Framework.Presentation;
    using Framework.Tools;

    public class RenderedTextSize : SimpleDerivedStateCache<Size2>
    {
        private readonly IReadOnlyState<string> _text;
        private readonly IReadOnlyState<FontInfo> _fontInfo;
        private readonly IReadOnlyState<ITextExtents> _textExtents;

        public RenderedTextSize(IReadOnlyState<string> text, IReadOnlyState<FontInfo> fontInfo, IReadOnlyState<ITextExtents> textExtents)
        {
            _text = text.CheckNotNull("text");
            _fontInfo = fontInfo.CheckNotNull("fonts");
            _textExtents = textExtents.CheckNotNull("textExtents");
            AcceptInput("FontInfo", _fontInfo);
            AcceptInput("Text", _text);
            AcceptInput("TextExtents", _textExtents);
        }

        protected override Size2 DoComputation()
        {
            return _textExtents.Value.GetArbitraryTextExtents(_fontInfo.Value, _text.Value);
        }
    }
}
