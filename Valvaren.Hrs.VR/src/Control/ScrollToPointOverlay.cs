/*
 * Turns a click in a volume view into a patient-space point and draws a crosshair at the current
 * point. A press runs ScrollToPoint, which hit-tests the volume under the cursor with one of two
 * hit-test services, chosen by display type. It then changes the hit from volume space to patient
 * space and broadcasts it with this view's frame of reference. Drawing is separate:
 * TryDoComputation reads the shared scroll-to-point location, which this class can only read. It
 * places the crosshair with the patient-to-view transform and pixel density.
 */
using System;

using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Common.Message;

namespace Valvaren.Hrs.VR.Control
{
    /// <summary>
    /// Click-to-point tool: hit-tests the volume under the cursor, broadcasts the patient-space
    /// location, and draws a crosshair at the current point.
    /// </summary>
    public class ScrollToPointOverlay : Overlay
    {
        /// <summary>
        /// ScrollToPoint is the only tool, and it is handed to the base Overlay so that the input
        /// handlers below receive it.
        /// </summary>
        private static readonly Tool[] _Tools = { CommonTools.ScrollToPoint };

        /// <summary>
        /// Used for every display type other than SVR; _hitTestSvr serves SVR.
        /// </summary>
        private readonly IHitTestIp _hitTestIp;
        private readonly IHitTestVr _hitTestSvr;
        private readonly IReadOnlyState<VRDisplayType> _displayType;
        private readonly IReadOnlyState<PatientSpaceLocation> _scrollToPointLocation;
        private readonly IReadOnlyState<Matrix44> _volumeToViewTransform;
        private readonly IReadOnlyState<Matrix44> _volumeToPatientTransform;
        private readonly IReadOnlyState<Matrix44> _patientToViewTransform;
        private readonly IReadOnlyState<double> _pixelsPerMM;
        private readonly IReadOnlyState<IntensityTransform> _intensityTransform;
        /// <summary>
        /// Unlike the other inputs, this range can be invalid, so it is read with TryGetValue and a
        /// failed read cancels the pick.
        /// </summary>
        private readonly IInvalidatingReadOnlyState<Range> _imageDataValueRange;
        private readonly IReadOnlyState<Bounds3> _volumeBoundsInVolumeSpace;
        private readonly IReadOnlyState<Bounds3> _clippedVolumeBoundsInVolumeSpace;
        private readonly IReadOnlyState<bool> _doInvertedBodySegmentation;
        private readonly IReadOnlyState<bool> _doBoneSegmentation;
        private readonly IReadOnlyState<bool> _showBodyDomainOnly;
        private readonly IReadOnlyState<double> _boneDomainOpacity;
        private readonly IReadOnlyState<ImmutableCollection<UserSculptAction>> _sculptDomain;
        /// <summary>
        /// Has two jobs: it tags each broadcast location, and it is compared with incoming
        /// locations to decide whether the crosshair is drawn.
        /// </summary>
        private readonly IFrameOfReference _frameOfReference;

        /// <summary>
        /// Each argument is passed to PreconditionHelper.CheckNotNull before any field is assigned,
        /// so a null is caught before the overlay keeps any state.
        /// </summary>
        public ScrollToPointOverlay(IHitTestIp hitTestIp,
            IHitTestVr hitTestVr,
            IReadOnlyState<VRDisplayType> displayType,
            IReadOnlyState<PatientSpaceLocation> scrollToPointLocation,
            IReadOnlyState<Matrix44> volumeToViewTransform,
            IReadOnlyState<Matrix44> volumeToPatientTransform,
            IReadOnlyState<Matrix44> patientToViewTransform,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<IntensityTransform> intensityTransform,
            IInvalidatingReadOnlyState<Range> imageDataValueRange,
            IReadOnlyState<Bounds3> volumeBoundsInVolumeSpace,
            IReadOnlyState<Bounds3> clippedVolumeBoundsInVolumeSpace,
            IReadOnlyState<bool> doInvertedBodySegmentation,
            IReadOnlyState<bool> doBoneSegmentation,
            IReadOnlyState<bool> showBodyDomainOnly,
            IReadOnlyState<double> boneDomainOpacity,
            IReadOnlyState<ImmutableCollection<UserSculptAction>> sculptDomain,
            IFrameOfReference frameOfReference)
            : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(hitTestIp, nameof(hitTestIp));
            PreconditionHelper.CheckNotNull(hitTestVr, nameof(hitTestVr));
            PreconditionHelper.CheckNotNull(displayType, nameof(displayType));
            PreconditionHelper.CheckNotNull(scrollToPointLocation, nameof(scrollToPointLocation));
            PreconditionHelper.CheckNotNull(volumeToViewTransform, nameof(volumeToViewTransform));
            PreconditionHelper.CheckNotNull(volumeToPatientTransform, nameof(volumeToPatientTransform));
            PreconditionHelper.CheckNotNull(patientToViewTransform, nameof(patientToViewTransform));
            PreconditionHelper.CheckNotNull(pixelsPerMM, nameof(pixelsPerMM));
            PreconditionHelper.CheckNotNull(intensityTransform, nameof(intensityTransform));
            PreconditionHelper.CheckNotNull(imageDataValueRange, nameof(imageDataValueRange));
            PreconditionHelper.CheckNotNull(volumeBoundsInVolumeSpace, nameof(volumeBoundsInVolumeSpace));
            PreconditionHelper.CheckNotNull(clippedVolumeBoundsInVolumeSpace, nameof(clippedVolumeBoundsInVolumeSpace));
            PreconditionHelper.CheckNotNull(doInvertedBodySegmentation, nameof(doInvertedBodySegmentation));
            PreconditionHelper.CheckNotNull(doBoneSegmentation, nameof(doBoneSegmentation));
            PreconditionHelper.CheckNotNull(showBodyDomainOnly, nameof(showBodyDomainOnly));
            PreconditionHelper.CheckNotNull(boneDomainOpacity, nameof(boneDomainOpacity));
            PreconditionHelper.CheckNotNull(sculptDomain, nameof(sculptDomain));
            PreconditionHelper.CheckNotNull(frameOfReference, nameof(frameOfReference));
            _hitTestIp = hitTestIp;
            _hitTestSvr = hitTestVr;
            _displayType = displayType;
            _scrollToPointLocation = scrollToPointLocation;
            _volumeToViewTransform = volumeToViewTransform;
            _volumeToPatientTransform = volumeToPatientTransform;
            _patientToViewTransform = patientToViewTransform;
            _pixelsPerMM = pixelsPerMM;
            _intensityTransform = intensityTransform;
            _imageDataValueRange = imageDataValueRange;
            _volumeBoundsInVolumeSpace = volumeBoundsInVolumeSpace;
            _clippedVolumeBoundsInVolumeSpace = clippedVolumeBoundsInVolumeSpace;
            _doInvertedBodySegmentation = doInvertedBodySegmentation;
            _doBoneSegmentation = doBoneSegmentation;
            _showBodyDomainOnly = showBodyDomainOnly;
            _boneDomainOpacity = boneDomainOpacity;
            _sculptDomain = sculptDomain;
            _frameOfReference = frameOfReference;

            // Only the three states that TryDoComputation reads are registered; the hit-test
            // inputs are read directly at click time and do not affect drawing.
            AcceptInput("ScrollToPointLocation", _scrollToPointLocation);
            AcceptInput("PatientToViewTransform", _patientToViewTransform);
            AcceptInput("PixelsPerMM", _pixelsPerMM);
        }

        protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool)
        {
            // Always hit, so a click anywhere in the view starts the tool.
            return true;
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);
            // The pick happens once on press; this class overrides no per-move handler, so
            // dragging does not pick again.
            ScrollToPoint(inputEvent.Point);
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            base.OnEndActive(inputEvent, tool);
            // Runs after the base end handling and puts the cursor back to the default when the
            // tool is released.
            SetCursor("cursor.default");
        }

        /// <summary>
        /// Always succeeds and yields exactly one draw list, whether or not a point is shown.
        /// </summary>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            var drawList = new DrawList(nameof(ScrollToPointOverlay), Emphasis.None);
            // Draws the crosshair only when the point belongs to this view's frame of reference; a
            // point from another frame could not be placed correctly with this view's transform.
            if (_scrollToPointLocation.Value != null && _frameOfReference == _scrollToPointLocation.Value.FrameOfReference)
            {
                var pointInViewSpace = _patientToViewTransform.Value.Transform(_scrollToPointLocation.Value.Location);
                // Depth is dropped because the crosshair is drawn flat on the view.
                var pointInViewSpace2 = new Vector2(pointInViewSpace.X, pointInViewSpace.Y);
                const double verticalLength = 10;
                const double horizontalLength = 5;
                // The sizes are in millimetres, so the crosshair keeps its physical size at any
                // zoom; at 4 pixels per mm the span is 40 pixels and each segment is 20.
                var verticalLengthInPixels = verticalLength * _pixelsPerMM.Value;
                var horizontalLengthInPixels = horizontalLength * _pixelsPerMM.Value;

                // At 4 pixels per mm these four points lie 20 pixels from the centre, on the y
                // axis for above and below and on the x axis for left and right.
                var pointAbove = pointInViewSpace2.Subtract(new Vector2(0, verticalLengthInPixels / 2));
                var pointBelow = pointInViewSpace2.Add(new Vector2(0, verticalLengthInPixels / 2));
                // The horizontal arms use the vertical length too, so all four arms start the same
                // distance from the centre.
                var pointLeft = pointInViewSpace2.Subtract(new Vector2(verticalLengthInPixels / 2, 0));
                var pointRight = pointInViewSpace2.Add(new Vector2(verticalLengthInPixels / 2, 0));
                // Arm length comes from the 5 mm constant; at 4 pixels per mm each arm is 20
                // pixels long.
                var horizontalSegmentVector = new Vector2(horizontalLengthInPixels, 0);
                var verticalSegmentVector = new Vector2(0, horizontalLengthInPixels);

                // The divisor turns the pixel density into a gap of half a millimetre.
                var maxGapSizeFraction = 2.0;
                // The gap is half a millimetre plus half a pixel; at 4 pixels per mm that is 2.5
                // pixels.
                var gapSizeInPixels = _pixelsPerMM.Value / maxGapSizeFraction + 0.5;
                var horizontalGapVector = new Vector2(gapSizeInPixels, 0);
                var verticalGapVector = new Vector2(0, gapSizeInPixels);

                // Each arm is drawn as two parallel lines, one gap on each side of the axis, so
                // the centre is left open.
                foreach (var start in new[] { pointLeft.Subtract(horizontalSegmentVector).Subtract(verticalGapVector), pointLeft.Subtract(horizontalSegmentVector).Add(verticalGapVector), pointRight.Subtract(verticalGapVector), pointRight.Add(verticalGapVector) })
                {
                    // The left lines start at pointLeft minus one arm length and end at pointLeft.
                    // At 4 pixels per mm that is from centre x minus 40 to minus 20, at centre y
                    // plus and minus 2.5. The right lines run from centre x plus 20 to plus 40.
                    drawList.Add(new Line(start, start.Add(horizontalSegmentVector), HrsPens.Foreground));
                }

                foreach (var start in new[] { pointAbove.Subtract(verticalSegmentVector).Subtract(horizontalGapVector), pointAbove.Subtract(verticalSegmentVector).Add(horizontalGapVector), pointBelow.Subtract(horizontalGapVector), pointBelow.Add(horizontalGapVector) })
                {
                    // Mirrors the horizontal loop on the other axis: the upper lines run from
                    // centre y minus 40 to minus 20, and the lower ones from plus 20 to plus 40,
                    // each offset in x by the gap.
                    drawList.Add(new Line(start, start.Add(verticalSegmentVector), HrsPens.Foreground));
                }
            }

            // An empty draw list is still returned when there is no point, which clears any
            // crosshair drawn earlier.
            value = new ImmutableCollection<IDrawList>(drawList);
            // True reports that the value is complete; the draw list is empty when there is no
            // point or the point belongs to another frame of reference.
            return true;
        }

        /// <summary>
        /// Takes a view-space point and either broadcasts one patient-space location or, when the
        /// hit test fails, does nothing.
        /// </summary>
        private void ScrollToPoint(Vector2 viewSpacePoint)
        {
            // Set by whichever hit test runs, through its out parameter; it is only used after a
            // successful call.
            Vector3 volumePosition;
            // Read once so that the viewport width and height passed to the hit test come from the
            // same snapshot.
            var viewSize = ViewSize.Value;
            // Only SVR goes through the hit test that uses the intensity transform and data range.
            if (_displayType.Value == VRDisplayType.SVR)
            {
                // The || short-circuits, so the hit test runs only after TryGetValue succeeds. The
                // hit test receives the inverse of volume-to-patient, which maps patient space to
                // volume space.
                Range imageDataValueRange;
                // An invalidated data range stops the pick, since the volume hit test needs it.
                if (!_imageDataValueRange.TryGetValue(out imageDataValueRange) ||
                    !_hitTestSvr.TryGetVRTargetCoordinate(viewSize.Width, viewSize.Height, _volumeToViewTransform.Value, _volumeToPatientTransform.Value.Invert(),
                        (Vector3)viewSpacePoint, _intensityTransform.Value, _imageDataValueRange.Value, _volumeBoundsInVolumeSpace.Value, _clippedVolumeBoundsInVolumeSpace.Value, 
                        _doInvertedBodySegmentation.Value, _doBoneSegmentation.Value, _showBodyDomainOnly.Value, _boneDomainOpacity.Value, _sculptDomain.Value, out volumePosition))
                {
                    // Returning here skips the broadcast, so the shared location and the crosshair
                    // keep their earlier values.
                    return;
                }
            }
            else
            {
                // Other display types use a minimum-intensity projection hit test, which needs no
                // data range or intensity transform.
                if (!_hitTestIp.TryGetIPTargetCoordinate(viewSize.Width, viewSize.Height, _volumeToViewTransform.Value, _volumeToPatientTransform.Value.Invert(),
                        (Vector3)viewSpacePoint, ProjectionMode.Minimum, _clippedVolumeBoundsInVolumeSpace.Value, _doInvertedBodySegmentation.Value, _doBoneSegmentation.Value,
                        _showBodyDomainOnly.Value, _boneDomainOpacity.Value, _sculptDomain.Value, out volumePosition))
                {
                    // Same as the SVR branch: a failed hit test leaves the current location
                    // unchanged.
                    return;
                }
            }

            // The hit is changed from volume to patient space before broadcasting, so linked views
            // get a location they can use without this volume's transform.
            MessageBroadcaster.Instance.Broadcast(new ScrollToPointMessage(CreateMessageSource(), _volumeToPatientTransform.Value.Transform(volumePosition), _frameOfReference));
        }
    }
}
