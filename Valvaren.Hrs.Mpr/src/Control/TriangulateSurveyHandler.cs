/*
 * Switches a view between triangulation and survey, saving and restoring its view state around the
 * switch. HandleTriangulate ignores locations whose frame of reference has no registration
 * transform. On the first triangulate while the mode is off, it saves the view state carried for
 * this view and turns the mode on; it then moves the intersection point, centres on it and scrolls
 * to it. HandleSurvey restores the saved state and turns the mode off, but only if the mode is on.
 * Both handlers set cross-reference planes only when the message's source passes this view's
 * filter. Because saving happens only on the first triangulate, later triangulates keep the state
 * from before triangulation began.
 */
using System;
using System.Globalization;
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Framework.Transform;
using System.Linq;
using Valvaren.Hrs.Core;

namespace Valvaren.Hrs.Mpr.Control
{
    public class TriangulateSurveyHandler : ITriangulateSurveyHandler
    {
        private readonly IMessageFilter _thisViewMessageFilter;
        private readonly IReadOnlyState<bool> _triangulationMode;
        /// <summary>
        /// Transforms keyed by frame-of-reference ID; a missing key means the frame is not
        /// registered.
        /// </summary>
        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
        private readonly IReadOnlyState<Vector3> _intersectionPoint;
        private readonly ISurveyStatePersister _surveyStatePersistence;
        private readonly ITriangulationModeMutator _triangulationModeMutator;
        private readonly IPanToPointOfInterestMutator _panToPointOfInterestMutator;
        private readonly IIntersectionPointMutator _intersectionPointMutator;
        private IScrollToPointLocationMutator _scrollToPointMutator;
        private ICrossReferencePlanesMutator _crossReferencePlanesMutator;

        /// <summary>
        /// Throws ArgumentNullException naming the first null argument, checked in parameter order.
        /// </summary>
        public TriangulateSurveyHandler(
            IMessageFilter thisViewMessageFilter,
            IReadOnlyState<bool> triangulationMode,
            IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms,
            IReadOnlyState<Vector3> intersectionPoint,
            ISurveyStatePersister surveyStatePersistence,
            ITriangulationModeMutator triangulationModeMutator,
            IPanToPointOfInterestMutator panToPointOfInterestMutator,
            IIntersectionPointMutator intersectionPointMutator,
            IScrollToPointLocationMutator scrollToPointMutator,
            ICrossReferencePlanesMutator crossReferencePlanesMutator)
        {
            if (thisViewMessageFilter == null) throw new ArgumentNullException("thisViewMessageFilter");
            if (triangulationMode == null) throw new ArgumentNullException("triangulationMode");
            if (registrationTransforms == null) throw new ArgumentNullException("registrationTransforms");
            if (intersectionPoint == null) throw new ArgumentNullException("intersectionPoint");
            if (surveyStatePersistence == null) throw new ArgumentNullException("surveyStatePersistence");
            if (triangulationModeMutator == null) throw new ArgumentNullException("triangulationModeMutator");
            if (panToPointOfInterestMutator == null) throw new ArgumentNullException("panToPointOfInterestMutator");
            if (intersectionPointMutator == null) throw new ArgumentNullException("intersectionPointMutator");
            if (scrollToPointMutator == null) throw new ArgumentNullException("scrollToPointMutator");
            if (crossReferencePlanesMutator == null) throw new ArgumentNullException("crossReferencePlanesMutator");

            _thisViewMessageFilter = thisViewMessageFilter;
            _triangulationMode = triangulationMode;
            _registrationTransforms = registrationTransforms;
            _intersectionPoint = intersectionPoint;
            _surveyStatePersistence = surveyStatePersistence;
            _triangulationModeMutator = triangulationModeMutator;
            _panToPointOfInterestMutator = panToPointOfInterestMutator;
            _intersectionPointMutator = intersectionPointMutator;
            _scrollToPointMutator = scrollToPointMutator;
            _crossReferencePlanesMutator = crossReferencePlanesMutator;
        }

        public void HandleTriangulate(Message<TriangulateMessage> message)
        {
            Matrix44 transformStoreToRegistered;
            // If the store frame is not registered yet, there is nothing we can do.
            if (!_registrationTransforms.Value.TryGetValue(message.MainMessage.Location.FrameOfReference.ID, out transformStoreToRegistered))
                return;

            // State is saved only when entering the mode, so repeated triangulates do not
            // overwrite the survey state to be restored.
            if (!_triangulationMode.Value)
            {
                // Takes the first view-state extension whose source this view's filter accepts,
                // which is the state belonging to the receiving view.
                var mprExtension = message
                    .Extensions
                    .OfType<MprViewStateExtension>()
                    .FirstOrDefault(o => _thisViewMessageFilter.AcceptMessage(o.Source));

                if (mprExtension == null)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0} message from {1} did not contain a view state extension for the receiving view.", message.MainMessage.GetType().Name, message.MainMessage.Source.Id));

                _surveyStatePersistence.Save(mprExtension.CurrentState);

                _triangulationModeMutator.SetTriangulationMode(true);
            }

            // The location is given in the store frame, and the registration transform found above
            // maps it into the registered frame.
            _intersectionPointMutator.SetIntersectionPoint(message.MainMessage.Location.Location, transformStoreToRegistered);

            _panToPointOfInterestMutator.CentreOnPointOfInterest();
            _scrollToPointMutator.SetScrollToPointLocation(message.MainMessage.Location);
            if (_thisViewMessageFilter.AcceptMessage(message.MainMessage.Source))
            {
                _crossReferencePlanesMutator.SetCrossReferencePlanes();
            }
        }

        /// <summary>
        /// If the mode is already off, nothing is restored, but the view still scrolls to the
        /// current intersection point.
        /// </summary>
        public void HandleSurvey(SurveyMessage message)
        {
            if (_triangulationMode.Value)
            {
                _surveyStatePersistence.Restore();
                _triangulationModeMutator.SetTriangulationMode(false);
            }

            // Reads the intersection point after any restore, paired with the survey message's
            // frame of reference.
            _scrollToPointMutator.SetScrollToPointLocation(new PatientSpaceLocation(message.FrameOfReference, _intersectionPoint.Value));
            if (_thisViewMessageFilter.AcceptMessage(message.Source))
            {
                _crossReferencePlanesMutator.SetCrossReferencePlanes();
            }
        }
    }
}
