/*
 * Turns the polygon where the clipped volume bounds meet the view plane into one draw list of
 * lines, or into an empty result when the overlay is hidden or the polygon is invalid or
 * non-convex. The polygon, the visibility flag and a local highlight flag are registered as the
 * overlay's inputs. Highlight messages set the flag through the dispatcher, and any hit test
 * clears it. The chosen pen is the only thing highlighting changes.
 */
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using System;
using System.Windows.Threading;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Draws the outline where the clipped volume bounds cut the view plane, with a highlight pen
    /// while highlighting is active.
    /// </summary>
    public class MprClippedVolumeOverlay : Overlay
    {
        public MprClippedVolumeOverlay(
                IReadOnlyState<Bounds3> clippedVolumeBoundsInVolume,
                IReadOnlyState<Matrix44> viewToVolumeTransform,
                IReadOnlyState<bool> showOverlay,
                Dispatcher dispatcher)
        {
            // Only the dispatcher is checked here; the state arguments are passed on without a
            // null check.
            PreconditionHelper.CheckNotNull(dispatcher, "dispatcher");

            // The intersection polygon is derived from both the bounds and the view-to-volume
            // transform.
            _clippedVolumeBoundsPlaneIntersection = new VolumePlaneIntersection(clippedVolumeBoundsInVolume, viewToVolumeTransform);
            _showOverlay = showOverlay;
            _dispatcher = dispatcher;
            // Highlighting starts off, and this overlay owns the flag; only the message handler
            // and the hit test write it.
            _highlightingActive = new ReadWriteState<bool>(false);

            AcceptInput("ClippedVolumeBoundsPlaneIntersection", _clippedVolumeBoundsPlaneIntersection);
            AcceptInput("IsVisible", _showOverlay);
            AcceptInput("HighlightingActive", _highlightingActive);
        }

        public void HandleBoundsHighlighted(Framework.Message.Message<HighlightClippedVolumeBoundsMessage> message)
        {
            // The message may arrive off the UI thread, so the highlight flag is set through the
            // dispatcher.
            _dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                    new Action(() =>
                                    {
                                        // The Highlighted value is copied as-is, so a message
                                        // carrying false also switches highlighting off.
                                        _highlightingActive.Value = message.MainMessage.Highlighted;
                                    }));
        }

        /// <summary>
        /// Any hit test ends highlighting, and returning false never claims the input for this
        /// overlay.
        /// </summary>
        protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool)
        {
            _highlightingActive.Value = false;
            return false;
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            if (!_showOverlay.Value)
            {
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }

            var clippedVolumeBoundsPlaneIntersection = _clippedVolumeBoundsPlaneIntersection.Value;
            // An invalid or non-convex intersection draws nothing but still counts as a completed
            // computation.
            if (!clippedVolumeBoundsPlaneIntersection.Valid || !clippedVolumeBoundsPlaneIntersection.IsConvex)
            {
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }

            // A new draw list is built on each computation, so no lines carry over from an earlier
            // result.
            var drawList = new DrawList("MprClippedVolumeOverlay", Emphasis.High);

            // The pen is picked once, so every edge of one result shares it; with highlighting on,
            // all edges use ClippedVolumeBoundsHighlighted.
            var pen = _highlightingActive.Value ? HrsPens.ClippedVolumeBoundsHighlighted : HrsPens.ClippedVolumeBoundsDefault;
            // Each polygon edge becomes one line, so a four-edge intersection draws four lines.
            foreach (var edge in clippedVolumeBoundsPlaneIntersection.Edges)
                drawList.Add(new Line(edge.Start, edge.End, pen));

            value = new ImmutableCollection<IDrawList>(drawList);
            return true;
        }

        private IReadOnlyState<Polygon> _clippedVolumeBoundsPlaneIntersection;
        private IReadOnlyState<bool> _showOverlay;
        private ReadWriteState<bool> _highlightingActive;
        /// <summary>
        /// Only the dispatcher is readonly, but the three state fields are also assigned only in
        /// the constructor.
        /// </summary>
        private readonly Dispatcher _dispatcher;
    }
}
