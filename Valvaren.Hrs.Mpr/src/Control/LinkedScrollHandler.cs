namespace Valvaren.Hrs.Mpr.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.DomainObjects.Annotations;
    using Valvaren.Hrs.Framework.Message;
    using Valvaren.Hrs.Framework.Tools;
    using Valvaren.Hrs.Framework.Transform;
    using Valvaren.Hrs.Common.Message;

    /// <summary>
    /// Send out needed requests and handles the scroll messages received back from other MPRs when they 
    /// complete their responses. After processing the full set of linked scroll responses, the 
    /// MprScrollOverlay is asked to move to the final point of interest result. 
    /// </summary>
    public class LinkedScrollHandler
    {
        #region Fields

        private readonly Func<MessageSource> _createMessageSource;
        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
        private readonly IReadOnlyState<double> _linkScrollAngleTolerance;
        private readonly IReadOnlyState<Vector3> _viewDirection;
        private readonly IReadOnlyState<Vector3> _intersectionPoint;
        private readonly IMessageFilter _thisGroupMprFilter;
        private readonly IIntersectionPointMutator _intersectionPointMutator;

        #endregion 
        #region Construction

        /// <summary>
        /// Constructs a LinkedScrollHandler instance. 
        /// </summary>
        /// <param name="createMessageSource">
        /// Requirement: does not return null.
        /// DataPath to the creator of the MessageSource.
        /// </param>
        /// <param name="registrationTransforms">
        /// Requirement: not null
        /// </param>
        /// <param name="viewDirection">
        /// Requirement: does not return null, value is normalized.
        /// </param>
        /// <param name="intersectionPoint">
        /// Requirement: does not return null.
        /// </param>
        /// <param name="thisGroupMprFilter">
        /// Requirement: does not accept messages from other links MPR groups and does accept from this link group.
        /// </param>
        /// <param name="intersectionPointMutator">
        /// Requirement: does not return null, not necessarily normalized.
        /// </param>
        public LinkedScrollHandler(
            Func<MessageSource> createMessageSource,
            IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms,
            IReadOnlyState<double> linkScrollAngleTolerance,
            IReadOnlyState<Vector3> viewDirection,
            IReadOnlyState<Vector3> intersectionPoint,
            IMessageFilter thisGroupMprFilter,
            IIntersectionPointMutator intersectionPointMutator)
        {
            _createMessageSource = PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");
            _registrationTransforms = PreconditionHelper.CheckNotNull(registrationTransforms, "registrationTransforms");
            _linkScrollAngleTolerance = PreconditionHelper.CheckNotNull(linkScrollAngleTolerance, "linkScrollAngleTolerance");
            _viewDirection = PreconditionHelper.CheckNotNull(viewDirection, "viewNormal");
            _intersectionPoint = PreconditionHelper.CheckNotNull(intersectionPoint, "intersectionPoint");
            _thisGroupMprFilter = PreconditionHelper.CheckNotNull(thisGroupMprFilter, "thisGroupMprFilter");
            _intersectionPointMutator = PreconditionHelper.CheckNotNull(intersectionPointMutator, "intersectionPointMutator");
        }
        #endregion
        #region Api
        /// <summary>
        /// All the linked scrollable MPRs look to see if they have a scroll slice of the same patient location.
        /// The closest one is responded with. Then when the entire list has been responded to the MprScrollOverlay
        /// which initiated all this will finally scroll to the chosen PoI
        /// </summary>
        /// <param name="message">
        /// Requirement: does not return null.
        /// </param>
        public void PreviewLinkedScroll(Message<LinkedScrollMessage> message)
        {
            // The matrix is keyed by the scrolling view's frame of reference ID and maps that
            // frame into this view's frame; with no entry, this view cannot place the scrolled
            // plane and adds no response.
            Matrix44 linkedFrameOfReferenceMatrixToScrollersFrameOfReferenceMatrix;
            bool foundMatrix = _registrationTransforms.Value.TryGetValue(
                message.MainMessage.ScrollPlane.FrameOfReference.ID,
                out linkedFrameOfReferenceMatrixToScrollersFrameOfReferenceMatrix);

            if (!foundMatrix)
            {
                // do nothing if we don't share registration with the scroller. There will be no
                // scroll to possible point in the other plane.
                return;
            }

            // The inverse is used to bring the scrolled plane's center and normal into this view's
            // coordinates so they can be compared with this view's intersection point and view
            // direction.
            Matrix44 scrollersFrameOfReferenceMatrixToLinkedFrameOfReferenceMatrix =
                linkedFrameOfReferenceMatrixToScrollersFrameOfReferenceMatrix.Invert();
            AnnotationPlane linkedViewPlane = message.MainMessage.ScrollPlane.ViewPlane;
            Vector3 linkedViewPlaneCenterInScrollerFrameOfReferenceCoords =
                scrollersFrameOfReferenceMatrixToLinkedFrameOfReferenceMatrix.Transform(linkedViewPlane.Center);
            // Transform33 applies only the rotational part, which is right for a direction: a
            // plane normal must not pick up the translation.
            Vector3 scrollPlaneNormalInLinkedFrameOfReferenceCoords =
                 scrollersFrameOfReferenceMatrixToLinkedFrameOfReferenceMatrix.Transform33(message.MainMessage.ScrollPlane.ViewPlane.Normal);

            Vector3 newIntersectionPoint;
            // Only the component of the offset along this view's direction is applied. For
            // example, a center 5 mm ahead and 3 mm to the side moves the point by 5 mm along the
            // direction.
            if (TryGetScrolledIntersectionPoint(
                linkedViewPlaneCenterInScrollerFrameOfReferenceCoords,
                scrollPlaneNormalInLinkedFrameOfReferenceCoords,
                _intersectionPoint.Value,  // intersectionPoint
                _viewDirection.Value,      // viewDirection
                _linkScrollAngleTolerance.Value,
                out newIntersectionPoint))
            {
                // The response is attached to the shared message and not applied here;
                // HandleLinkedScroll applies it once all views have answered.
                message.AddExtension(new PointOfInterestExtension(_createMessageSource(), newIntersectionPoint));
            } 
            // else do nothing. The original scroll delta will be the final scroll applied if nothing else happens.
        }

        /// <summary>
        /// Scrolls this MPR to the PoI provided by the list of extensions in the message. Will ignore results
        /// from any other group than our own.
        /// </summary>
        public void HandleLinkedScroll(Message<LinkedScrollMessage> message)
        {
            // only handle responses from our group
            List<PointOfInterestExtension> stillValidExtensions =
                message.Extensions
                       .OfType<PointOfInterestExtension>()
                       .Where(extension => _thisGroupMprFilter.AcceptMessage(extension.Source))
                       .ToList();

            // With no response from this group, the crosshair stays where the scroll itself left
            // it.
            if (!stillValidExtensions.Any())
            {
                // nothing matched up, can't scroll then.
                return;
            }

            // ASSUMPTION: There will only be one PointOfInterest coming back here since only
            // one MPR view in a link group can scroll at any given moment. (Makes fudging this
            // back down to a single PoI fine).
            // NOTE: If there are multiple remaining extensions, this is being called from
            // the scrolling MPR itself. Its loop passes all from all extensions to itself and
            // how can we know what came from others vs. which ones came from the original scroll?)
            Vector3 patientPoi = stillValidExtensions.First().PointOfInterest;
            // The point is already in this view's patient coordinates, so no further registration
            // is applied.
            _intersectionPointMutator.SetIntersectionPoint(patientPoi, Matrix44.Identity);
        }
        #endregion
        #region Protected Api
        /// <summary>
        /// Internal and virtual so the geometry can be replaced without building messages or
        /// states.
        /// </summary>
        internal virtual bool TryGetScrolledIntersectionPoint(
            Vector3 linkedScrollPlaneCenter,
            Vector3 linkedScrollPlaneNormal,
            Vector3 intersectionPoint,
            Vector3 viewDirection,
            double angleTolerance,
            out Vector3 newIntersectionPoint)
        {
            // if the planes (actually one plane and the orientation of the other) are not nearly parallel,
            // we cannot scroll
            if (! Vector3.AreParallel(viewDirection, linkedScrollPlaneNormal, angleTolerance))
            {
                // On false the out value is a zero vector and must not be used.
                newIntersectionPoint = default(Vector3);
                return false;
            }

            Vector3 scrollDeltaVector = linkedScrollPlaneCenter - intersectionPoint;
            // The projection assumes viewDirection has unit length; the constructor asks callers
            // for a normalized value.
            double scrollDelta = scrollDeltaVector.ExtentInDirection(viewDirection);
            Vector3 scrollDeltaAlongNormal = viewDirection.ScalarMultiply(scrollDelta);
            newIntersectionPoint = intersectionPoint + scrollDeltaAlongNormal;

            return true;
        }
        #endregion
    }
}
