/*
 * An overlay that lets the user draw a freehand loop in view space with the sculpt tool. It stores
 * the loop's points in patient space and sends the finished loop out as a sculpt action message.
 * The view-space points and the auto-close preview segments are derived states, recomputed from
 * the patient-space list and the current transform, and they feed both the input set and the
 * drawing in TryDoComputation. A loop is completed mid-stroke when Polyline.TryGetClosedLoop finds
 * a large enough closed loop. Otherwise it is completed on release, from the auto-closed segment
 * or by closing back to the first point. While a shape exists, imperative tools apply it inside or
 * outside or cancel it; while none exists, they offer undo, redo and clear. A change of look
 * direction discards the drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.Common.Dictionary.Message;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Component;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Control.Helpers;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.VR.Message;
using Polyline = Valvaren.Hrs.Framework.Control.Helpers.Polyline;

namespace Valvaren.Hrs.VR.Control
{
    // ReSharper disable once RedundantExtendsListEntry
    public class SculptOverlay : Overlay
    {
        /// <summary>
        /// Smallest convex-hull area, in square millimetres, that a loop must cover. It is
        /// converted to square pixels by multiplying by pixels per mm twice, so at 4 pixels per mm
        /// the limit is 32 square pixels.
        /// </summary>
        internal const double _MinimumLoopAreaMM2 = 2.0;
        /// <summary>
        /// Scaled by pixels per mm before it is passed to Polyline.TryAutoCloseLoop; at 4 pixels
        /// per mm it becomes 32 pixels.
        /// </summary>
        internal const double _AutoCloseLoopDistanceMM = 8.0;
        internal const double _SmoothingToleranceMM = 0.1;

        /// <summary>
        /// Kept in a field so that Dispose removes the same delegate instance the constructor
        /// registered.
        /// </summary>
        readonly EventHandler<System.ComponentModel.PropertyChangedEventArgs> _inputChanged;

        readonly WeakPropertyChangedEventListeners _eventListeners = new WeakPropertyChangedEventListeners();

        readonly IReadOnlyState<Matrix44> _viewToPatient;
        readonly IReadOnlyState<bool> _canUndoSculptAction;
        readonly IReadOnlyState<bool> _canRedoSculptAction;
        readonly IReadOnlyState<bool> _canClearSculptActions;
        readonly IReadOnlyState<double> _pixelsPerMM;

        /// <summary>
        /// The only writable drawing state. The view-space points are derived from it, so the drawn
        /// shape follows any later change of the view transform.
        /// </summary>
        readonly IReadWriteState<ImmutableCollection<Vector3>> _drawnPointsInPatient;
        readonly IReadOnlyState<ImmutableCollection<Vector2>> _drawnPointsInView;
        readonly IReadOnlyState<ImmutableCollection<Vector2>> _autoClosedCompletedSegment;
        readonly IReadOnlyState<ImmutableCollection<Vector2>> _autoClosedDiscardedSegment;
        /// <summary>
        /// May have no value; OnLookDirectionStateChanged reads it through GetNullableValue, and a
        /// missing value counts as null in the comparison.
        /// </summary>
        readonly IInvalidatingReadOnlyState<Vector3> _lookDirectionInPatient;
        /// <summary>
        /// Look direction the current drawing is judged against. It is set first in
        /// ChangeActiveInputSet and replaced only when a change is detected.
        /// </summary>
        Vector3? _storedLookDirection;

        static readonly Tool[] _Tools = new[]
        {
            CommonTools.SculptFreehand,
            CommonTools.CancelSculpt,
            CommonTools.SculptInsideShape,
            CommonTools.SculptOutsideShape,
            CommonTools.SculptUndo,
            CommonTools.SculptRedo,
            CommonTools.ClearSculpt,
        };

        /// <summary>
        /// True once a loop has been closed and simplified. While it is set, OnActive and
        /// OnEndActive add no points, and it is cleared only by ResetSculptDrawing.
        /// </summary>
        bool _drawingComplete;
        bool _disposed;

        double SmoothingToleranceInPixels
        {
            // For example, 0.1 mm at 5 pixels per mm gives a tolerance of 0.5 pixels.
            get { return _SmoothingToleranceMM * _pixelsPerMM.Value; }
        }

        public SculptOverlay(
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<bool> canUndoSculptAction,
            IReadOnlyState<bool> canRedoSculptAction,
            IReadOnlyState<bool> canClearSculptActions,
            IReadOnlyState<double> pixelsPerMM)
            : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(viewToPatient, "viewToPatient");
            PreconditionHelper.CheckNotNull(canUndoSculptAction, "canUndoSculptAction");
            PreconditionHelper.CheckNotNull(canRedoSculptAction, "canRedoSculptAction");
            PreconditionHelper.CheckNotNull(canClearSculptActions, "canClearSculptActions");
            PreconditionHelper.CheckNotNull(pixelsPerMM, "pixelsPerMM");

            _viewToPatient = viewToPatient;
            _canUndoSculptAction = canUndoSculptAction;
            _canRedoSculptAction = canRedoSculptAction;
            _canClearSculptActions = canClearSculptActions;
            _pixelsPerMM = pixelsPerMM;

            // Starts empty, so every derived state starts empty and nothing is drawn until a
            // stroke begins.
            _drawnPointsInPatient = new ReadWriteState<ImmutableCollection<Vector3>>(ImmutableCollection<Vector3>.Empty);

            // The patient-to-view transform is the inverse of the supplied view-to-patient
            // transform, kept as a state so the view-space points follow the transform.
            var patientToView = viewToPatient.Derived(t => t.Invert());
            _drawnPointsInView = CreatePatientPointsInViewState(_drawnPointsInPatient, patientToView);

            CreateCompletedLoopSegmentStates(_drawnPointsInView, pixelsPerMM, out _autoClosedCompletedSegment, out _autoClosedDiscardedSegment);

            _lookDirectionInPatient = _viewToPatient.Derived(transform => TransformSpaceHelpers.GetViewLook(transform));

            // These inputs are the states the overlay's computation works from.
            AcceptInput("PointsInView", _drawnPointsInView);
            AcceptInput("AutoClosedCompletedSegment", _autoClosedCompletedSegment);
            AcceptInput("AutoClosedDiscardedSegment", _autoClosedDiscardedSegment);
            AcceptInput("LookDirectionInPatient", _lookDirectionInPatient);
            AcceptInput("CanUndoSculptAction", _canUndoSculptAction);
            AcceptInput("CanRedoSculptAction", _canRedoSculptAction);
            AcceptInput("CanClearSculptAction", _canClearSculptActions);

            _inputChanged = OnLookDirectionStateChanged;
            _eventListeners.AddListener(_lookDirectionInPatient, _inputChanged);
        }

        /// <summary>
        /// Sets the sculpt cursor on every hit test, but only the freehand tool claims the hit.
        /// </summary>
        protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool)
        {
            SetCursor("cursor.sculpt");

            return tool.Id == ToolIds.SculptFreehand;
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            // Starting a stroke clears any earlier shape, even a completed one, and seeds the
            // first point.
            if (tool.Id == ToolIds.SculptFreehand)
            {
                ResetSculptDrawing();
                AddViewSpacePointToShape(inputEvent.Point);
            }

            base.OnBeginActive(inputEvent, tool);
        }

        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            bool isClosedShape;

            if (tool.Id == ToolIds.SculptFreehand && !_drawingComplete)
            {
                List<Vector2> closedLoop;
                List<Vector2> rejectedLoop;

                // A closed loop found with the new point is accepted only if its hull area meets
                // the minimum. Otherwise the point is simply appended, so a tiny loop never ends
                // the stroke.
                isClosedShape =
                    Polyline.TryGetClosedLoop(_drawnPointsInView.Value, inputEvent.Point, out closedLoop, out rejectedLoop) &&
                    !ViewSpacePolyLineIsTooSmall(closedLoop);

                if (isClosedShape)
                {
                    CompleteShapeDrawingWithClosedShape(closedLoop);
                }
                else
                {
                    AddViewSpacePointToShape(inputEvent.Point);
                }
            }

            base.OnActive(inputEvent, tool);
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            if (tool.Id == ToolIds.SculptFreehand && !_drawingComplete)
            {
                // A stroke with fewer than three points, or whose hull is under the minimum area,
                // is thrown away on release.
                var shapeIsTooSmall = ViewSpacePolyLineIsTooSmall(_drawnPointsInView.Value);

                if (shapeIsTooSmall)
                {
                    ResetSculptDrawing();
                }
                else
                {
                    IList<Vector2> closedLoop = null;
                    // Prefers the auto-close candidate from the derived state. Without one, the
                    // stroke is closed by repeating its first point, so points A, B, C, D become
                    // A, B, C, D, A.
                    if (_autoClosedCompletedSegment.Value.Any())
                    {
                        closedLoop = _autoClosedCompletedSegment.Value;
                    }
                    else
                    {
                        closedLoop = _drawnPointsInView.Value.WithAdded(_drawnPointsInView.Value.First());
                    }

                    CompleteShapeDrawingWithClosedShape(closedLoop);
                }
            }

            base.OnEndActive(inputEvent, tool);
        }

        protected override bool OnTestImperativeEventInternal(Tool tool)
        {
            // Imperative tools are offered only while no stroke is active. Any drawn points offer
            // inside, outside and cancel; undo, redo and clear are offered only once the drawing
            // is empty.
            if (!base.IsActive)
            {
                if (_drawnPointsInView.Value.Any())
                {
                    return tool.Id == ToolIds.SculptInsideShape ||
                           tool.Id == ToolIds.SculptOutsideShape ||
                           tool.Id == ToolIds.CancelSculpt;
                }
                else
                {
                    if (tool.Id == ToolIds.SculptUndo)
                    {
                        return _canUndoSculptAction.Value;
                    }

                    if (tool.Id == ToolIds.SculptRedo)
                    {
                        return _canRedoSculptAction.Value;
                    }
                    if(tool.Id == ToolIds.ClearSculpt)
                    {
                        return _canClearSculptActions.Value;
                    }
                }
            }

            return false;
        }

        protected override bool OnImperativeEventInternal(Tool tool)
        {
            // Every imperative event handled while inactive ends in ResetSculptDrawing. Cancel
            // therefore needs no branch of its own, and a shape applied inside or outside is
            // cleared after its message is sent.
            if (!base.IsActive)
            {
                if (tool.Id == ToolIds.SculptUndo && _canUndoSculptAction.Value)
                {
                    UndoSculptAction();
                }
                if (tool.Id == ToolIds.SculptRedo && _canRedoSculptAction.Value)
                {
                    RedoSculptAction();
                }
                if(tool.Id == ToolIds.ClearSculpt)
                {
                    ClearAllSculptActions();
                }

                if (tool.Id == ToolIds.SculptInsideShape)
                {
                    // CreateSculptAction reads the patient-space points before the reset below
                    // empties them.
                    AddSculptAction(CreateSculptAction(true));
                }
                if (tool.Id == ToolIds.SculptOutsideShape)
                {
                    AddSculptAction(CreateSculptAction(false));
                }

                ResetSculptDrawing();
            }

            return base.OnImperativeEventInternal(tool);
        }

        /// <summary>
        /// Captures the look direction only the first time; later values are compared against it in
        /// OnLookDirectionStateChanged.
        /// </summary>
        protected override StatusCode ChangeActiveInputSet(IAborter aborter, Resolution resolution)
        {
            // To detect a change in the look direction, we need to store the current value before we start using it.

            if (!_storedLookDirection.HasValue)
            {
                _storedLookDirection = _lookDirectionInPatient.Value;
            }

            return base.ChangeActiveInputSet(aborter, resolution);
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            // Fewer than two points cannot form a line, so an empty draw list is returned.
            if (_drawnPointsInView.Value == null ||
                _drawnPointsInView.Value == null ||
                _drawnPointsInView.Value.Count < 2)
            {
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }

            IDrawList drawList = new Framework.Primitives.Presentation.DrawList(nameof(SculptOverlay), Emphasis.None);
            // During an active, unfinished stroke, an auto-close candidate is shown with its own
            // pens; otherwise the raw stroke is shown. Outside an active stroke, or once the loop
            // is complete, the shape uses the complete pen.
            if (IsActive && !_drawingComplete)
            {
                if (_autoClosedCompletedSegment.Value.Any())
                {
                    // The candidate's last point is its closing point. Leaving it out lets the
                    // separate snap line from the first to the last remaining point show where the
                    // loop will close.
                    var allButLastPoint = _autoClosedCompletedSegment.Value.WithRemovedAt(_autoClosedCompletedSegment.Value.Count - 1);
                    drawList.Add(new Framework.Primitives.Presentation.Polyline(allButLastPoint, HrsPens.SculptShapeCompletable));
                    // Snap line from the first to the last remaining point, marking where the loop
                    // will close.
                    drawList.Add(new Line(allButLastPoint.First(), allButLastPoint.Last(), HrsPens.SculptShapeCompletableSnapTo));
                    drawList.Add(new Framework.Primitives.Presentation.Polyline(_autoClosedDiscardedSegment.Value, HrsPens.SculptShapeDiscarded));
                }
                else
                {
                    drawList.Add(new Framework.Primitives.Presentation.Polyline(_drawnPointsInView.Value, HrsPens.SculptShapeIncomplete));
                }
            }
            else
            {
                drawList.Add(new Framework.Primitives.Presentation.Polyline(_drawnPointsInView.Value, HrsPens.SculptShapeComplete));
            }

            value = new ImmutableCollection<IDrawList>(drawList);
            return true;
        }

        private void ResetSculptDrawing()
        {
            // Emptying the patient-space points also empties the derived view-space and auto-close
            // states.
            _drawnPointsInPatient.Value = ImmutableCollection<Vector3>.Empty;
            _drawingComplete = false;
        }

        private void AddViewSpacePointToShape(Vector2 pointInViewSpace)
        {
            // Process is to convert the point into patient space and add it to the list of shape
            // points in patient space. States and events will take care of updating the virtual
            // tool tip visualization.

            var pointInPatientSpace = _viewToPatient.Value.Transform((Vector3)pointInViewSpace);

            // WithAdded yields a new collection, which is assigned back to the state rather than
            // changed in place.
            _drawnPointsInPatient.Value = _drawnPointsInPatient.Value.WithAdded(pointInPatientSpace);
        }

        private void CompleteShapeDrawingWithClosedShape(IList<Vector2> closedLoop)
        {
            // Simplifies in view space, where the tolerance is in pixels. It then maps each
            // remaining vertex to patient space with one snapshot of the transform.
            var drawnShapeVerticesInVewSpace = Polyline.SimplifyPolyline(closedLoop, SmoothingToleranceInPixels);

            var viewToPatient = _viewToPatient.Value;
            _drawnPointsInPatient.Value = new ImmutableCollection<Vector3>(drawnShapeVerticesInVewSpace.Select(point => viewToPatient.Transform((Vector3)point)));
            _drawingComplete = true;
        }

        private UserSculptAction CreateSculptAction(bool sculptInside)
        {
            var lookDirectionInPatientSpace = _lookDirectionInPatient.Value;
            // View-space negative Y, mapped as a direction with Transform33, gives the up
            // direction sent with the action.
            var upDirectionInPatientSpace = _viewToPatient.Value.Transform33(new Vector3(0, -1, 0));

            return new UserSculptAction(
                                    _drawnPointsInPatient.Value,
                                    lookDirectionInPatientSpace,
                                    upDirectionInPatientSpace,
                                    sculptInside);
        }

        private void AddSculptAction(UserSculptAction sculptAction)
        {
            // Adding, undoing, redoing and clearing are all done by broadcasting messages. The
            // overlay keeps no action history and only reads the can-undo, can-redo and can-clear
            // states it was given.
            MessageBroadcaster.Instance.Broadcast(new AddUserSculptActionMessage(CreateMessageSource(), sculptAction));
        }

        private void UndoSculptAction()
        {
            MessageBroadcaster.Instance.Broadcast(new UndoUserSculptActionMessage(CreateMessageSource()));
        }

        private void RedoSculptAction()
        {
            MessageBroadcaster.Instance.Broadcast(new RedoUserSculptActionMessage(CreateMessageSource()));
        }

        private void ClearAllSculptActions()
        {
            MessageBroadcaster.Instance.Broadcast(new ClearUserSculptActionsMessage(CreateMessageSource()));
        }

        private bool ViewSpacePolyLineIsTooSmall(IList<Vector2> polyline)
        {
            return ViewSpacePolyLineIsTooSmall(polyline, _pixelsPerMM.Value);
        }

        private static bool ViewSpacePolyLineIsTooSmall(ICollection<Vector2> polyline, double pixelsPerMM)
        {
            // Fewer than three points cannot enclose any area, so they always count as too small.
            if(polyline.Count < 3)
            {
                return true;
            }

            // Measured on the convex hull, so a concave or self-crossing stroke is judged by its
            // outer envelope. At 3 pixels per mm the limit is 18 square pixels, and a 4 by 4 pixel
            // hull of 16 is rejected.
            double area = Polyline.PolygonArea(Polyline.ConvexHull(polyline).ToList());
            double minimumLoopAreaInPixels = (_MinimumLoopAreaMM2 * pixelsPerMM * pixelsPerMM);

            return area < minimumLoopAreaInPixels;
        }

        private static void CreateCompletedLoopSegmentStates(
            IReadOnlyState<ImmutableCollection<Vector2>> pointsInView,
            IReadOnlyState<double> pixelsPerMM,
            out IReadOnlyState<ImmutableCollection<Vector2>> completedSegment,
            out IReadOnlyState<ImmutableCollection<Vector2>> discardedSegment)
        {
            // The candidate is computed once into a tuple state and then split in two, so the
            // completed and discarded segments always come from the same computation.
            var stateTuple = new DelegateDerivedState<ImmutableCollection<Vector2>, double, Tuple<ImmutableCollection<Vector2>, ImmutableCollection<Vector2>>>(pointsInView, pixelsPerMM, (points, ppm) =>
            {
                List<Vector2> closedLoop;
                List<Vector2> rejectedLoop;

                // If auto-closing fails or the loop is too small, both segments become empty.
                // OnEndActive and TryDoComputation read an empty completed segment as no
                // candidate.
                if (!Polyline.TryAutoCloseLoop(points, _AutoCloseLoopDistanceMM * ppm, out closedLoop, out rejectedLoop)
                    || ViewSpacePolyLineIsTooSmall(closedLoop, ppm))
                {
                    closedLoop = new List<Vector2>();
                    rejectedLoop = new List<Vector2>();
                }

                return new Tuple<ImmutableCollection<Vector2>, ImmutableCollection<Vector2>>(new ImmutableCollection<Vector2>(closedLoop), new ImmutableCollection<Vector2>(rejectedLoop));
            });

            completedSegment = stateTuple.Derived(pair => pair.Item1);
            discardedSegment = stateTuple.Derived(pair => pair.Item2);
        }

        private static IReadOnlyState<ImmutableCollection<Vector2>> CreatePatientPointsInViewState(IReadOnlyState<ImmutableCollection<Vector3>> pointsInPatientSpace, IReadOnlyState<Matrix44> patientToView)
        {
            // Maps each patient-space point through the transform and casts it to Vector2. The
            // result is recomputed when either the points or the transform change.
            return new DelegateDerivedState<ImmutableCollection<Vector3>, Matrix44, ImmutableCollection<Vector2>>(pointsInPatientSpace, patientToView, (points, transform) => new ImmutableCollection<Vector2>(points.Select(point => (Vector2)transform.Transform(point))));
        }

        private void OnLookDirectionStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // The stored direction is replaced only when a change is found, and the drawing is
            // reset at the same time.
            var currentLookDirection = _lookDirectionInPatient.GetNullableValue();
            if (LookDirectionInPatientHasChanged(currentLookDirection))
            {
                ResetSculptDrawing();
                _storedLookDirection = currentLookDirection;
            }
        }

        private bool LookDirectionInPatientHasChanged(Vector3? currentLookDirection)
        {
            // Both missing means no change, and exactly one missing means a change. When both are
            // present, a change is an angle between them above the single-precision epsilon.
            if (_storedLookDirection.HasValue == currentLookDirection.HasValue)
            {
                if (currentLookDirection.HasValue)
                {
                    return currentLookDirection.Value.AngleInRadians(_storedLookDirection.Value) > Valvaren.Hrs.Helpers.SingleEpsilon;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes the listener removal happen at most once, while base.Dispose is
            // still called every time.
            if (!_disposed)
            {
                if (disposing)
                {
                    _eventListeners.RemoveListener(_lookDirectionInPatient, _inputChanged);
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
