/*
 * Each drag starts by taking the current bounding polygon for the annotation centre, derived from
 * the handles in view and the volume bounds in view. ConstrainToData then clamps each requested
 * view-space delta so the centre stays inside that polygon. When the centre would leave, it is
 * moved to the closest point on the polygon instead. The delta becomes zero if the polygon is
 * invalid or not convex, or if any handle would end outside the volume bounds. OnBeginActive must
 * run before ConstrainToData, because only it sets the polygon field.
 */
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Common.Control.Tools
{
    /// <summary>
    /// Move annotation tool that can constrain the movement to be within a specified polygon
    /// </summary>
    public class ConstrainedMoveAnnotationTool : MoveAnnotationTool
    {
        private Polygon _annotationCenterBounds;
        private DerivedBoundingPolygonForAnnotationCentroid _derivedBoundingPolygon;


        public ConstrainedMoveAnnotationTool(IAnnotationOverlayWidget widget, 
                                             IReadOnlyState<Matrix44> viewToPatient, 
                                             IReadOnlyState<Dictionary<int, Vector3>> handlesInView, 
                                             Func<MessageSource> messageSourceCreator)
            : base(widget, viewToPatient, handlesInView, messageSourceCreator)
        {
            _derivedBoundingPolygon = new DerivedBoundingPolygonForAnnotationCentroid(handlesInView, Widget.Parent.VolumeBoundsInView);
        }


        public override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);
            // The polygon is taken once per drag, so changes to the derived polygon during the
            // drag are not seen until the next drag begins.
            _annotationCenterBounds = _derivedBoundingPolygon.Value;
        }


        protected virtual Polygon AnnotationCenterBounds => _annotationCenterBounds;


        protected override Vector2 ConstrainToData(Vector2 delta)
        {
            // A zero delta means the annotation does not move at all for this input.
            if (!_annotationCenterBounds.Valid || !_annotationCenterBounds.IsConvex)
            {
                return new Vector2();
            }

            var annotationCenter = AnnotationCenterInView;

            var projectedCenter = annotationCenter + delta;
            if (_annotationCenterBounds.Contains(projectedCenter))
            {
                delta = projectedCenter - annotationCenter;
            }
            else
            {
                // Example: with a square from 0 to 100, centre (90, 50) and delta (20, 0), the
                // projected point (110, 50) clamps to (100, 50), so the delta becomes (10, 0).
                projectedCenter = _annotationCenterBounds.ClosestPointOnPolygonToPoint(projectedCenter);
                delta = projectedCenter - annotationCenter;
            }


            // make sure the annotation stays in the volume
            foreach (var handlePointInView in HandlesInView.Value.Values)
            {
                var volumeBoundsInView = Widget.Parent.VolumeBoundsInView.Value;
                // Each handle is tested with the clamped delta; one handle outside the volume
                // rejects the whole move rather than shortening it.
                if (!volumeBoundsInView.Contains(((Vector2)handlePointInView).Add(delta)))
                {
                    return new Vector2();
                }
            }

            return delta;
        }
    }
}
