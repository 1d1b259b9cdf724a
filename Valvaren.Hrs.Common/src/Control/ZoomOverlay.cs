/*
 * Turns mouse drags, wheel moves and command tools into zoom changes, which it applies through the
 * zoom mutator and announces first with a ZoomInitiatedMessage. When a drag begins, OnBeginActive
 * takes a snapshot of the sensitivity, the current zoom and the patient-space point under the
 * click. Each later OnActive adds one fixed sensitivity step to that local zoom, with its sign set
 * against the vertical drag, and then moves the mouse back to the click point.
 * _ignoreActiveNotifications limits a drag to one step per computation: OnActive sets it, and
 * TryDoComputation clears it on the dispatcher thread. Wheel, increase and decrease steps start
 * from the shared zoom state instead, and zoom-to-fit only broadcasts a message.
 */
using System.Windows.Threading;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Common.Control
{
    public class ZoomOverlay : Overlay
    {
        #region Fields

        /// <summary>
        /// When true, zooms are applied with no pivot point; see ApplyZoomScaleFactor.
        /// </summary>
        private readonly IReadOnlyState<bool> _triangulationMode;

        private readonly IInvalidatingReadOnlyState<double> _zoomToFitImageMMToViewMM;

        /// <summary>
        /// Starts false, and the constructor registers it with the base class under
        /// "IgnoreActiveNotifications".
        /// </summary>
        private readonly ReadWriteState<bool> _ignoreActiveNotifications = new ReadWriteState<bool>(false);

        private readonly IReadOnlyState<double> _zoomSensitivity;

        private readonly IReadOnlyState<double> _zoomWheelSensitivity;

        private readonly IReadOnlyState<Matrix44> _viewToPatient;

        /// <summary>
        /// Read once per drag, so a change to the sensitivity during a drag does not alter the step
        /// size until the next drag.
        /// </summary>
        private double _cachedZoomSensitivity;

        /// <summary>
        /// Fixed pivot for the whole drag, so every drag step zooms about the point where the drag
        /// began rather than a point worked out again for each step.
        /// </summary>
        private Vector3 _startPointInPatientSpace;

        private readonly IReadOnlyState<Zoom> _zoomModeAndScaleFromModeToMonitorPixels;

        private readonly IZoomModeAndFactorAboutPointMutator _zoomMutator;

        /// <summary>
        /// Running zoom for the current drag, so each step builds on the last step's local value
        /// rather than rereading _zoomModeAndScaleFromModeToMonitorPixels.
        /// </summary>
        private Zoom _interactiveZoomModeAndScaleFromModeToMonitorPixels;

        private static readonly Tool[] _Tools = {CommonTools.Zoom, CommonTools.DecreaseZoom, CommonTools.IncreaseZoom, CommonTools.ZoomToFit};

        private readonly Dispatcher _dispatcher;

        #endregion

        #region Constructor

        /// <summary>
        /// All eight arguments are checked for null before any of them is stored, and the static
        /// tool list is passed to the base first.
        /// </summary>
        public ZoomOverlay(IReadOnlyState<bool> triangulationMode, IReadOnlyState<Zoom> zoomModeAndScaleFromModeToMonitorPixels, IInvalidatingReadOnlyState<double> zoomToFitImageMMToViewMM, IReadOnlyState<double> zoomSensitivity, IReadOnlyState<double> zoomWheelSensitivity, IReadOnlyState<Matrix44> viewToPatient, IZoomModeAndFactorAboutPointMutator zoomMutator, Dispatcher dispatcher)
            : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(triangulationMode, "triangulationMode");
            PreconditionHelper.CheckNotNull(zoomModeAndScaleFromModeToMonitorPixels, "zoomModeAndScaleFromModeToMonitorPixels");
            PreconditionHelper.CheckNotNull(zoomToFitImageMMToViewMM, "zoomToFitImageMMToViewMM");
            PreconditionHelper.CheckNotNull(zoomSensitivity, "zoomSensitivity");
            PreconditionHelper.CheckNotNull(zoomWheelSensitivity, "zoomWheelSensitivity");
            PreconditionHelper.CheckNotNull(viewToPatient, "viewToPatient");
            PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            PreconditionHelper.CheckNotNull(dispatcher, "dispatcher");

            _triangulationMode = triangulationMode;
            _zoomModeAndScaleFromModeToMonitorPixels = zoomModeAndScaleFromModeToMonitorPixels;
            _zoomToFitImageMMToViewMM = zoomToFitImageMMToViewMM;
            _zoomSensitivity = zoomSensitivity;
            _zoomWheelSensitivity = zoomWheelSensitivity;
            _viewToPatient = viewToPatient;
            _zoomMutator = zoomMutator;
            _dispatcher = dispatcher;
            AcceptInput("IgnoreActiveNotifications", _ignoreActiveNotifications);
        }

        #endregion

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            BroadcastZoomInitiatedMessage();

            base.OnBeginActive(inputEvent, tool);

            // These snapshots are taken after the base call; the start point is the clicked view
            // point mapped into patient space.
            _cachedZoomSensitivity = _zoomSensitivity.Value;
            _interactiveZoomModeAndScaleFromModeToMonitorPixels = _zoomModeAndScaleFromModeToMonitorPixels.Value;
		    _startPointInPatientSpace = _viewToPatient.Value.Transform(inputEvent.Point);

            MoveMouse(InitialClickPoint);
        }

        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            var currentDeltaY = DragDelta.Y;
            // A vertical drag smaller than SingleEpsilon returns here, before any zooming and
            // before the mouse is moved back.
            if (System.Math.Abs(currentDeltaY) < Valvaren.Hrs.Helpers.SingleEpsilon)
            {
                return;
            }

            if (!_ignoreActiveNotifications.Value)
            {
                // Set before the step, so later OnActive calls skip the zoom until
                // TryDoComputation clears the flag, but they still move the mouse back.
                _ignoreActiveNotifications.Value = true;

                // Only the sign of the delta matters: with a sensitivity of 0.1, a delta Y of +5
                // or +50 both give -0.1, and a delta Y of -3 gives +0.1.
                var amountToZoom = -System.Math.Sign(currentDeltaY) * _cachedZoomSensitivity;
                _interactiveZoomModeAndScaleFromModeToMonitorPixels = _interactiveZoomModeAndScaleFromModeToMonitorPixels.WithChangeInFactor(amountToZoom);

                ApplyZoomScaleFactor(_interactiveZoomModeAndScaleFromModeToMonitorPixels, _startPointInPatientSpace);
                // The cursor stays hidden until OnEndActive shows it again.
                HideCursor();
            }

            MoveMouse(InitialClickPoint);
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            ShowCursor();

            base.OnEndActive(inputEvent, tool);
        }

        protected override void OnWheel(InputEvent inputEvent, Tool tool)
        {
            BroadcastZoomInitiatedMessage();

            var amountToZoomPerWheelMove = _zoomWheelSensitivity.Value;
            // IncreaseZoom adds the wheel sensitivity and any other tool subtracts it, so a
            // sensitivity of 0.25 gives +0.25 or -0.25 per event.
            var amountToZoom = tool == CommonTools.IncreaseZoom ? amountToZoomPerWheelMove : -amountToZoomPerWheelMove;
            _interactiveZoomModeAndScaleFromModeToMonitorPixels = _zoomModeAndScaleFromModeToMonitorPixels.Value;

            // The pivot is the point under the wheel event, mapped into patient space.
            var patientSpacePoint = _viewToPatient.Value.Transform(inputEvent.Point);

            ModifyZoomScaleFactor(amountToZoom, patientSpacePoint);
        }

        /// <summary>
        /// Returns true for every tool, and broadcasts ZoomInitiatedMessage first even for
        /// zoom-to-fit or a tool it does not handle.
        /// </summary>
        protected override bool OnImperativeEventInternal(Tool tool)
        {
            BroadcastZoomInitiatedMessage();

            if (tool == CommonTools.DecreaseZoom || tool == CommonTools.IncreaseZoom)
            {
                var amountToZoomPerWheelMove = _zoomWheelSensitivity.Value;
                var amountToZoom = tool == CommonTools.IncreaseZoom ? amountToZoomPerWheelMove : -amountToZoomPerWheelMove;

                // There is no event point here, so the step pivots about InitialClickPoint.
                var patientSpacePoint = _viewToPatient.Value.Transform(InitialClickPoint);

                ModifyZoomScaleFactor(amountToZoom, patientSpacePoint);
            }
            else if (tool == CommonTools.ZoomToFit)
            {
                // Zoom-to-fit changes no zoom here; it only broadcasts the current fit value in a
                // ZoomToFitMessage.
                MessageBroadcaster.Instance.Broadcast(new ZoomToFitMessage(CreateMessageSource(), _zoomToFitImageMMToViewMM.Value));
            }

            return true;
        }

        protected void BroadcastZoomInitiatedMessage()
        {
            MessageBroadcaster.Instance.Broadcast(new ZoomInitiatedMessage(CreateMessageSource()));
        }

        /// <summary>
        /// Queues the reset of the drag gate on the dispatcher thread, then runs the base
        /// computation and returns its result unchanged.
        /// </summary>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            _dispatcher.ExecuteOnDispatcherThread(() =>
            {
                // The next call to notify this control of a change in DragDelta must start to process more
                // changes.
                _ignoreActiveNotifications.Value = false;
            });

            return base.TryDoComputation(aborter, resolution, freshStart, out value);
        }

        /// <summary>
        ///     Changes the current scale factor by the given amount and zooms about the given point
        /// </summary>
        private void ModifyZoomScaleFactor(double amountToZoom, Vector3 patientSpacePoint)
        {
            // Starts from the shared zoom rather than the drag's local copy, so each wheel or
            // command step applies to the latest state.
            var newZoom = _zoomModeAndScaleFromModeToMonitorPixels.Value.WithChangeInFactor(amountToZoom);

            ApplyZoomScaleFactor(newZoom, patientSpacePoint);
        }

        /// <summary>
        ///     Sets the current scale factor, zooming about the given point unless in triangulation mode
        /// </summary>
        private void ApplyZoomScaleFactor(Zoom newZoom, Vector3 patientSpacePoint)
        {
            // In triangulation mode the pivot is null; the third argument is always the identity
            // matrix.
            var pivotPoint = _triangulationMode.Value ? default(Vector3?) : patientSpacePoint;

            _zoomMutator.SetZoomAboutPoint(newZoom, pivotPoint, Matrix44.Identity);
        }
    }
}
