using IntegerSize2 = Ok.Primitives.IntegerSize2;
namespace Valvaren.Hrs.Mpr.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Valvaren.Hrs.Common.Cache;
    using Valvaren.Hrs.Common.Control;
    using Valvaren.Hrs.Common.Dictionary.Control;
    using Valvaren.Hrs.Common.Message;
    using Valvaren.Hrs.DomainObjects;
    using Framework.Cache;
    using Valvaren.Hrs.Framework.Control;
    using Valvaren.Hrs.Framework.Message;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Framework.Primitives;
    using Valvaren.Hrs.Framework.Primitives.Presentation;
    using Valvaren.Hrs.Framework.Tools;
    using OpenGL;

    public class IntersectionOverlay :
        Overlay
    {
        enum PointConstraintMode
        {
            ClosestPointToConstrainingPolygon,
            IntersectionPointWithConstrainingPolygon,
        }

        private static readonly Tool[] _Tools =
        {
            CommonTools.Intersection,
            CommonTools.ScrollToPoint,
            CommonTools.InteractiveScrollToPoint,
        };

        /// <summary>
        /// The threshold, in millimeters, to snap the crosshair to a grab point on when the mouse is within.
        /// </summary>
        private const double _ToleranceMm = 4.0;

        /// <summary>
        /// How many pixels should the constrained <see cref="ViewSize"/> be eroded from all sides.
        /// </summary>
        private const int _ErosionInPixels = 2;

        /// <summary>
        /// The transform from the viewport to the PatientLps world coordinate system.
        /// </summary>
        private readonly IReadOnlyState<Matrix44> _viewToPatient;

        /// <summary>
        /// The transform from the viewport to the volume.
        /// </summary>
        private readonly IReadOnlyState<Matrix44> _viewToVolume;

        /// <summary>
        /// The transform from the PatientLps to the volume.
        /// </summary>
        private readonly IReadOnlyState<Matrix44> _patientToVolume;

        /// <summary>
        /// The intersection of the view plane with the original volume bounds.
        /// </summary>
        private readonly IReadOnlyState<Polygon> _volumePlaneIntersection;

        /// <summary>
        /// The intersection of the view plane with the constrained volume bounds.
        /// </summary>
        private readonly IReadOnlyState<Polygon> _constrainedVolumePlaneIntersection;

        /// <summary>
        /// The bounds of the primary <see cref="Valvaren.Hrs.Mpr.Volume"/>.
        /// </summary>
        private readonly IReadOnlyState<Bounds3> _volumeBounds;

        /// <summary>
        /// The eroded bounds of the primary <see cref="Valvaren.Hrs.Mpr.Volume"/>.
        /// </summary>
        private readonly IReadOnlyState<Bounds3> _erodedVolumeBounds;

        /// <summary>
        /// The PatientLps point of intersection.
        /// </summary>
        private readonly IReadOnlyState<Vector3> _intersectionPoint;

        /// <summary>
        /// The direction of the <see cref="Valvaren.Hrs.Mpr.OrthogonalView"/>.
        /// </summary>
        private readonly IReadOnlyState<Pair<Vector2>> _relativeViewDirection;

        /// <summary>
        /// The pixels per millimeter of the image.
        /// </summary>
        private readonly IReadOnlyState<double> _pixelsPerMM;

        /// <summary>
        /// The intersection points of the bounds of the <see cref="Valvaren.Hrs.Mpr.OrthogonalView"/>.
        /// </summary>
        private readonly IReadOnlyState<ImmutableCollection<Vector2>> _secondaryViewPlaneViewBoundIntersections;

        /// <summary>
        /// Defines the second axis or plane which indicates the location of the third plane in our FOR.
        /// </summary>
        /// <example>
        /// For an intersection of X, Y, and Z in that order this plane would represent one of the Y
        /// cross hairs and the other would be represented by an implicit constraint of _alphaAxis.
        /// </example>
        private readonly IReadOnlyState<ImmutableCollection<Vector2>> _tertiaryViewPlaneViewBoundIntersections;

        /// <summary>
        /// The point of intersection, in viewport space.
        /// </summary>
        private readonly IReadOnlyState<Vector2> _viewSpaceIntersectionPoint;

        /// <summary>
        /// Indicates if vertical crosshair is being manipulated
        /// </summary>
        private bool _verticalEnabled;

        /// <summary>
        /// Indicates if horzontal crosshair is being manipulated
        /// </summary>
        private bool _horizontalEnabled;

        /// <summary>
        /// The mode dependent requested crosshair length for the overlay.
        /// </summary>
        private readonly IReadOnlyState<CrosshairLength?> _modeRequestedCrosshairLength;

        /// <summary>
        /// The tool dependent requested crosshair length for the overlay.
        /// </summary>
        private readonly IReadWriteState<CrosshairLength?> _toolRequestedCrosshairLength;

        /// <summary>
        /// The crosshair length for the overlay derived as the mode/tool dependent requested crosshair length, overridden by the
        /// characterized crosshair length received by the overlay, defaulting to <see cref="CrosshairLength.FullView"/>.
        /// </summary>
        private readonly IReadOnlyState<CrosshairLength> _derivedCrosshairLength;

        /// <summary>
        /// The offset in viewport space between the current mouse position and the current
        /// position of the intersection.
        /// </summary>
        private Vector2 _mouseToIntersectionOffset;

        /// <summary>
        /// The bounds of the current <see cref="ViewSize"/>, eroded by <see cref="_ErosionInPixels"/>
        /// from all sides.
        /// </summary>
        private readonly IReadOnlyState<Polygon> _constrainedViewBounds;

        /// <summary>
        /// The FOR for coordinates being sent with page view requests.
        /// </summary>
        private readonly IFrameOfReference _frameOfReference;

        public IntersectionOverlay(
            IReadOnlyState<Vector3> intersectionPoint,
            IReadOnlyState<Pair<Vector2>> relativeViewDirection,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Matrix44> viewToVolume,
            IReadOnlyState<Matrix44> patientToVolume,
            IReadOnlyState<IntegerSize2> viewDimensions,
            IReadOnlyState<CrosshairLength> crosshairLength,
            IReadOnlyState<CrosshairLength?> modeRequestedCrosshairLength,
            IReadWriteState<CrosshairLength?> toolRequestedCrosshairLength,
            IReadOnlyState<Polygon> volumePlaneIntersection,
            IReadOnlyState<Polygon> constrainedVolumePlaneIntersection,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Vector2> viewSpaceIntersectionPoint,
            IReadOnlyState<ImmutableCollection<Vector2>> secondaryViewPlaneViewBoundIntersections,
            IReadOnlyState<ImmutableCollection<Vector2>> tertiaryViewPlaneViewBoundIntersections,
            IReadOnlyState<Bounds3> volumeBounds,
            IReadOnlyState<Bounds3> erodedVolumeBounds,
            IFrameOfReference frameOfReference)
            : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(intersectionPoint, nameof(intersectionPoint));
            PreconditionHelper.CheckNotNull(relativeViewDirection, nameof(relativeViewDirection));
            PreconditionHelper.CheckNotNull(viewToPatient, nameof(viewToPatient));
            PreconditionHelper.CheckNotNull(viewToVolume, nameof(viewToVolume));
            PreconditionHelper.CheckNotNull(patientToVolume, nameof(patientToVolume));
            PreconditionHelper.CheckNotNull(viewDimensions, nameof(viewDimensions));
            PreconditionHelper.CheckNotNull(modeRequestedCrosshairLength, nameof(modeRequestedCrosshairLength));
            PreconditionHelper.CheckNotNull(toolRequestedCrosshairLength, nameof(toolRequestedCrosshairLength));
            PreconditionHelper.CheckNotNull(crosshairLength, nameof(crosshairLength));
            PreconditionHelper.CheckNotNull(volumePlaneIntersection, nameof(volumePlaneIntersection));
            PreconditionHelper.CheckNotNull(constrainedVolumePlaneIntersection, nameof(constrainedVolumePlaneIntersection));
            PreconditionHelper.CheckNotNull(pixelsPerMM, nameof(pixelsPerMM));
            PreconditionHelper.CheckNotNull(viewSpaceIntersectionPoint, nameof(viewSpaceIntersectionPoint));
            // These names differ from the parameter names and match the input keys registered
            // below.
            PreconditionHelper.CheckNotNull(secondaryViewPlaneViewBoundIntersections, "handlePositionsAxisAlpha");
            PreconditionHelper.CheckNotNull(tertiaryViewPlaneViewBoundIntersections, "handlePositionsAxisBeta");
            PreconditionHelper.CheckNotNull(volumeBounds, nameof(volumeBounds));
            PreconditionHelper.CheckNotNull(erodedVolumeBounds, nameof(erodedVolumeBounds));
            PreconditionHelper.CheckNotNull(frameOfReference, nameof(frameOfReference));

            _intersectionPoint = intersectionPoint;
            _relativeViewDirection = relativeViewDirection;
            _viewToPatient = viewToPatient;
            _viewToVolume = viewToVolume;
            _patientToVolume = patientToVolume;
            _modeRequestedCrosshairLength = modeRequestedCrosshairLength;
            _toolRequestedCrosshairLength = toolRequestedCrosshairLength;
            _volumePlaneIntersection = volumePlaneIntersection;
            _constrainedVolumePlaneIntersection = constrainedVolumePlaneIntersection;
            _pixelsPerMM = pixelsPerMM;
            _volumeBounds = volumeBounds;
            _erodedVolumeBounds = erodedVolumeBounds;
            _viewSpaceIntersectionPoint = viewSpaceIntersectionPoint;
            _secondaryViewPlaneViewBoundIntersections = secondaryViewPlaneViewBoundIntersections;
            _tertiaryViewPlaneViewBoundIntersections = tertiaryViewPlaneViewBoundIntersections;
            _frameOfReference = frameOfReference;

            // Allow tool/mode requested crosshair length to override the recommended length coming in.
            _derivedCrosshairLength = new ValueWithNullableOverrides<CrosshairLength>(crosshairLength, _toolRequestedCrosshairLength, _modeRequestedCrosshairLength);

            // The view rectangle inset by _ErosionInPixels on each side. For an 800x600 view its
            // corners run from (2,2) to (798,598).
            _constrainedViewBounds = new DelegateDerivedState<IntegerSize2, Polygon>(
                ViewSize,
                vs => new Polygon(new[]
                {
                    new Vector2(_ErosionInPixels, _ErosionInPixels),
                    new Vector2(_ErosionInPixels, vs.Height - _ErosionInPixels),
                    new Vector2(vs.Width - _ErosionInPixels, vs.Height - _ErosionInPixels),
                    new Vector2(vs.Width - _ErosionInPixels, _ErosionInPixels),
                }));

            // Registered inputs presumably trigger recomputation of the drawn lines when any of
            // them changes.
            AcceptInput("DerivedCrosshairLength", _derivedCrosshairLength);
            AcceptInput("PixelsPerMM", _pixelsPerMM);
            AcceptInput("ViewSpaceIntersectionPoint", _viewSpaceIntersectionPoint);
            AcceptInput("HandlePositionsAxisAlpha", _secondaryViewPlaneViewBoundIntersections);
            AcceptInput("HandlePositionsAxisBeta", _tertiaryViewPlaneViewBoundIntersections);
        }

        /// <inheritdoc/>
        protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool)
        {
            if (tool.Id == ToolIds.Intersection)
            {
                var hitTestResults = PerformHitTests(inputEvent.Point);
                // The result is kept for OnBeginActive, which reads it as the pair [horizontal,
                // vertical].
                HitTestCookie = hitTestResults;

                SetVisibleCursor(hitTestResults[0], hitTestResults[1], true);

                return hitTestResults[0] || hitTestResults[1];
            }

            if (tool.Id == ToolIds.ScrollToPoint || tool.Id == ToolIds.InteractiveScrollToPoint)
            {
                // Scroll tools hit only when the volume slice is a valid convex polygon. The later
                // containment and clamping need that.
                if (_volumePlaneIntersection.Value.Valid)
                {
                    return _volumePlaneIntersection.Value.IsConvex;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            _horizontalEnabled = false;
            _verticalEnabled = false;

            if (tool.Id == ToolIds.Intersection)
            {
                // This relies on OnHitTestInternal having stored a two-element bool array for the
                // Intersection tool. Any other length leaves both axes disabled.
                var selections = (bool[])HitTestCookie;

                if (selections.Length == 2)
                {
                    _horizontalEnabled = selections[0];
                    _verticalEnabled = selections[1];
                }
            }
            else
            {
                _horizontalEnabled = true;
                _verticalEnabled = true;
            }

            var sendScrollToPageView = false;
            if (tool.Id == ToolIds.ScrollToPoint || tool.Id == ToolIds.InteractiveScrollToPoint)
            {
                var viewSpacePoint = ConstrainPointWithinViewData(inputEvent.Point, PointConstraintMode.ClosestPointToConstrainingPolygon);
                if (tool.Id == ToolIds.InteractiveScrollToPoint)
                {
                    SetAppropriateCrosshair(_horizontalEnabled, _verticalEnabled);
                    sendScrollToPageView = true;
                }
                MessageBroadcaster.Instance.Broadcast(new ScrollToPointMessage(
                    CreateMessageSource(),
                    _viewToPatient.Value.Transform(viewSpacePoint),
                    _frameOfReference));
                // For scroll tools the intersection jumps to the click, so there is no grab
                // offset.
                _mouseToIntersectionOffset = new Vector2();
            }
            else
            {
                // When we want the intersection tool to override cursor (AFTER hit testing). 
                SetAppropriateCrosshair(_horizontalEnabled, _verticalEnabled);

                // Set us up to move our intersection point.
                _mouseToIntersectionOffset = _viewSpaceIntersectionPoint.Value.Subtract(inputEvent.Point);
            }

            // ScrollToPoint is a one-shot click. It gets no cursor change here, and OnActive
            // ignores it.
            if (tool.Id != ToolIds.ScrollToPoint)
            {
                // Change our cursor as we wish (AFTER hit testing).
                if (PointWithinViewData(inputEvent.Point))
                {
                    SetCursor("cursor.none");
                }
                else
                {
                    SetVisibleCursor(_horizontalEnabled, _verticalEnabled, sendScrollToPageView);
                }
            }

            base.OnBeginActive(inputEvent, tool);
        }
        /// <inheritdoc/>
        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            if (tool.Id == ToolIds.ScrollToPoint)
            {
                return;
            }

            if (PointWithinViewData(inputEvent.Point))
            {
                SetCursor("cursor.none"); // Hide the pseudo cursor.
            }
            else
            {
                SetVisibleCursor(_horizontalEnabled, _verticalEnabled, true); // Swap to a pseudo cursor.
            }

            SetAppropriateCrosshair(_horizontalEnabled, _verticalEnabled);

            // The grab offset recorded in OnBeginActive is re-applied, so the crosshair keeps its
            // position relative to the mouse instead of jumping its center onto the cursor.
            var newPosition = inputEvent.Point.Add(_mouseToIntersectionOffset);

            // When only one line is grabbed, the drag offset is projected onto the other axis's
            // direction. This way only the dragged line moves, and the intersection slides along
            // the line that stays fixed.
            if (!_horizontalEnabled || !_verticalEnabled)
            {
                // Artificially constrain our new value.
                var offset = newPosition.Subtract(_viewSpaceIntersectionPoint.Value);
                var secondaryViewPlaneDirection = _relativeViewDirection.Value.First;
                var tertiaryViewPlaneDirection = _relativeViewDirection.Value.Second;

                // A horizontal grab keeps only the component along the second direction, and a
                // vertical grab keeps only the component along the first. This is the reverse of
                // the pairing used for the hit test and cursor.
                if (_horizontalEnabled)
                {
                    // Only use the component on the tertiary view plane axis.
                    var tertiaryViewPlaneNormalLength = offset.DotProduct(tertiaryViewPlaneDirection);
                    var vectorOnTertiaryViewPlaneNormal = tertiaryViewPlaneDirection.ScalarMultiply(tertiaryViewPlaneNormalLength);
                    newPosition = _viewSpaceIntersectionPoint.Value.Add(vectorOnTertiaryViewPlaneNormal);
                }
                else if (_verticalEnabled)
                {
                    // Only use the component on the secondary view plane axis.
                    var secondaryViewPlaneNormalLength = offset.DotProduct(secondaryViewPlaneDirection);
                    var vectorOnSecondaryViewPlaneNormal = secondaryViewPlaneDirection.ScalarMultiply(secondaryViewPlaneNormalLength);
                    newPosition = _viewSpaceIntersectionPoint.Value.Add(vectorOnSecondaryViewPlaneNormal);
                }
            }

            // A single-axis drag must not leave its projected line, so it is clipped along that
            // line rather than snapped to the nearest polygon point.
            var viewSpacePoint = ConstrainPointWithinViewData(newPosition, _horizontalEnabled && _verticalEnabled
                ? PointConstraintMode.ClosestPointToConstrainingPolygon
                : PointConstraintMode.IntersectionPointWithConstrainingPolygon);

            if (tool.Id == ToolIds.InteractiveScrollToPoint)
            {
                MessageBroadcaster.Instance.Broadcast(new ScrollToPointMessage(
                    CreateMessageSource(),
                    _viewToPatient.Value.Transform(viewSpacePoint),
                    _frameOfReference));
            }
            else
            {
                MessageBroadcaster.Instance.Broadcast(new MovePointOfInterestMessage(
                    CreateMessageSource(),
                    _viewToPatient.Value.Transform(viewSpacePoint),
                    _frameOfReference));
            }
        }

        /// <inheritdoc/>
        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            if (tool.Id != ToolIds.ScrollToPoint)
            {
                // The tool-requested length is cleared on release, so the derived length falls
                // back to the mode or characterized value. ScrollToPoint never set it in
                // OnBeginActive.
                _toolRequestedCrosshairLength.Value = null;
            }
            base.OnEndActive(inputEvent, tool);
        }

        /// <inheritdoc/>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            var drawLists = new List<IDrawList>();

            var drawList = new DrawList(nameof(IntersectionOverlay), Emphasis.None);
            drawLists.Add(drawList);

            var pointsOnView = new List<Vector2>();
            pointsOnView.AddRange(_secondaryViewPlaneViewBoundIntersections.Value);
            pointsOnView.AddRange(_tertiaryViewPlaneViewBoundIntersections.Value);

            // Each bound point gives one segment from the intersection. Empty collections draw
            // nothing.
            var linesToDraw = MakeLines(_viewSpaceIntersectionPoint.Value, pointsOnView);

            foreach (var line in linesToDraw)
            {
                // Segments are shortened here in the same way as in HitTestForLine, so what is
                // drawn matches what can be grabbed.
                var lineAdjusted = IntersectionLineHelpers.AdjustLineLengthForCrosshairLength(line, _derivedCrosshairLength.Value, _pixelsPerMM.Value);
                drawList.Add(new Line(lineAdjusted.Start, lineAdjusted.End, HrsPens.Crosshairs));
            }

            value = new ImmutableCollection<IDrawList>(drawLists);
            return true;
        }

        /// <summary>
        /// Creates the lines radiating out from a central intersection point given a set of
        /// points around our view.
        /// </summary>
        /// <param name="intersectionPoint">The central intersection point.</param>
        /// <param name="points">The points around our view.</param>
        /// <returns>The lines radiating out from the intersection point.</returns>
        private static IEnumerable<Line2> MakeLines(Vector2 intersectionPoint, IEnumerable<Vector2> points)
        {
            return points.Select(x => new Line2(intersectionPoint, x));
        }

        /// <summary>
        /// Performs the hit tests along two axis.
        /// </summary>
        /// <param name="mousePoint">The mouse position.</param>
        /// <returns>Whether we hit the horizontal, vertical, both or neither (single axis).</returns>
        private bool[] PerformHitTests(Vector2 mousePoint)
        {
            var handlePosition = _viewSpaceIntersectionPoint.Value;

            var distanceFromHandle = handlePosition.Distance(mousePoint);
            // The millimeter tolerance is converted to pixels. For example, 4 mm at 2.5 px/mm
            // gives 10 px.
            var lineThickness = _pixelsPerMM.Value * _ToleranceMm; // The tolerance in pixels, not mm.
            // Near the center both lines are grabbed together, so the handle moves freely.
            if (distanceFromHandle < lineThickness)
            {
                return new[]
                {
                    true, true
                };
            }

            var secondaryViewPlaneDirection = _relativeViewDirection.Value.First; // Direction of secondary view plane axis.
            var tertiaryViewPlaneDirection = _relativeViewDirection.Value.Second; // Direction of tertiary view plane axis.
            var alphaLines = MakeLines(handlePosition, _secondaryViewPlaneViewBoundIntersections.Value);
            var betaLines = MakeLines(handlePosition, _tertiaryViewPlaneViewBoundIntersections.Value);

            var hitTestResultAlpha = HitTestForLine(secondaryViewPlaneDirection, mousePoint, lineThickness, alphaLines);
            var hitTestResultBeta = HitTestForLine(tertiaryViewPlaneDirection, mousePoint, lineThickness, betaLines);

            return new[]
            {
                hitTestResultAlpha,
                hitTestResultBeta
            };
        }

        private void SetVisibleCursor(bool horizontal, bool vertical, bool showIntersectionAll)
        {
            // showIntersectionAll is false during hit testing over both lines, so no special
            // cursor appears until the drag begins.
            if (horizontal && vertical)
            {
                SetCursor(showIntersectionAll ? "cursor.intersection.all" : "cursor.none");
                return;
            }

            if (horizontal || vertical)
            {
                // Horizontal uses the first direction and vertical the second. The cursor arrow
                // follows the angle of that direction to the x axis.
                var direction = horizontal ? _relativeViewDirection.Value.First : _relativeViewDirection.Value.Second;

                var angle = Valvaren.Hrs.Helpers.RadiansToDegrees(Vector2.SignedAngleInRadians(direction, new Vector2(1, 0)));

                // Note: these cutoffs are adjusted to allow for a bias in the cursor instead of
                //       symmetric regions.
                if ((angle > 22.5 && angle <= 67.5) ||
                    (angle > -157.5 && angle <= -112.5))
                {
                    SetCursor("cursor.intersection.nwse");
                }
                else if ((Math.Abs(angle) > 67.5 && Math.Abs(angle) <= 112.5))
                {
                    SetCursor("cursor.intersection.we");
                }
                else if ((angle > 112.5 && angle <= 157.5) ||
                    (angle > -67.5 && angle <= -22.5))
                {
                    SetCursor("cursor.intersection.nesw");
                }
                else
                {
                    SetCursor("cursor.intersection.ns");
                }
            }
            else
            {
                SetCursor("cursor.default");
            }
        }

        /// <summary>
        /// Sets the appropraite crosshair length given horizontal, vertical or all crosshairs.
        /// </summary>
        /// <param name="horizontalEnabled">Whether the horizontal crosshair is requested.</param>
        /// <param name="verticalEnabled">Whether the vertical crosshair is requested.</param>
        private void SetAppropriateCrosshair(bool horizontalEnabled, bool verticalEnabled)
        {
            if (horizontalEnabled && verticalEnabled)
            {
                _toolRequestedCrosshairLength.Value = CrosshairLength.Normal;
            }
            else
            {
                _toolRequestedCrosshairLength.Value = CrosshairLength.Long;
            }
        }

        /// <summary>
        /// Performs the hit test for a single axis given a direction of intersection intercept
        /// normal, a mouse position and a set of lines to test against.
        /// </summary>
        /// <param name="lineDirection">The line normal direction of the corresponding lines.</param>
        /// <param name="mousePoint">The mouse position in viewport coordinates.</param>
        /// <param name="lineThickness">The thickness in pixels the mouse can fall within to be successfully hit testing.</param>
        /// <param name="linesToDraw">The lines that are being hit tested over.</param>
        /// <returns>Whether or not the mouse is within tolerance of a valid line.</returns>
        private bool HitTestForLine(Vector2 lineDirection, Vector2 mousePoint, double lineThickness, IEnumerable<Line2> linesToDraw)
        {
            // A zero-length direction has no axis to test against, so that line cannot be grabbed.
            if (!lineDirection.CanNormalize())
            {
                return false;
            }

            var currentCrosshairLength = _derivedCrosshairLength.Value;

            // Short crosshairs are tested against their shortened segments and their start points.
            // All other lengths use an infinite line through the intersection.
            if (currentCrosshairLength == CrosshairLength.Short)
            {
                foreach (var line in linesToDraw)
                {
                    var lineAdjusted = IntersectionLineHelpers.AdjustLineLengthForCrosshairLength(line, currentCrosshairLength, _pixelsPerMM.Value);

                    // Find the shortest distance from the line to the mouse point.
                    var distance = lineAdjusted.ShortestDistanceToPoint(mousePoint);

                    // Since we draw a little segment up to the intersection point let's add a separate
                    // check to the intersection point to give the user a little bit better to grab on to.
                    var distanceStartPointToMouse = lineAdjusted.Start.Distance(mousePoint);

                    if (distance < lineThickness || distanceStartPointToMouse < lineThickness)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Create a unit direction.
                var normDirection = lineDirection.Normalize();

                // Create a perpendicular direction to our view direction.
                var rotatedNormDirection = new Vector2(-normDirection.Y, normDirection.X);

                var mouseNormal = _viewSpaceIntersectionPoint.Value.Subtract(mousePoint);

                // Find how parallel the two segments are (mouse-to-intersection) a near zero value implies the two segments are parallel indicating a near width zero offset from the line.
                var mousePositionAlongOrthogonalVector = Math.Abs(rotatedNormDirection.DotProduct(mouseNormal));

                return mousePositionAlongOrthogonalVector <= lineThickness;
            }

            return false;
        }

        /// <summary>
        /// Determines whether or not a point is within the underlying data set.
        /// </summary>
        /// <param name="point">The point in viewport space.</param>
        /// <returns>Whether or not the specified point is within the data.</returns>
        private bool PointWithinViewData(Vector2 point)
        {
            var volumePlaneIntersection = _volumePlaneIntersection.Value;
            // Non-convex or invalid slices count as outside, so the pseudo cursor is shown there.
            if (volumePlaneIntersection.Valid && volumePlaneIntersection.IsConvex)
            {
                return _volumePlaneIntersection.Value.Contains(point);
            }

            return false;
        }

        /// <summary>
        /// Keeps a viewport point inside the view eroded by _ErosionInPixels, by moving it along
        /// the line from the current intersection.
        /// </summary>
        private Vector3 ConstrainPointToView(Vector3 point)
        {
            var viewSize = ViewSize.Value;
            var displayAreaBounds = new Bounds2(viewSize);
            var viewPolygon = _constrainedViewBounds.Value;
            var intersection = _viewSpaceIntersectionPoint.Value;

            // If the current intersection is off screen, or the eroded view polygon is not usable,
            // the point is returned unchanged. The clamp below casts a line from the intersection,
            // so that line must start inside the view.
            if (!displayAreaBounds.Contains(intersection, Valvaren.Hrs.Helpers.DoubleEpsilon) ||
                !viewPolygon.Valid || !viewPolygon.IsConvex)
            {
                return point;
            }

            // The Vector3 is cast to Vector2 here, so any depth component is dropped. The result
            // is rebuilt with a depth of 0.
            var lineToPoint = new Line2(intersection, (Vector2)point);

            // The end of the clipped segment is where the line from the intersection leaves the
            // eroded view. A null result, meaning no crossing, leaves the point unchanged.
            var intersectionWithView = viewPolygon.Intersection(lineToPoint);

            if (intersectionWithView != null)
            {
                return new Vector3(intersectionWithView.Value.End, 0);
            }

            return point;
        }

        /// <summary>
        /// Constrains a given point within the underlying data set.
        /// </summary>
        /// <param name="point">The point in viewport space.</param>
        /// <param name="pointConstrainMode">What mode is to be used to constrain the point</param>
        /// <returns>The constrained point in viweport space.</returns>
        private Vector3 ConstrainPointWithinViewData(Vector2 point, PointConstraintMode pointConstrainMode)
        {
            var volumePlaneIntersection = _volumePlaneIntersection.Value;
            var constrainedVolumePlaneIntersection = _constrainedVolumePlaneIntersection.Value;
            var constrainedViewBounds = _constrainedViewBounds.Value;

            // A helper method to ensure the point is constrained within the view bounds
            if (!volumePlaneIntersection.Valid || !volumePlaneIntersection.IsConvex ||
                !constrainedViewBounds.Valid || !constrainedViewBounds.IsConvex)
            {
                return ConstrainPointToView(point);
            }

            // Handle the easiest and most common case - there is no volume constraint in effect
            if (!constrainedVolumePlaneIntersection.Valid || !constrainedVolumePlaneIntersection.IsConvex)
            {
                // Only constrain the point to the volume if the mouse point or the view space intersection are inside the volume plane intersection
                if (volumePlaneIntersection.Contains(_viewSpaceIntersectionPoint.Value) ||
                    volumePlaneIntersection.Contains(point))
                {
                    var result = point;

                    if (!volumePlaneIntersection.Contains(point))
                    {
                        result = volumePlaneIntersection.ClosestPointOnPolygonToPoint(point);
                    }

                    // The point is clamped in volume space against the eroded bounds, then mapped
                    // back with the inverse transform. This keeps it a little inside the volume
                    // along every axis, including depth, which the 2D polygon cannot bound.
                    var viewSpacePoint = _viewToVolume.Value.Transform((Vector3)result);
                    var constrainedPoint = _erodedVolumeBounds.Value.Clamp(viewSpacePoint);
                    return _viewToVolume.Value.Invert().Transform(constrainedPoint);
                }

                // Otherwise, constrain it to the view bounds or the layout space outside of the view
                return ConstrainPointToView(point);
            }

            // Determine the intersection of the erroded constrained volume with the interior of the view (erroded)
            var constrainedBounds = constrainedVolumePlaneIntersection.Intersection(constrainedViewBounds);

            // If the point we are trying to contrain it within (mouse pointer or view space intersection point) is inside the constraint volume, then just
            // clamp it to the view bounds
            if (constrainedVolumePlaneIntersection.Contains(point))
            {
                return ConstrainPointToView(point);
            }

            // Test to see if the intersection point is outside the _actual_ bounds, and clamp it to the view 
            // bounds if so.
            var bounds = _volumeBounds.Value;
            var intersectionPoint = _patientToVolume.Value.Transform(_intersectionPoint.Value);
            if (!bounds.Contains(intersectionPoint))
            {
                return ConstrainPointToView(point);
            }

            // Single-axis drags use this mode: the point is moved to where the line from the
            // current intersection toward it crosses the constrained polygon, so the one axis
            // being dragged stays fixed. If that line does not cross the polygon, the closest
            // point on the polygon is used instead.
            if (pointConstrainMode == PointConstraintMode.IntersectionPointWithConstrainingPolygon)
            {
                var lineToTest = new Line2(_viewSpaceIntersectionPoint.Value, point);
                var intersection = constrainedVolumePlaneIntersection.Intersection(lineToTest);
                return intersection != null
                    ? (Vector3)intersection.Value.End
                    : (Vector3)constrainedVolumePlaneIntersection.ClosestPointOnPolygonToPoint(point);
            }

            // Two-axis drags and clicks use this mode. The closest point on the
            // constrained-volume-and-view polygon is used only while the current intersection lies
            // inside it; otherwise the constrained volume polygon alone is used, so the crosshair
            // can still move back into it.
            if (pointConstrainMode == PointConstraintMode.ClosestPointToConstrainingPolygon)
            {
                return constrainedBounds.Valid &&
                                  constrainedBounds.IsConvex &&
                                  constrainedBounds.Contains(_viewSpaceIntersectionPoint.Value)
                    ? (Vector3)constrainedBounds.ClosestPointOnPolygonToPoint(point)
                    : (Vector3)constrainedVolumePlaneIntersection.ClosestPointOnPolygonToPoint(point);
            }

            // Reached only if a new PointConstraintMode value is added without a branch above;
            // every current mode returns earlier.
            throw new ArgumentException("Unknown constraint" + pointConstrainMode);
        }
    }
}
