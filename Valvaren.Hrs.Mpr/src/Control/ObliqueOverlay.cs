/*
 * Draws short arc handles where the secondary and tertiary plane lines meet the view edges, and
 * lets the user drag one of them to rotate the oblique plane about the crosshair intersection. The
 * handle positions are derived from the two edge-intersection lists and the view-space
 * intersection point, and each handle is pulled in toward that point. Those positions, the
 * intersection point and a show-handles flag are registered as inputs, and TryDoComputation reads
 * all three to draw the arcs. Hit testing looks for a short line laid across each handle. A drag
 * turns each mouse move into a signed angle around the intersection and broadcasts a
 * SetObliqueAngleMessage. When the drag ends, the crosshair request is cleared, the handles are
 * shown again, and a pointer released outside the view is moved back near a handle.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Mpr.Transform;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Mpr.Control {
    public class ObliqueOverlay : Overlay {
        /// <summary>
        /// This is the only tool handed to the base constructor.
        /// </summary>
        private static readonly Tool[] _Tools =
        {
            CommonTools.Oblique
        };

        /// <summary>
        /// Radius of each handle arc before it is multiplied by ViewSizeScale; TryDoComputation
        /// places the arc so that it passes through the handle point.
        /// </summary>
        private const double _HandleRadius = 125.0;
        /// <summary>
        /// Half length, before ViewSizeScale, of the hit-test segment laid across each handle.
        /// </summary>
        private const int _HandleHitTestLineHalfLength = 35;
        /// <summary>
        /// Handles sit this far inside the points where the plane lines meet the view edge. A line
        /// must be longer than twice this distance to get a handle at all.
        /// </summary>
        private const int _HandleDistFromEdge = 10;
        /// <summary>
        /// Hit-test tolerance in millimetres, converted to pixels with _pixelsPerMM. For example,
        /// at 3 pixels per mm the tolerance is 12 pixels.
        /// </summary>
        private const double _HitTestLineProximityMm = 4.0;

        /// <summary>
        /// Set to false for the length of a drag and back to true when it ends; when it is false,
        /// TryDoComputation returns an empty draw list.
        /// </summary>
        private readonly IReadWriteState<bool> _showHandles;
        private readonly IReadOnlyState<Matrix44> _patientToView;
        private readonly IReadOnlyState<Vector3> _intersectionPoint;
        private readonly string _frameOfReferenceId;

        private readonly IReadOnlyState<ImmutableCollection<Vector2>> _handlePositions;
        private readonly IReadOnlyState<Vector2> _viewSpaceIntersectionPoint;
        /// <summary>
        /// Set to Invisible while a drag is under way and to null when it ends.
        /// </summary>
        private readonly IReadWriteState<CrosshairLength?> _toolRequestedCrosshairLength;
        private readonly IReadOnlyState<double> _pixelsPerMM;
        private readonly IReadOnlyState<Matrix44> _patientRotation;
        private readonly IReadOnlyState<double> _imageRotation;
        private readonly IReadOnlyState<Orientation> _primaryOrientation;

        public ObliqueOverlay(
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Vector3> intersectionPoint,
            IReadOnlyState<Vector2> viewSpaceIntersectionPoint,
            IReadOnlyState<ImmutableCollection<Vector2>> secondaryViewPlaneViewBoundIntersections,
            IReadOnlyState<ImmutableCollection<Vector2>> tertiaryViewPlaneViewBoundIntersections,
            IReadWriteState<CrosshairLength?> toolRequestedCrosshairLength,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientRotation,
            IReadOnlyState<double> imageRotation,
            IReadOnlyState<Orientation> primaryOrientation,
            string frameOfReferenceId) : base(_Tools) {
            PreconditionHelper.CheckNotNull(patientToView, "patientToView");
            PreconditionHelper.CheckNotNull(intersectionPoint, "intersectionPoint");
            PreconditionHelper.CheckNotNull(viewSpaceIntersectionPoint, "viewSpaceIntersectionPoint");
            PreconditionHelper.CheckNotNull(secondaryViewPlaneViewBoundIntersections, "secondaryViewPlaneViewBoundIntersections");
            PreconditionHelper.CheckNotNull(tertiaryViewPlaneViewBoundIntersections, "tertiaryViewPlaneViewBoundIntersections");
            PreconditionHelper.CheckNotNull(toolRequestedCrosshairLength, "toolRequestedCrosshairLength");
            PreconditionHelper.CheckNotNull(pixelsPerMM, "pixelsPerMM");
            PreconditionHelper.CheckNotNull(patientRotation, "patientRotation");
            PreconditionHelper.CheckNotNull(imageRotation, "imageRotation");
            PreconditionHelper.CheckNotNull(primaryOrientation, "primaryOrientation");

            // An empty id is rejected with the same ArgumentNullException as a null one.
            if (String.IsNullOrEmpty(frameOfReferenceId)) {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            _patientToView = patientToView;
            _intersectionPoint = intersectionPoint;
            _viewSpaceIntersectionPoint = viewSpaceIntersectionPoint;
            _toolRequestedCrosshairLength = toolRequestedCrosshairLength;
            _pixelsPerMM = pixelsPerMM;
            _patientRotation = patientRotation;
            _frameOfReferenceId = frameOfReferenceId;
            _imageRotation = imageRotation;
            _primaryOrientation = primaryOrientation;

            // Joins both lists into one, with the secondary points first and the tertiary points
            // after them; only the handle positions below use the result.
            DelegateDerivedState<ImmutableCollection<Vector2>, ImmutableCollection<Vector2>, ImmutableCollection<Vector2>> combinedViewPlaneViewBoundIntersections =
                DelegateDerivedState.Create(
                    secondaryViewPlaneViewBoundIntersections,
                    tertiaryViewPlaneViewBoundIntersections,
                    (secondaryIntersections, tertiaryIntersections) => {
                        List<Vector2> intersections = new List<Vector2>();

                        intersections.AddRange(secondaryIntersections);
                        intersections.AddRange(tertiaryIntersections);

                        return ImmutableCollection.Create<Vector2>(intersections);
                    });

            // Moves each edge point 10 units toward the intersection and drops any edge point that
            // is 20 units or closer to it; see InsetHandlePositions.
            _handlePositions =
                DelegateDerivedState.Create<ImmutableCollection<Vector2>, Vector2, ImmutableCollection<Vector2>>(
                    combinedViewPlaneViewBoundIntersections,
                    viewSpaceIntersectionPoint,
                    (boundIntersections, intersection) => {
                        return
                            InsetHandlePositions(
                                boundIntersections,
                                intersection,
                                _HandleDistFromEdge);
                    });

            // Registered as inputs together with the show-handles flag below, because
            // TryDoComputation reads all three.
            AcceptInput("ViewSpaceIntersectionPoint", _viewSpaceIntersectionPoint);
            AcceptInput("HandlePositions", _handlePositions);

            // Handles are visible until the first drag begins.
            _showHandles = new ReadWriteState<bool>(true);

            AcceptInput("ShowHandles", _showHandles);
        }

        protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool) {
            double proximityThreshold = _pixelsPerMM.Value * _HitTestLineProximityMm;
            double handleHalfLength = _HandleHitTestLineHalfLength * ViewSizeScale();

            // The first handle within the tolerance claims the event, sets the oblique cursor and
            // returns true; if no handle is close enough, the method returns false.
            foreach (Vector2 handlePosition in _handlePositions.Value) {
                // The vector from the intersection to a handle is never zero, because
                // InsetHandlePositions keeps every handle more than 10 units from the
                // intersection. So Normalize always has a direction here.
                Vector2 normalizedHandleVector =
                    (handlePosition - _viewSpaceIntersectionPoint.Value)
                       .Normalize();

                // The hit segment runs perpendicular to the plane line, so it crosses that line at
                // the handle.
                Vector2 handleHalfVector =
                    normalizedHandleVector
                        .Perpendicular()
                        .ScalarMultiply(handleHalfLength);

                Line2 lineAtHandle =
                    new Line2(
                        handlePosition + handleHalfVector,
                        handlePosition - handleHalfVector);

                if (lineAtHandle.ShortestDistanceToPoint(inputEvent.Point) < proximityThreshold) {
                    SetCursor("cursor.oblique");

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The crosshair and handles are hidden before the base class begins the drag.
        /// </summary>
        protected override void OnBeginActive(InputEvent inputEvent, Tool tool) {
            _toolRequestedCrosshairLength.Value = CrosshairLength.Invisible;
            _showHandles.Value = false;

            base.OnBeginActive(inputEvent, tool);
        }

        protected override void OnActive(InputEvent inputEvent, Tool tool) {
            Vector2 intersection = _viewSpaceIntersectionPoint.Value;
            // Both mouse points are taken relative to the intersection, so the angle between them
            // is the rotation swept around it.
            Vector2 prev = PreviousMousePoint.Subtract(intersection);
            Vector2 curr = inputEvent.Point.Subtract(intersection);

            // If either point lies exactly on the intersection, it has no direction, and this
            // mouse move is ignored.
            if (!prev.CanNormalize() || !curr.CanNormalize()) {
                return;
            }

            double angle = Vector2.SignedAngleInRadians(
                prev.Normalize(),
                curr.Normalize());

            // The patient rotation is turned by the negated angle about the 3D intersection point,
            // while the image rotation below is advanced by the positive angle. Both values travel
            // in one message.
            Matrix44 newPatientRotation =
                MprTransformManager.ComputePatientRotationAboutPoint(
                    -angle,
                    _intersectionPoint.Value,
                    _patientRotation.Value,
                    _patientToView.Value,
                    _intersectionPoint.Value);

            // The message also carries the frame-of-reference id and the current primary
            // orientation. None of this overlay's own states is written here.
            MessageBroadcaster.Instance.Broadcast(
                new SetObliqueAngleMessage(
                    CreateMessageSource(),
                    _frameOfReferenceId,
                    newPatientRotation,
                    _imageRotation.Value + angle,
                    _primaryOrientation.Value));

            SetCursor("cursor.oblique");
            // Setting this again on every move keeps the crosshair hidden for the whole drag.
            _toolRequestedCrosshairLength.Value = CrosshairLength.Invisible;
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool) {
            // Null withdraws the request that was made during the drag.
            _toolRequestedCrosshairLength.Value = null;
            _showHandles.Value = true;

            // The pointer is moved only when the button is released outside the view.
            if (IsPointOutsideView(inputEvent.Point, ViewSize.Value)) {
                Vector2 intersection = _viewSpaceIntersectionPoint.Value;
                Vector2 eventRelativeToIntersection = inputEvent.Point - intersection;

                // Keeps the handles whose direction is within 45 degrees of the release point's
                // direction, sorts them by descending angle, and so leaves the closest one last.
                // For example, handles 30 and 10 degrees off give the order 30, 10, and Last picks
                // the 10-degree handle.
                Vector2[] handlePositions =
                    _handlePositions
                        .Value
                        .Select(
                            handle => new {
                                Angle =
                                    Math.Abs(
                                        Vector2.SignedAngleInRadians(
                                            eventRelativeToIntersection,
                                            handle - intersection)),
                                Handle = handle
                            })
                        .Where(x => x.Angle < Math.PI / 4.0)
                        .OrderByDescending(x => x.Angle)
                        .Select(x => x.Handle)
                        .ToArray();

                if (handlePositions.Any()) {
                    MoveMouse(handlePositions.Last());
                }
                else {
                    // If no handle is close enough in direction, the pointer goes to the nearest
                    // point on the border of the view rectangle.
                    IntegerSize2 viewSize = ViewSize.Value;
                    Polygon viewPolygon = new Polygon(
                        new Vector2[] {
                            new Vector2(0, 0),
                            new Vector2(0, viewSize.Height),
                            new Vector2(viewSize.Width, viewSize.Height),
                            new Vector2(viewSize.Width, 0)
                        });

                    MoveMouse(viewPolygon.ClosestPointOnPolygonToPoint(inputEvent.Point));
                }
            }

            base.OnEndActive(inputEvent, tool);
        }

        /// <summary>
        /// Returns true in both branches. When handles are shown, the result is one low-emphasis
        /// draw list holding one arc per handle; when they are hidden, it is an empty collection.
        /// </summary>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value) {
            Vector2 intersection = _viewSpaceIntersectionPoint.Value;
            ImmutableCollection<Vector2> handlePositions = _handlePositions.Value;

            if (_showHandles.Value) {
                List<IDrawList> result = new List<IDrawList>();

                DrawList drawList = new DrawList("ObliqueOverlay", Emphasis.Low);
                result.Add(drawList);

                foreach (Vector2 handlePosition in handlePositions) {
                    Vector2 relativeToIntersection =
                        handlePosition - intersection;

                    double polarAngle =
                        relativeToIntersection.PolarAngle();

                    double handleRadius =
                        _HandleRadius * ViewSizeScale();

                    // The arc centre lies one radius back from the handle toward the intersection,
                    // so the arc passes through the handle. For example, with a radius of 125 and
                    // a handle 300 to the right, the centre is 175 to the right.
                    Vector2 negatedNormalizedVector =
                        relativeToIntersection.Normalize().Negate().ScalarMultiply(handleRadius);

                    Vector2 arcCenter =
                        intersection + relativeToIntersection + negatedNormalizedVector;

                    // The arc's origin is the top-left corner of the circle's bounding square,
                    // which has a side of twice the radius.
                    Vector2 origin =
                        arcCenter - new Vector2(handleRadius, handleRadius);

                    // The start angle is π/15 (12 degrees) before the handle's polar angle. The
                    // value passed as the sweep is the polar angle plus π/15.
                    double startAngle =
                        polarAngle - Math.PI / 15.0;
                    
                    double sweepAngle =
                        polarAngle + Math.PI / 15.0;
                    
                    Size2 size =
                        new Size2(handleRadius * 2, handleRadius * 2);

                    drawList.Add(new Arc(startAngle, sweepAngle, origin, size, HrsPens.Crosshairs));
                }

                value = new ImmutableCollection<IDrawList>(result);
                return true;
            }
            else {
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }
        }

        /// <summary>
        /// For each edge point at distance d from the intersection, a handle is added at distance d
        /// minus the inset, in the same direction, but only when d is greater than twice the inset.
        /// With an inset of 10, d = 100 gives a handle at 90, while d = 15 or d = 20 gives no
        /// handle. The output keeps the input order.
        /// </summary>
        private static ImmutableCollection<Vector2> InsetHandlePositions(
            IEnumerable<Vector2> viewBoundIntersections,
            Vector2 intersection,
            double distanceFromEdge) {
            List<Vector2> results = new List<Vector2>();

            foreach (Vector2 boundIntersection in viewBoundIntersections) {
                Vector2 vector = boundIntersection - intersection;
                double magnitude = vector.Magnitude();

                if (magnitude - 2 * distanceFromEdge > 0) {
                    double insetMagnitude = magnitude - distanceFromEdge;
                    results.Add(intersection + vector.Normalize().ScalarMultiply(insetMagnitude));
                }
            }

            return ImmutableCollection.Create(results);
        }
    }
}
