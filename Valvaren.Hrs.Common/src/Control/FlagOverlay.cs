/*
 * Draws a small flag glyph made of one stem line and two polylines in a corner of the view, sized
 * to a configurable symbol height. Four read-only states feed it: symbol height, vertical offset,
 * which corner to use, and visibility. Each computation reads them, works out the flag bounds in
 * view pixels through GraphicLayoutHelper, and hands those bounds to FlagPolyline. FlagPolyline
 * maps fixed outline coordinates from an 18 by 23 grid into the bounds. The result is one
 * high-emphasis draw list, or an empty collection when the overlay is hidden.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Common.Control.Tools;

namespace Valvaren.Hrs.Common.Control
{
    public class FlagOverlay : Overlay
    {
        #region Fields

        /// <summary>
        /// Size of the grid that the outline coordinates in FlagPolyline are written in. Its height
        /// sets the scale factor, so a symbol height of 46 gives a scale of 2.
        /// </summary>
        private static readonly IntegerSize2 _UnscaledFlagPixelSize = new IntegerSize2(18,23); // In pixels

        /// <summary>
        /// Horizontal gap in view pixels between the flag and the side edge of its corner.
        /// </summary>
        private const double _InsetInPixelsFromViewEdge = 4; // In pixels

        private readonly IReadOnlyState<double> _symbolHeight;
        private readonly IReadOnlyState<double> _symbolOffset;
        private readonly IReadOnlyState<TextOverlaysPosition> _textOverlaysPosition;
        private readonly IReadOnlyState<bool> _isVisible;
        #endregion

        #region Constructors

        /// <summary>
        /// Each state is null-checked and registered as a named input, so the overlay's computation
        /// depends on all four.
        /// </summary>
        public FlagOverlay(IReadOnlyState<double> symbolHeight, IReadOnlyState<double> symbolOffset, IReadOnlyState<TextOverlaysPosition> textOverlaysPosition, IReadOnlyState<bool> isVisible)
            : base()
        {
            _symbolHeight = PreconditionHelper.CheckNotNull(symbolHeight, "symbolSize");
            _symbolOffset = PreconditionHelper.CheckNotNull(symbolOffset, "symbolOffset");
            _textOverlaysPosition = PreconditionHelper.CheckNotNull(textOverlaysPosition, "textOverlaysPosition");
            _isVisible = PreconditionHelper.CheckNotNull(isVisible, "isVisible");

            AcceptInput("SymbolHeight", _symbolHeight);
            AcceptInput("SymbolOffset", _symbolOffset);
            AcceptInput("TextOverlaysPosition", _textOverlaysPosition);
            AcceptInput("IsVisible", _isVisible);
        }

        #endregion 

        #region Overrides

        /// <summary>
        /// Returns an empty collection when hidden; otherwise one draw list holding the flag. It
        /// always reports success.
        /// </summary>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            if (!_isVisible.Value)
            {
                value = ImmutableCollection<IDrawList>.Empty;

                return true;
            }

            var symbolHeight = _symbolHeight.Value;
            var symbolOffset = _symbolOffset.Value;

            // Compute scale factor
            double gWidthInPixels = _UnscaledFlagPixelSize.Width;
            double gHeightInPixels = _UnscaledFlagPixelSize.Height;
            // Example: symbolHeight 46 gives scale 46 / 23 = 2, so gSize is 18 × 2 = 36 wide by 46
            // high and keeps the grid's aspect ratio.
            double scale = symbolHeight/gHeightInPixels;
            var gSize = new Size2(gWidthInPixels * scale, symbolHeight);

            // Place the graphic (flag) in the corner given by the text overlays position
            var gBoundsInPixels = GraphicLayoutHelper.GraphicBounds(_textOverlaysPosition.Value, ViewSize.Value, gSize);
            // "Lift" the flag the appropriate amount of pixels from the corner
            gBoundsInPixels = GraphicLayoutHelper.GraphicBoundsOffsetFromCornerInY(gBoundsInPixels, _textOverlaysPosition.Value, symbolOffset);
            // "Push" the flag the appropriate amount of pixels from the corner
            gBoundsInPixels = GraphicLayoutHelper.GraphicBoundsOffsetFromCornerInX(gBoundsInPixels, _textOverlaysPosition.Value, _InsetInPixelsFromViewEdge);

            var drawLists = new List<IDrawList>();

            // Every flag primitive goes into this single list, named "FlagOverlay" and drawn with
            // high emphasis.
            var flagDrawList = new DrawList("FlagOverlay", Emphasis.High);

            drawLists.Add(flagDrawList);

            // Only the top-left corner and height of the final bounds are passed, and FlagPolyline
            // works out its own scale from that height.
            var flagPolyline = FlagPolyline(gBoundsInPixels.LeftTop, gBoundsInPixels.Height);
            flagDrawList.AddRange(flagPolyline);

            value = new ImmutableCollection<IDrawList>(drawLists);

            return true;
        }


        #endregion

        #region Graphic

        /// <summary>
        /// Builds the flag from one stem line and two outlines, each given in the unscaled 18 × 23
        /// grid. Every point is multiplied by flagHeightInPixels / 23 and then shifted by topLeft,
        /// so the stem runs the full height from topLeft down.
        /// </summary>
        private static IEnumerable<IDrawingPrimitive> FlagPolyline(Vector2 topLeft, double flagHeightInPixels)
        {
            double gHeightInPixels = _UnscaledFlagPixelSize.Height;
            double scale =  flagHeightInPixels / gHeightInPixels;

            IList<IDrawingPrimitive> flag = new List<IDrawingPrimitive>();

            //Draw the stem
            flag.Add(new Line(new Vector2(0, 0).ScalarMultiply(scale).Add(topLeft), new Vector2(0, gHeightInPixels).ScalarMultiply(scale).Add(topLeft), HrsPens.Foreground));

            //Draw the flag outline
            var flagOutlinePoints = new[]
                                        {
                                            new Vector2(0,3),
                                            new Vector2(4,1),
                                            new Vector2(8,1) ,
                                            new Vector2(10,3),
                                            new Vector2(10,14),
                                            new Vector2(8,12),
                                            new Vector2(4,12),
                                            new Vector2(1,14)
                                        };
            // The points are transformed in place. Example: scale 2 and topLeft (100, 50) turn
            // grid point (10, 14) into (120, 78).
            for (int i = 0; i < flagOutlinePoints.Length; i++)
            {
                flagOutlinePoints[i] = flagOutlinePoints[i].ScalarMultiply(scale).Add(topLeft);
            }
            flag.Add(new Polyline(flagOutlinePoints, HrsPens.Foreground));

            //Draw the second flag outline
            var points = new[]
                {
                    new Vector2(11,8),
                    new Vector2(14,8),
                    new Vector2(18,6),
                    new Vector2(18,17),
                    new Vector2(15,19),
                    new Vector2(10,19),
                    new Vector2(8,18),
                    new Vector2(8,14),
                    new Vector2(10,15)
                };
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = points[i].ScalarMultiply(scale).Add(topLeft);
            }
            flag.Add(new Polyline(points, HrsPens.Foreground));

            return flag;
        }


        #endregion
    }
}
