/*
 * Builds one FontInfo for each text position listed in the font size settings, for the
 * demographics overlay. Every position shares one typeface made from the configured font name.
 * Only the em size differs: DemographicFontHelpers.ComputeFontSize derives it from that position's
 * min/max limits, its demographic text, the view size and the text measuring service. All five
 * states are registered as inputs of the cache, and DoComputation reads each of them.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// The demographics font of each text position: the configured font, sized for that
    /// position's text from the view size and the position's configured limits.
    /// </summary>
    public class DerivedDemographicsFontInfo : SimpleDerivedStateCache<ImmutableDictionary<TextOverlaysPosition, FontInfo>>
    {
        /// <summary>
        /// The result has one entry for each pair here, so a position with no pair gets no font.
        /// With two pairs, for example, the dictionary has two keys.
        /// </summary>
        private readonly IReadOnlyState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> _fontSizes;
        private readonly IReadOnlyState<string> _fontName;
        private readonly IReadOnlyState<Demographics> _demographics;
        private readonly IReadOnlyState<IntegerSize2> _viewSize;
        private readonly IReadOnlyState<ITextExtents> _textExtents;

        public DerivedDemographicsFontInfo(IReadOnlyState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> fontSizes,
            IReadOnlyState<string> fontName, IReadOnlyState<Demographics> demographics, IReadOnlyState<IntegerSize2> viewSize,
            IReadOnlyState<ITextExtents> textExtents)
        {
            _fontSizes = PreconditionHelper.CheckNotNull(fontSizes, "fontSizes");
            _fontName = PreconditionHelper.CheckNotNull(fontName, "fontName");
            _demographics = PreconditionHelper.CheckNotNull(demographics, "demographics");
            _viewSize = PreconditionHelper.CheckNotNull(viewSize, "viewSize");
            _textExtents = PreconditionHelper.CheckNotNull(textExtents, "textExtents");
            // Each state is registered as a named input. Together these five are every state that
            // DoComputation reads.
            AcceptInput("FontSizes", _fontSizes);
            AcceptInput("FontName", _fontName);
            AcceptInput("Demographics", _demographics);
            AcceptInput("ViewSize", _viewSize);
            AcceptInput("TextExtents", _textExtents);
        }

        protected override ImmutableDictionary<TextOverlaysPosition, FontInfo> DoComputation()
        {
            // The typeface is made once per computation and shared by all positions. Style, weight
            // and stretch are always normal, whatever the font name is.
            var typeface = new Typeface(new FontFamily(_fontName.Value), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            // For each position, that position's demographic text is looked up, and a null text
            // becomes an empty string so the size helper always gets a string. Culture is the
            // current UI culture, flow is left to right and alignment is left for every position.
            return new ImmutableDictionary<TextOverlaysPosition, FontInfo>(_fontSizes.Value.Select(positionAndSize =>
                new KeyValuePair<TextOverlaysPosition, FontInfo>(positionAndSize.Key,
                    new FontInfo(CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface,
                        DemographicFontHelpers.ComputeFontSize(positionAndSize.Value, _fontName.Value,
                            _demographics.Value.GetText(positionAndSize.Key) ?? string.Empty, _viewSize.Value, _textExtents.Value),
                        TextAlignment.Left))));
        }
    }
}
