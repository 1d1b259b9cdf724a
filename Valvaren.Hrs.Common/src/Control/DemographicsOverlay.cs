/*
 * Draws up to five demographics strings as text over the view: four in the corner quadrants and
 * one along the bottom center, each with its own per-position font and one shared color. The
 * constructor checks and stores four input states and registers each with the base overlay under a
 * name. TryDoComputation reads their current values together with the base's ViewSize and builds
 * one low-emphasis draw list. Each non-empty string becomes one justified text item, and null or
 * empty strings add nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Dictionary.Presentation;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Common.Control
{
    public class DemographicsOverlay : Framework.Control.Overlay
    {
        private readonly IReadOnlyState<Demographics> _demographics;
        private readonly IReadOnlyState<ImmutableDictionary<PresentationModel.TextOverlaysPosition, FontInfo>> _fonts;
        private readonly IReadOnlyState<Color> _fontColor;
        private readonly IReadOnlyState<ITextExtents> _textExtents;

        public DemographicsOverlay(IReadOnlyState<Demographics> demographics, IReadOnlyState<ImmutableDictionary<PresentationModel.TextOverlaysPosition, FontInfo>> fonts,
                                   IReadOnlyState<Color> fontColor, IReadOnlyState<ITextExtents> textExtents)
            : base(DrawMode.ViewSpace)
        {
            if (demographics == null) throw new ArgumentNullException("demographics");
            if (fonts == null) throw new ArgumentNullException("fonts");
            if (fontColor == null) throw new ArgumentNullException("fontColor");
            if (textExtents == null) throw new ArgumentNullException("textExtents");

            _demographics = demographics;
            _fonts = fonts;
            _fontColor = fontColor;
            _textExtents = textExtents;
            // Each state is registered as a named input of the base overlay, in addition to being
            // kept in a field for reading in TryDoComputation.
            AcceptInput("Demographics", _demographics);
            AcceptInput("Fonts", _fonts);
            AcceptInput("FontColor", _fontColor);
            AcceptInput("TextExtents", _textExtents);
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            var demographics = _demographics.Value;
            var viewSize = ViewSize.Value;
            // Each corner string gets a box of half the view in each direction. For example, an
            // 800x600 view gives 400x300 boxes at (0,0), (400,0), (0,300) and (400,300).
            var halfWidth = viewSize.Width / 2;
            var halfHeight = viewSize.Height / 2;
            var quadrantSize = new Size2(halfWidth, halfHeight);
            // A single brush is shared by every text item, and freezing it makes the WPF brush
            // immutable so it can be used outside the thread that created it.
            var brush = new SolidColorBrush(_fontColor.Value);
            brush.Freeze();
            // Only one draw list is ever filled, but the result type is a collection of lists, so
            // that list is wrapped here.
            var drawLists = new List<IDrawList>();
            var drawList = new DrawList("DemographicsOverlay", Emphasis.Low);
            drawLists.Add(drawList);

            if (!string.IsNullOrEmpty(demographics.TopLeft))
            {
                drawList.Add(new JustifiedText(new Bounds2(new Vector2(0, 0), quadrantSize), JustifyIds.TopLeft, _fonts.Value[PresentationModel.TextOverlaysPosition.Top_Left], brush, demographics.TopLeft));
            }

            if (!string.IsNullOrEmpty(demographics.TopRight))
            {
                drawList.Add(new JustifiedText(new Bounds2(new Vector2(halfWidth, 0), quadrantSize), JustifyIds.TopRight, _fonts.Value[PresentationModel.TextOverlaysPosition.Top_Right], brush, demographics.TopRight));
            }

            if (!string.IsNullOrEmpty(demographics.BottomLeft))
            {
                drawList.Add(new JustifiedText(new Bounds2(new Vector2(0, halfHeight), quadrantSize), JustifyIds.BottomLeft, _fonts.Value[PresentationModel.TextOverlaysPosition.Bottom_Left], brush, demographics.BottomLeft));
            }

            if (!string.IsNullOrEmpty(demographics.BottomCenter))
            {
                // The bottom-center box spans the full width and runs from the top of the view to
                // 2.5 line heights above the bottom, with the text bottom-justified at that edge.
                // For example, a 600-pixel-high view with a 16-pixel line gives a height of 600 -
                // 40 = 560.
                var textExtents = _textExtents.Value;
                // Line height is measured from the letter "A" in the default font, not in the
                // Bottom_Center font that draws the text.
                var lineHeight = textExtents.GetArbitraryTextExtents(HrsFontInfos.Default, "A").Height;
                var height = viewSize.Height - 2.5 * lineHeight;
                // A view shorter than 2.5 lines would give a negative height, so the height is
                // clamped to zero.
                if (height < 0) height = 0;
                var quadrantSizeBottomCenter = new Size2(viewSize.Width, height);
                drawList.Add(new JustifiedText(new Bounds2(new Vector2(0, 0), quadrantSizeBottomCenter), JustifyIds.BottomCenter, _fonts.Value[PresentationModel.TextOverlaysPosition.Bottom_Center], brush, demographics.BottomCenter));
            }

            if (!string.IsNullOrEmpty(demographics.BottomRight))
            {
                drawList.Add(new JustifiedText(new Bounds2(new Vector2(halfWidth, halfHeight), quadrantSize), JustifyIds.BottomRight, _fonts.Value[PresentationModel.TextOverlaysPosition.Bottom_Right], brush, demographics.BottomRight));
            }

            // When every string is empty, the shared Empty collection is returned instead of a
            // collection holding one empty list.
            if (drawList.Count == 0)
            {
                value = ImmutableCollection<IDrawList>.Empty;
            }
            else
            {
                value = new ImmutableCollection<IDrawList>(drawLists);
            }
            // Always reports success, whatever the aborter, resolution or freshStart values are.
            return true;
        }
    }
}
