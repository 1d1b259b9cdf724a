/*
 * Resizes an ellipse annotation when one of its eight handles is dragged, working out the new
 * shape in patient space. OnBeginActive records the length of the axis that an edge-handle drag
 * must leave alone. The instance HandleMovedTo reapplies that length after the static overload has
 * rebuilt the ellipse, so OnBeginActive has to run before any move. The instance overload then
 * tests the corner handles of the result against the view bounds, and when one falls outside, it
 * pulls the nearest such corner back onto the bounds. Subclasses supply the wrapped annotation
 * through CreateWrappedEllipse and publish the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Framework.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Model;

namespace Valvaren.Hrs.Common.Control.Tools
{

    public abstract class MoveEllipseAnnotationHandlesTool : MoveAnnotationHandleTool
    {
        /// <summary>
        /// Handed to GetEllipseHandles for the resized ellipse; the ellipse center is instead
        /// mapped with the inverse of ViewToPatient.
        /// </summary>
        private readonly IReadOnlyState<Matrix44> _patientToView;
        /// <summary>
        /// Length of the axis kept fixed during an edge-handle drag, set in OnBeginActive; -1
        /// stands for no fixed axis, as for corner handles or before the first begin.
        /// </summary>
        private double _otherAxisMagnitude = -1;

        protected MoveEllipseAnnotationHandlesTool(IAnnotationOverlayWidget widget,
                                                   IReadOnlyState<Matrix44> viewToPatient,
                                                   IReadOnlyState<Matrix44> patientToView,
                                                   IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
                                                   Func<MessageSource> messageSourceCreator,
                                                   int handle) : base(widget, viewToPatient, handlesInView, messageSourceCreator, handle)
        {
            // Only patientToView is checked here; the other arguments go to the base constructor.
            if (patientToView == null)
            {
                throw new ArgumentNullException(nameof(patientToView));
            }
            _patientToView = patientToView;
        }

        public override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            // Reads the annotation as it is when the drag starts, so the stored length is the one
            // from before any move.
            var handleEllipseClone = CreateWrappedEllipse();
            switch (HandleId)
            {
                case (int)EllipseHandlePoint.Left:
                case (int)EllipseHandlePoint.Right:
                    // A Left or Right drag keeps the up-axis length, so only the across-axis
                    // changes during the drag.
                    _otherAxisMagnitude = handleEllipseClone.UpAxisMagnitude;
                    break;
                case (int)EllipseHandlePoint.Top:
                case (int)EllipseHandlePoint.Bottom:
                    // Top or Bottom keeps the across-axis length instead.
                    _otherAxisMagnitude = handleEllipseClone.AcrossAxisMagnitude;
                    break;
                default:
                    // Corner handles resize both axes, so no length is fixed.
                    _otherAxisMagnitude = -1;
                    break;
            }
            base.OnBeginActive(inputEvent, tool);
        }

        /// <summary>
        /// Returns the ellipse that results from dragging handleIndex to newPoint in view
        /// coordinates. It returns the unchanged annotation when the view bounds are invalid or not
        /// convex, or when a corner of the result lies outside the bounds on a line from the center
        /// that misses them.
        /// </summary>
        protected IEllipseAnnotation HandleMovedTo(int handleIndex, Vector2 newPoint)
        {
            var viewBounds = Widget.Parent.VolumeBoundsInView.Value;
            var ellipse = CreateWrappedEllipse();
            // if one views view bounds is not convex we will just move the ellipse the pointer is on
            var oldHandlePointInPatient = HandlesInView.Value[handleIndex];
            // The clamping below relies on line intersections with the bounds, and it is only
            // attempted for a valid convex outline.
            if (!viewBounds.Valid || !viewBounds.IsConvex)
            {
                return ellipse;
            }
            // The static overload works in patient space, so the pointer is mapped through
            // ViewToPatient first.
            var newEllipse = HandleMovedTo(ellipse, handleIndex, ViewToPatient.Value.Transform(newPoint));
            switch (HandleId)
            {
                case (int)EllipseHandlePoint.Left:
                case (int)EllipseHandlePoint.Right:
                    // Restores the length recorded in OnBeginActive so that an edge drag changes
                    // only one axis; corner handles fall through and keep both new lengths.
                    newEllipse = newEllipse.WithSize(_otherAxisMagnitude, newEllipse.AcrossAxisMagnitude);
                    break;
                case (int)EllipseHandlePoint.Top:
                case (int)EllipseHandlePoint.Bottom:
                    newEllipse = newEllipse.WithSize(newEllipse.UpAxisMagnitude, _otherAxisMagnitude);
                    break;
            }
            //we calc ellipsehandles to check whether the ellipse is still in view after moving the handle.
            var handles = GetEllipseHandles(newEllipse, _patientToView);
            var newEllipseHandlesInView = new Dictionary<int, Vector3>();
            var patientToView = ViewToPatient.Value.Invert();
            // Center of the original ellipse in 2D view coordinates; every line to an outside
            // corner starts here.
            var newCenterInView = (Vector2)patientToView.Transform(ellipse.CenterInPatient);
            foreach (var kvpInPatient in handles.Value)
            {
                var handleId = kvpInPatient.Key;
                // Edge handles are not tested; only the four corners can trigger clamping.
                if (handleId == (int)EllipseHandlePoint.Left ||
                    handleId == (int)EllipseHandlePoint.Right ||
                    handleId == (int)EllipseHandlePoint.Top ||
                    handleId == (int)EllipseHandlePoint.Bottom)
                {
                    continue;
                }
                Vector2 viewHandle = (Vector2)kvpInPatient.Value;
                // Corners inside the bounds need no correction and get no entry.
                if (viewBounds.Contains(viewHandle))
                {
                    continue;
                }
                var line = new Line2(newCenterInView, viewHandle);
                IList<Vector2> intersectionPointsInView;
                var intersects = viewBounds.TryGetIntersectionWithLine(line, out intersectionPointsInView);
                // the ellipse stays in view if every handle has one or more intersection and the number of points does not change
                if (!intersects)
                {
                    // If the line from the center to an outside corner never meets the bounds, the
                    // whole move is dropped and the annotation is returned unchanged.
                    return ellipse;
                }
                //  there was an intersection with this handle and its line to the center of the ellipse. We only move one handle
                // we choose the intersection closest to the center
                newEllipseHandlesInView.Add(handleId, intersectionPointsInView[0]);
            }
            // we have intersection points for every handle and know now we need to find the closest 
            // that point will then cause the ellipse to be moved in the fitting way.
            var minDistance = Double.PositiveInfinity;
            // A value of -1 means no corner was outside the bounds, and then newEllipse is
            // returned as it is.
            var minHandleIndex = -1;
            foreach (var kvpInView in newEllipseHandlesInView)
            {
                var handleId = kvpInView.Key;
                var point2InView = (Vector2)kvpInView.Value;
                var distance = (point2InView - newCenterInView).Magnitude();
                // The strict comparison keeps the first handle found when two distances tie.
                if (distance >= minDistance)
                {
                    continue;
                }
                minDistance = distance;
                minHandleIndex = handleId;
            }
            if (minHandleIndex != -1)
            {
                // and move the ellipse that is just outside of the image.
                var movedEllipse2 = HandleMovedTo(newEllipse, minHandleIndex, ViewToPatient.Value.Transform(newEllipseHandlesInView[minHandleIndex]));
                return movedEllipse2;
            }
            return newEllipse;
        }

        /// <summary>
        /// Returns a new ellipse with handleIndex placed at newHandleInPatient: edge handles turn
        /// and resize one axis, and corner handles resize both axes without turning. A null ellipse
        /// throws; an index outside the enum's value count, or an unmatched edge case, returns the
        /// ellipse unchanged.
        /// </summary>
        protected static IEllipseAnnotation HandleMovedTo(IEllipseAnnotation ellipse, int handleIndex, Vector3 newHandleInPatient)
        {
            if (ellipse == null)
            {
                throw new ArgumentNullException(nameof(ellipse));
            }
            if (handleIndex < 0 || handleIndex >= Enum.GetValues(typeof(EllipseHandlePoint)).Length)
            {
                return ellipse;
            }
            var handlePoint = (EllipseHandlePoint)handleIndex;
            switch (handlePoint)
            {
                case EllipseHandlePoint.TopLeft:
                case EllipseHandlePoint.TopRight:
                case EllipseHandlePoint.BottomLeft:
                case EllipseHandlePoint.BottomRight:
                    // scales in both directions
                    break;

                // For edge handles, the new handle position sets both the direction and the length
                // of one axis.
                default:
                    var isUpAxis = false;
                    var isNegativ = false;
                    switch (handlePoint)
                    {
                        case EllipseHandlePoint.Left:
                            isUpAxis = true;
                            isNegativ = true;
                            break;
                        case EllipseHandlePoint.Right:
                            isUpAxis = true;
                            isNegativ = false;
                            break;
                        case EllipseHandlePoint.Top:
                            isUpAxis = false;
                            isNegativ = false;
                            break;
                        case EllipseHandlePoint.Bottom:
                            isUpAxis = false;
                            isNegativ = true;
                            break;
                        default:
                            return ellipse;
                    }
                    var handleVectorFromCenterInPatient = newHandleInPatient - ellipse.CenterInPatient;
                    var newMagni = handleVectorFromCenterInPatient.Magnitude();
                    // A handle dropped on the center gives a zero vector, so the direction falls
                    // back to an existing axis and the length becomes 0.
                    var newAxis = handleVectorFromCenterInPatient.CanNormalize() ? handleVectorFromCenterInPatient.Normalize() : isUpAxis ? ellipse.NormalizedAcrossAxisInPatient : ellipse.NormalizedUpAxisInPatient;
                    // Left and Bottom sit on the negative side of their axis, so the direction is
                    // flipped to keep the axis pointing the same way as before.
                    if (isNegativ)
                    {
                        newAxis = newAxis.Negate();
                    }
                    // Normal of the ellipse plane; crossing it with the new axis gives a second
                    // axis that is perpendicular and lies in the same plane.
                    var otherAxis = ellipse.NormalizedUpAxisInPatient.CrossProduct(ellipse.NormalizedAcrossAxisInPatient);
                    if (isUpAxis)
                    {
                        // For Left and Right, the new direction is the second axis argument and
                        // the new length is the last argument, while the up length is kept.
                        return ellipse.WithAxes(newAxis.CrossProduct(otherAxis).Normalize(), newAxis, ellipse.UpAxisMagnitude, newMagni);
                    }
                    // For Top and Bottom, the new direction and length come first, and the across
                    // length is kept.
                    return ellipse.WithAxes(newAxis, otherAxis.CrossProduct(newAxis).Normalize(), newMagni, ellipse.AcrossAxisMagnitude);
            }
            // For corner handles, each new half-length is the projection of the center-to-handle
            // distance onto that axis.
            var movingVector = ellipse.CenterInPatient.Subtract(newHandleInPatient);
            // it is a scale
            double newAcrossAxisMagnitude;
            double newUpAxisMagnitude;
            if (movingVector.CanNormalize())
            {
                // we need to calculate the angle between movingVector and the two axes:
                var distanceBetweenCenterAndHandle = movingVector.Magnitude();
                var upAxis = ellipse.NormalizedUpAxisInPatient;
                var upAxisAngle = upAxis.AngleInRadians(movingVector.Normalize());
                var acrossAxis = ellipse.NormalizedAcrossAxisInPatient;
                var acrossAxisAngle = acrossAxis.AngleInRadians(movingVector.Normalize());
                // Folding angles above pi/2 makes each length |cos| times the distance, so the
                // sign of movingVector does not matter. Example: with up (0,1,0), across (1,0,0),
                // the center at the origin and the handle at (3,4,0), movingVector is (-3,-4,0)
                // and the distance is 5. The cosine to up is -0.8, so the angle exceeds pi/2 and
                // the up length is 0.8*5 = 4; the across length is 0.6*5 = 3.
                newUpAxisMagnitude = upAxisAngle > (Math.PI / 2) ?
                    (Math.Cos(Math.PI - upAxisAngle) * distanceBetweenCenterAndHandle) :
                    (Math.Cos(upAxisAngle) * distanceBetweenCenterAndHandle);
                newAcrossAxisMagnitude = acrossAxisAngle > (Math.PI / 2) ?
                    (Math.Cos(Math.PI - acrossAxisAngle) * distanceBetweenCenterAndHandle) :
                    (Math.Cos(acrossAxisAngle) * distanceBetweenCenterAndHandle);
            }
            else
            {
                // A corner dragged onto the center collapses the ellipse to zero size.
                newUpAxisMagnitude = 0;
                newAcrossAxisMagnitude = 0;
            }
            return ellipse.WithSize(newUpAxisMagnitude, newAcrossAxisMagnitude);
        }

        /// <summary>
        /// Builds a fresh wrapper around the widget's current annotation; it must be an
        /// EllipseRoiWrapper or an EllipseWrapper for GetEllipseHandles to accept it.
        /// </summary>
        protected abstract IEllipseAnnotation CreateWrappedEllipse();

        /// <summary>
        /// Wraps the ellipse in read-write state so that handle positions can be computed for it;
        /// any other IEllipseAnnotation type throws ArgumentException.
        /// </summary>
        private static IReadOnlyState<Dictionary<int, Vector3>> GetEllipseHandles(IEllipseAnnotation ellipse, IReadOnlyState<Matrix44> patientToView)
        {
            var ellipseRoi = ellipse as EllipseRoiWrapper;
            if (ellipseRoi != null)
            {
                return new EllipseAnnotationHandles<EllipseRoiWrapper>(new ReadWriteState<EllipseRoiWrapper>(ellipseRoi), patientToView);
            }
            var ellipseWithText = ellipse as EllipseWrapper;
            if (ellipseWithText != null)
            {
                return new EllipseAnnotationHandles<EllipseWrapper>(new ReadWriteState<EllipseWrapper>(ellipseWithText), patientToView);
            }
            throw new ArgumentException("Unknown implementation of IEllipse");
        }
    }
}
