/*
 * Draws the laterality and projection text as a two-line label, placed by the anterior view edge
 * and shifted toward the axilla edge by a pixel distance. The constructor turns the raw inputs
 * into derived states: the joined text, a frozen brush and an offset vector. It registers these
 * with the base overlay under fixed names. TryDoComputation reads those states, measures the text,
 * lays out its bounds, shifts them and returns a single draw list.
 */
namespace Valvaren.Hrs.Mpr.Control
{
    using System;
    using System.Windows.Media;

    using Valvaren.Hrs.Common.Control.Tools;
    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Common.Tools;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Control;
    using Valvaren.Hrs.Framework.Dictionary.Presentation;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Framework.Primitives;
    using Valvaren.Hrs.Framework.Primitives.Presentation;
    using Valvaren.Hrs.Framework.Tools;

    public class MgLateralityAndProjectionLabelOverlay : Overlay
    {
        private readonly IReadOnlyState<ViewEdge> _anteriorViewEdge;

        private readonly IReadOnlyState<string> _labelText;

        private readonly IReadOnlyState<FontInfo> _fontInfo;

        private readonly IReadOnlyState<Brush> _fontBrush;

        private readonly IReadOnlyState<ITextExtents> _textExtents;

        private readonly IReadOnlyState<Vector2> _axillaOffsetVectorInPixels;

        public MgLateralityAndProjectionLabelOverlay(IReadOnlyState<ViewEdge> anteriorViewEdgeState, IReadOnlyState<ViewEdge> axillaViewEdgeState, IReadOnlyState<string> projectionLabelState, IReadOnlyState<string> lateralityLabelState, IReadOnlyState<FontInfo> fontInfoState, IReadOnlyState<Color> fontColorState, IReadOnlyState<ITextExtents> textExtentsState, IReadOnlyState<double> offsetInPixelsFromCenterState)
        {
            // These three inputs are checked here but not kept; they are used only to build the
            // derived label and brush states.
            PreconditionHelper.CheckNotNull(projectionLabelState, "projectionLabel");
            PreconditionHelper.CheckNotNull(lateralityLabelState, "lateralityLabel");
            PreconditionHelper.CheckNotNull(fontColorState, "fontColorState");

            _anteriorViewEdge = PreconditionHelper.CheckNotNull(anteriorViewEdgeState, "anteriorViewEdgeState");
            _fontInfo = PreconditionHelper.CheckNotNull(fontInfoState, "fontInfoState");
            _textExtents = PreconditionHelper.CheckNotNull(textExtentsState, "textExtentsState");
            // Laterality goes on the first line and projection on the second.
            _labelText = DelegateDerivedState.Create(lateralityLabelState, projectionLabelState, (laterality, projection) => laterality + Environment.NewLine + projection);
            // A frozen WPF brush cannot be changed afterwards and can be used from threads other
            // than the one that created it.
            _fontBrush = fontColorState.Derived(color =>
                {
                    Brush brush = new SolidColorBrush(color);
                    brush.Freeze();
                    return brush;
                });
            _axillaOffsetVectorInPixels = CreateAxillaOffsetInPixelsState(anteriorViewEdgeState, axillaViewEdgeState, offsetInPixelsFromCenterState);

            // Every state that the computation reads is registered under a name with the Overlay
            // base.
            AcceptInput("LabelText", _labelText);
            AcceptInput("FontBrush", _fontBrush);
            AcceptInput("AxillaOffsetVectorInPixels", _axillaOffsetVectorInPixels);
            AcceptInput("AnteriorViewEdge", _anteriorViewEdge);
            AcceptInput("Fonts", _fontInfo);
            AcceptInput("TextExtents", _textExtents);
        }

        private static IReadOnlyState<Vector2> CreateAxillaOffsetInPixelsState(IReadOnlyState<ViewEdge> anteriorViewEdgeState, IReadOnlyState<ViewEdge> axillaViewEdgeState, IReadOnlyState<double> offsetInPixelsFromCenterState)
        {
            // The two edges are paired so that their validity can be judged together.
            var edgeStatePair = DelegateDerivedState.Create(
                anteriorViewEdgeState,
                axillaViewEdgeState,
                (anteriorEdge, axillaEdge) =>
                    {
                        return new Pair<ViewEdge>(anteriorEdge, axillaEdge);
                    });

            // Parallel edges mark the offset state invalid. Otherwise the axilla edge alone sets
            // the direction.
            var offsetVectorState = edgeStatePair.InvalidWhen(pair => ViewEdgeHelpers.AreEdgesParallel(pair.First, pair.Second))
                                                 .Derived(pair => pair.Second)
                                                 .Derived(axillaEdge => ViewEdgeHelpers.NormalizedDirectionForViewEdge(axillaEdge));

            // The direction vector is scaled by the pixel distance. For example, a direction of
            // (0, 1) with 20 pixels gives (0, 20).
            return DelegateDerivedState.Create(offsetVectorState, offsetInPixelsFromCenterState, (normalizedOffset, offsetInPixels) => normalizedOffset.ScalarMultiply(offsetInPixels));
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            string labelText = _labelText.Value;
            FontInfo fontInfo = _fontInfo.Value;
            ITextExtents textExtents = _textExtents.Value;
            // The measured text size is used to position the bounds from the anterior edge within
            // the current view size.
            Size2 textExtentsSize = textExtents.GetArbitraryTextExtents(fontInfo, labelText);
            Bounds2 textBounds = GraphicLayoutHelper.GraphicBounds(
                ViewEdgeHelpers.PositionFromViewEdge(_anteriorViewEdge.Value),
                ViewSize.Value,
                textExtentsSize);
            
            Vector2 offsetVectorInPixels = _axillaOffsetVectorInPixels.Value;
            // The shift toward the axilla is applied after layout, in pixels.
            textBounds = textBounds.Offset(offsetVectorInPixels.X, offsetVectorInPixels.Y);

            IDrawList drawList;
            // The draw list holds one top-left-justified text item, and the method always reports
            // success.
            DrawList labelDrawList = new DrawList("MgLateralityAndProjectionLabelOverlay", Emphasis.None);
            labelDrawList.Add(new JustifiedText(textBounds, JustifyIds.TopLeft, fontInfo, _fontBrush.Value, labelText));
            drawList = labelDrawList;
            value = new ImmutableCollection<IDrawList>(new[] { drawList });
            return true;
        }
    }
}
