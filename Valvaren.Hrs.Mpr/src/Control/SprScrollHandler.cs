/*
 * Moves the view's intersection point when a linked scroll message arrives from another view.
 * Scroll pulls the scrolled plane from the message's first ViewPlaneExtension and the new point of
 * interest from its main message. SetIntersectionPoint then needs a registration transform for the
 * point's frame of reference and a plane parallel to this view, within the configured angle
 * tolerance. Only when both hold is the point passed on, with that transform, to the intersection
 * point mutator. Messages that fail either test are dropped without any change.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Mpr.Control
{
    public class SprScrollHandler
    {
        /// <summary>
        /// Registration transforms keyed by frame of reference ID; a frame with no entry cannot be
        /// linked.
        /// </summary>
        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
        private readonly IReadOnlyState<double> _linkScrollAngleTolerance;
        private readonly IReadOnlyState<Vector3> _viewNormal;
        private readonly IIntersectionPointMutator _intersectionPointMutator;
 
        public SprScrollHandler(IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms, IReadOnlyState<double> linkScrollAngleTolerance, 
            IReadOnlyState<Vector3> viewNormal, IIntersectionPointMutator intersectionPointMutator)
        {
            PreconditionHelper.CheckNotNull(registrationTransforms, "registrationTransforms");
            PreconditionHelper.CheckNotNull(linkScrollAngleTolerance, "linkScrollAngleTolerance");
            PreconditionHelper.CheckNotNull(viewNormal, "viewNormal");
            PreconditionHelper.CheckNotNull(intersectionPointMutator, "intersectionPointMutator");

            _registrationTransforms = registrationTransforms;
            _linkScrollAngleTolerance = linkScrollAngleTolerance;
            _viewNormal = viewNormal;
            _intersectionPointMutator = intersectionPointMutator;
        }

        public void Scroll(Message<ScrollMessage> message)
        {
            // A message without a view plane extension cannot be checked for parallelism, so it is
            // ignored.
            IEnumerable<ViewPlaneExtension> extensions = message.Extensions.OfType<ViewPlaneExtension>();
            if (!extensions.Any())
            {
                return;
            }
            AnnotationPlane viewPlane = extensions.First().ViewPlane;
            
            // A direct cast, so a main message of any other type throws InvalidCastException
            // rather than being skipped.
            SetPointOfInterestMessage pointOfInterestMessage = (SetPointOfInterestMessage)message.MainMessage;
            Vector3 poiLocation = pointOfInterestMessage.PatientSpaceLocation.Location;
            string poiFrameOfReferenceId = pointOfInterestMessage.PatientSpaceLocation.FrameOfReference.ID;

            SetIntersectionPoint(poiLocation, viewPlane, poiFrameOfReferenceId);
        }

        private void SetIntersectionPoint(Vector3 intersectionPoint, AnnotationPlane viewPlane, string frameOfReferenceId)
        {
            Matrix44 transformFromThatFrameOfReferenceToTheViewWindowFrameOfReference;
            // The looked-up transform is used both for the parallel test and by the mutator to
            // place the point.
            bool transformFound = _registrationTransforms.Value.TryGetValue(frameOfReferenceId, out transformFromThatFrameOfReferenceToTheViewWindowFrameOfReference);
            if (!transformFound)
            {
                return;
            }

            if (!PlaneIsParallelToCurrentView(viewPlane, transformFromThatFrameOfReferenceToTheViewWindowFrameOfReference))
            {
                return;
            }

            // The point is passed in its source frame, untransformed, together with the transform.
            _intersectionPointMutator.SetIntersectionPoint(intersectionPoint, transformFromThatFrameOfReferenceToTheViewWindowFrameOfReference);
        }

        private bool PlaneIsParallelToCurrentView(AnnotationPlane plane, Matrix44 frameOfReferenceTransform)
        {
            Vector3 planeNormal = plane.ZAxis;
            // Transform33 uses only the rotation part of the matrix, because translating a
            // direction vector would change it.
            Vector3 planeNormalView = frameOfReferenceTransform.Invert().Transform33(planeNormal); // view space -> plane space, uses 33 transform to ignore translation
            double linkScrollAngleTolerance = _linkScrollAngleTolerance.Value;
            // The view normal and the mapped plane normal must agree within the tolerance, so
            // scrolling in a view at an oblique angle does not move this one.
            return Vector3.AreParallel(_viewNormal.Value, planeNormalView, linkScrollAngleTolerance);
        }
    }
}
