/*
 * Builds the draw lists that show cross-reference lines over a view. Each line item is clipped to
 * the visible view polygon and given a consistent direction, and a line for the current plane also
 * gets a filled label box kept inside the view. The constructor registers the four input states
 * with AcceptInput, and TryDoComputation reads their current values together with the base class's
 * ViewSize. Every return path reports success, with an empty collection when lines are hidden or
 * the view area is invalid.
 */
using Valvaren.Hrs.Mpr.Model;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.Control
{
    public class CrossReferenceLinesOverlay : Overlay
    {
        /// <summary>
        /// Selects which items are drawn: None draws nothing, CurrentPlane draws only items flagged
        /// CurrentPlane, and any other value draws every item.
        /// </summary>
        private readonly IReadOnlyState<CrossReferenceLinesToShow> _showCrossReferenceLines;
        private readonly IReadOnlyState<ImmutableCollection<CrossReferenceLineData>> _crossReferenceLines;
        private readonly IReadOnlyState<Matrix44> _volumeToView;
        private readonly IReadOnlyState<ITextExtents> _textExtents;

        public CrossReferenceLinesOverlay(IReadOnlyState<CrossReferenceLinesToShow> showCrossReferenceLines, IReadOnlyState<ImmutableCollection<CrossReferenceLineData>> crossReferenceLines, IReadOnlyState<Matrix44> volumeToView, IReadOnlyState<ITextExtents> textExtents)
        {
            if (showCrossReferenceLines == null)
                throw new ArgumentNullException("showCrossReferenceLines");
            if (crossReferenceLines == null)
                throw new ArgumentNullException("crossReferenceLines");
            if (volumeToView == null)
                throw new ArgumentNullException("volumeToView");
            if (textExtents == null)
                throw new ArgumentNullException("textExtents");

            _showCrossReferenceLines = showCrossReferenceLines;
            _crossReferenceLines = crossReferenceLines;
            _volumeToView = volumeToView;
            _textExtents = textExtents;

            AcceptInput("ShowCrossReferenceLines", _showCrossReferenceLines);
            AcceptInput("CrossReferenceLines", _crossReferenceLines);
            AcceptInput("VolumeToView", _volumeToView);
            AcceptInput("TextExtents", _textExtents);
        }

        /// <summary>
        /// The resolution, aborter and freshStart arguments are not consulted, so a run always
        /// finishes in one pass over the line items.
        /// </summary>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            var showCrossReferenceLines = _showCrossReferenceLines.Value;

            if (showCrossReferenceLines == CrossReferenceLinesToShow.None)
            {
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }

            var drawLists = new List<IDrawList>();
            var fontInfo = HrsFontInfos.Default;
            var textExtents = _textExtents.Value;
            var viewSize = ViewSize.Value;
            // Taken from the current view size; lines are clipped against this polygon, and an
            // invalid polygon ends the computation with nothing drawn.
            var viewPolygon = Common.Tools.TransformSpaceHelpers.ViewPolygon(viewSize);
            if (!viewPolygon.Valid)
            {
                // Invalid area.
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }

            // Starts at -1 and is incremented before the CurrentPlane filter, so each draw list
            // name keeps the item's index in the source collection: with items 0, 1 and 2 and item
            // 1 skipped, the names are CrossReferenceLine0 and CrossReferenceLine2.
            var counter = -1;
            foreach (var item in _crossReferenceLines.Value)
            {
                counter++;
                if (showCrossReferenceLines == CrossReferenceLinesToShow.CurrentPlane && !item.CurrentPlane)
                    continue;

                var drawList = new DrawList("CrossReferenceLine" + counter, Emphasis.Medium);
                var start = (Vector2)item.IntersectionStart;
                var finish = (Vector2)item.IntersectionEnd;
                // Clips the whole segment to the view polygon; a null result means no part of it
                // lies in view, and the item gets no draw list.
                var intersection = viewPolygon.Intersection(new Line2(start, finish));
                if (intersection == null)
                    continue; // the plane is not visible.

                start = intersection.Value.Start;
                finish = intersection.Value.End;

                // we need to preserve the direction of the line
                if (start.X - finish.X > 0.5 || (Math.Abs(start.X - finish.X) < 0.5 && start.Y - finish.Y > 0.5))
                {
                    // Orders the end points so start has the smaller X, or the smaller Y when the
                    // X values differ by less than 0.5, which keeps the label at the same end
                    // however the item's points are given. For example, start (10,5) and finish
                    // (3,7) differ by 7 in X, so they are swapped and start becomes (3,7).
                    var swap = start;
                    start = finish;
                    finish = swap;
                }

                Pen color;
                if (item.CurrentPlane)
                {
                    color = HrsPens.CrossReferenceLineCurrentPlane;
                    var label = item.PlaneIdentifier;
                    if (label != null)
                    {
                        var extent = textExtents.GetArbitraryTextExtents(fontInfo, label);
                        // Padding happens twice: for text measuring 40x12, extent becomes 42x14
                        // and the box 44x16, so the box's top-left is at (start.X - 42, start.Y -
                        // 7) and its right edge reaches 2 past start.
                        extent = new Size2(extent.Width + 2, extent.Height + 2);
                        var textBoxSize = new Size2(extent.Width + 2, extent.Height + 2);
                        // The preferred location for the box is alongside the start of the plane line.
                        var topLeftCorner = new Vector2(start.X - extent.Width, start.Y - extent.Height / 2);

                        // The following code copes with the case when the box extends beyound the bounds of the output area.
                        var xmax = viewSize.Width - textBoxSize.Width;
                        var ymax = viewSize.Height - textBoxSize.Height;
                        // Corners of the region where the top-left corner can sit with the whole
                        // box inside the view; a corner outside it is moved to the nearest point
                        // on this polygon.
                        var areaForPutativeOrigin = new Vector2[] { new Vector2(0, 0), new Vector2(xmax, 0), new Vector2(xmax, ymax), new Vector2(0, ymax) };
                        var polygon = new Polygon(areaForPutativeOrigin);
                        if (!polygon.Contains(topLeftCorner))
                            topLeftCorner = polygon.ClosestPointOnPolygonToPoint(topLeftCorner);
                        
                        drawList.Add(new FilledRectangle(topLeftCorner, textBoxSize, HrsBrushes.CrossReferenceLineCurrentPlane));
                        // The offset of 1 places the text inside the filled box.
                        drawList.Add(new UnjustifiedText(topLeftCorner + new Vector2(1, 1), fontInfo, HrsBrushes.CrossReferenceLineCurrentPlaneText, label));
                    }
                }
                else
                    color = HrsPens.CrossReferenceLineFirstLastPlane;

                // Inserted at index 0 so the line comes before the label box and text already
                // added to this draw list.
                drawList.Insert(0, new Framework.Primitives.Presentation.Line(start, finish, color));

                drawLists.Add(drawList);
            }

            value = new ImmutableCollection<IDrawList>(drawLists);
            return true;
        }
    }
}
