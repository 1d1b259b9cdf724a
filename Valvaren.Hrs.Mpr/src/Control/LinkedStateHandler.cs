using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Implements the state management for MPR views.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The essence of linked state management is to apply placement and zoom states of all views and to allow one linked view
    /// to lead the others. This is implemented by exchanging state information through a message/event mechanism whenever
    /// state changes. A newly initialized view will apply the state from a linked view if exists. If no linked view exists,
    /// default placement and zoom state is used, i.e. showing the whole volume centered. When a view is placed in survey mode
    /// or survey is updated, the entire synchronized state is saved through the state persister. A view can go into linked
    /// survey mode, which is indicated through the triangulation mode state, which is managed by this
    /// class. When placement and zoom information is received from another view, that view is leading the synchronized states.
    /// </para>
    /// <para>
    /// In triangulation mode, the synchronization of synchronized state is done against the saved synchronized state. This way a
    /// view can move freely between triangulation and non-triangulation mode, without its range being clamped to the lead
    /// views, if the lead view was zoomed after the saved survey state.
    /// </para>
    /// <para>
    /// Independent of the linked state are core rotation, lut, projection mode, slab thickness, and slab orientation.
    /// Core rotation is kept synchronized between main and local views by a KeepRotationInSyncHandler. Registration
    /// transforms allows for sharing of linked state between MPR and volume view with different frames of reference.
    /// </para>
    /// </remarks>
    public class LinkedStateHandler : ILinkedStateHandler
    {
        /// <summary>
        /// Creates an instance of the LinkedStateHandler.
        /// </summary>
        /// <param name="registrationTransforms">The current registration transforms to transform between frames of
        /// reference.</param>
        /// <param name="viewType">The type of view this instance should control.</param>
        /// <param name="triangulationMode">The triangulation mode of this view.</param>
        /// <param name="lut">The lut of this view.</param>
        /// <param name="projectionMode">The projection mode of this view.</param>
        /// <param name="slabThicknessMutator">The mutator to edit the slab thickness of this view.</param>
        /// <param name="triangulationModeMutator">The mutator to switch this view's triangulation mode.</param>
        /// <param name="linkedStateMutator">The mutator to edit the placement and zoom state of this view.</param>
        /// <param name="surveyStatePersister">The persister to save this view's synchronized state.</param>
        /// <param name="imageRotationMutator">The mutator that is used to reset the image rotation of this view if needed.</param>
        /// <param name="linkedScrollLocationMutator">The mutator that is used to update the scroll location of this view.</param>
        /// <param name="scrollToPointLocationMutator">The mutator that is used to clear a potential set linked point in the scroll tool.</param>
        public LinkedStateHandler(
            IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms,
            IReadOnlyState<PresentationModel.ViewType> viewType,
            IReadWriteState<bool> triangulationMode,
            IReadWriteState<Lut> lut,
            IReadWriteState<ProjectionMode> projectionMode,
            ISlabThicknessMutator slabThicknessMutator,
            ITriangulationModeMutator triangulationModeMutator,
            ILinkedStateMutator linkedStateMutator,
            ISurveyStatePersister surveyStatePersister,
            IImageRotationMutator imageRotationMutator,
            ILinkedScrollLocationMutator linkedScrollLocationMutator,
            IScrollToPointLocationMutator scrollToPointLocationMutator)
        {
            PreconditionHelper.CheckNotNull(registrationTransforms, "registrationTransforms");
            PreconditionHelper.CheckNotNull(viewType, "viewType");
            PreconditionHelper.CheckNotNull(triangulationMode, "triangulationMode");
            PreconditionHelper.CheckNotNull(lut, "lut");
            PreconditionHelper.CheckNotNull(projectionMode, "projectionMode");
            PreconditionHelper.CheckNotNull(slabThicknessMutator, "slabThicknessMutator");
            PreconditionHelper.CheckNotNull(triangulationModeMutator, "triangulationModeMutator");
            PreconditionHelper.CheckNotNull(linkedStateMutator, "linkedStateMutator");
            PreconditionHelper.CheckNotNull(surveyStatePersister, "surveyStatePersister");
            PreconditionHelper.CheckNotNull(imageRotationMutator, "imageRotationMutator");
            PreconditionHelper.CheckNotNull(linkedScrollLocationMutator, "linkedScrollLocationMutator");
            PreconditionHelper.CheckNotNull(scrollToPointLocationMutator, "scrollToPointLocationMutator");

            _registrationTransforms = registrationTransforms;
            _viewType = viewType;
            _triangulationMode = triangulationMode;
            _lut = lut;
            _projectionMode = projectionMode;
            _slabThicknessMutator = slabThicknessMutator;
            _triangulationModeMutator = triangulationModeMutator;
            _linkedStateMutator = linkedStateMutator;
            _surveyStatePersister = surveyStatePersister;
            _imageRotationMutator = imageRotationMutator;
            _linkedScrollLocationMutator = linkedScrollLocationMutator;
            _scrollToPointLocationMutator = scrollToPointLocationMutator;
        }

        /// <summary>
        /// Handles the promoting and state selection of linked state.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This methods selects the most fitting adoptable linked states, adopts those states, and promotes the main view to
        /// the main view of all extensions.
        /// </para>
        /// <para>
        /// If the main view can not adopt any linked state (e.g. because a cardio view is lead, and the main view is a lung view),
        /// the current state of the main view message is re-used for exchange with other views.
        /// </para>
        /// <para>
        /// The promote linked state messages are preprocessed to replace extensions from views with a current state that was
        /// shown but that were shown very recently with a corresponding message extension that has the current state of the
        /// view as re-used original message source of the original main view.
        /// </para>
        /// </remarks>
        /// <param name="message">The initiating promote linked state message.</param>
        public void HandlePromoteLinkedState(Message<PromoteLinkedStateMessage> message)
        {
            // Replacement must happen before the main view is singled out, because a replaced
            // extension takes its source from the original message source and is therefore
            // compared by that id.
            var linkedStateExtensions =
                PreferShownTransformedCurrentState(message.MainMessage.ConsolidatedExtensions.OfType<MprViewStateExtension>(),
                                                   message.Extensions.OfType<MprViewStateExtension>());

            // Exactly one extension must come from the main view; none or several (duplicate
            // sources) means nothing can be adopted, so the message is dropped with a warning and
            // this view's state is left untouched.
            var mainViewStateExtension = ImmutableCollection.Create(linkedStateExtensions.Where(ex => ex.Source.Id == message.MainMessage.Source.Id));
            if (mainViewStateExtension.Count != 1)
            {
                _Log.Warn("No message extension from main view.");
                return;
            }

            var linkedViewExtensions = ImmutableCollection.Create(linkedStateExtensions.Except(mainViewStateExtension));

            // The main view's extension is itself a candidate, so a null lead source means no
            // extension of this view's type had a known frame of reference.
            var leadViewSource = FindAndAdoptMatchingState(mainViewStateExtension.Single(), linkedViewExtensions, null);
            var resetMAsView = message.Extensions.OfType<ResetViewMessageExtension>().Any();
            //Only reset image rotation if non linked main view or if the leading view is not of the same type
            if (leadViewSource == null || !HasSameTypeAsThisView(leadViewSource))
            {
                if (resetMAsView)
                {
                    _imageRotationMutator.SetImageRotation(0);
                }
            }
        }

        /// <summary>
        /// Preprocesses promoted linked state to replace the extensions of views that are currently transitioning to be
        /// presented with the current state that matches the presentation anatomy.
        /// </summary>
        /// <remarks>
        /// Transitioning means the view presents the next (or previous) anatomy. If another view with the same anatomy as the
        /// newly presented one is also transitioning to present the same anatomy, or whose shown anatomy has been presented
        /// previously (within the <see cref="ViewState.ViewHasBeenPresentedTimeSpan"/>), processing of the newly selected anatomy
        /// is superfluous. Instead the shown anatomy of that transitioning view is used. This is only valid if the original
        /// transitioning view's current state (which is where the current transformation matrix is communicated in promote
        /// linked state messages) is replaced as original message source of the new extension.
        /// </remarks>
        /// <param name="originalViewStateExtensions">The linked state extensions with the current states of views.</param>
        /// <param name="transformedViewStateExtensions">The linked state extensions that with the view states of views that were
        /// recently shown.</param>
        /// <returns>The modified linked state extensions.</returns>
        private static ImmutableCollection<MprViewStateExtension> PreferShownTransformedCurrentState(
            IEnumerable<MprViewStateExtension> originalViewStateExtensions,
            IEnumerable<MprViewStateExtension> transformedViewStateExtensions)
        {
            var currentStateandReusedSourcePartition =
                originalViewStateExtensions.ToLookup(o => o.CurrentState.ViewHasBeenShownOrHasMatchedAnatomyOfShownView);
            // ToLookup returns an empty sequence for a missing key, so all-shown or all-unshown
            // input needs no special case.
            var shownCurrentStatesAndReusedSources = currentStateandReusedSourcePartition[true];
            var unshownCurrentStates = currentStateandReusedSourcePartition[false];

            // Each unshown extension is rebuilt with its original message source as both source
            // and original source, so a substituted shown state still carries the id of the view
            // it replaces.
            var transformedUnshownCurrentStates = unshownCurrentStates
                .Select(o => ReturnOriginalOrSelectAnyShownTransformedCurrentState(o, transformedViewStateExtensions))
                .Select(o => new MprViewStateExtension(o.OriginalMessageSource, o.OriginalMessageSource, o.FrameOfReferenceId,
                                                       o.CurrentState, o.SavedSurveyState));

            return ImmutableCollection.Create(shownCurrentStatesAndReusedSources.Concat(transformedUnshownCurrentStates));
        }

        /// <summary>
        /// Returns the original (current state is unshown) or transformed current state (current state is shown) extension.
        /// </summary>
        /// <param name="original">The original message extension.</param>
        /// <param name="transformedViewStateExtensions">The extensions of views that were recently shown.</param>
        /// <returns>The original message extension or a transformed message extension with a shown current state of view in
        /// which the current state of original extension was reused.</returns>
        private static MprViewStateExtension ReturnOriginalOrSelectAnyShownTransformedCurrentState(
            MprViewStateExtension original, IEnumerable<MprViewStateExtension> transformedViewStateExtensions)
        {
            // The first recently shown extension whose original source is this view wins; if none
            // matches, the original extension is kept unchanged.
            return transformedViewStateExtensions
                .Where(o => o.CurrentState.ViewHasBeenShownOrHasMatchedAnatomyOfShownView)
                .Where(o => o.OriginalMessageSource == original.Source)
                .DefaultIfEmpty(original)
                .FirstOrDefault();
        }

        /// <summary>
        /// Picks the placement and zoom state to adopt, applies it with the optional intra-group
        /// lut, projection and slab state, and returns the source of the adopted current state, or
        /// null when none could be adopted.
        /// </summary>
        public MessageSource FindAndAdoptMatchingState(MprViewStateExtension mainViewExtension,
                                                       ImmutableCollection<MprViewStateExtension> viewStateExtensions,
                                                       MprViewStateExtension intraGroupStateExtension)
        {
            PreconditionHelper.CheckNotNull(mainViewExtension, "mainViewExtension");
            PreconditionHelper.CheckNotNull(viewStateExtensions, "otherViewStateExtensions");

            // Only same-type views whose frame of reference has a registration transform are
            // candidates, so TransformForFrameOfReferenceId cannot fail for any extension kept
            // here.
            var placementAndZoomStateExtensions =
                ImmutableCollection.Create(viewStateExtensions.WithAdded(mainViewExtension).Where(HasSameTypeAsThisView).Where(CanBeRegisteredWithThisView));

            //Current state is employed to leave a view that is animating in its current placement. The resulting values will be
            //applied to the animating views eventually.
            var currentPlacementAndZoomStateValues = SelectPlacementAndZoomStates(placementAndZoomStateExtensions, o => o.CurrentState);
            //However, we switch over to a persisted survey state (or 'core state') when the view is in triangulation mode, in order
            //to keep the placement, etc. constant when leaving a synchronized view to return later.
            var savedSurveyPlacementAndZoomStateValues = SelectPlacementAndZoomStates(placementAndZoomStateExtensions, o => o.SavedSurveyState);

            // Without an intra-group extension the lut, projection mode and slab thickness of this
            // view stay as they are.
            var currentIntraGroupPresentationStateValues = intraGroupStateExtension == null ? null : intraGroupStateExtension.CurrentState;
            var savedSurveyIntraGroupPresentationStateValues = intraGroupStateExtension == null ? null : intraGroupStateExtension.SavedSurveyState;

            AdoptStateValues(mainViewExtension.CurrentState.Triangulated,
                             currentPlacementAndZoomStateValues,
                             currentIntraGroupPresentationStateValues,
                             savedSurveyPlacementAndZoomStateValues,
                             savedSurveyIntraGroupPresentationStateValues);

            return currentPlacementAndZoomStateValues != null ? currentPlacementAndZoomStateValues.MessageSource : null;
        }

        /// <summary>
        /// In triangulation mode the saved survey state is applied first and persisted, then the
        /// current state is applied on top; this order keeps the saved state as the persisted
        /// reference while still leaving the view at the current placement.
        /// </summary>
        private void AdoptStateValues(bool viewShouldBeInTriangulationMode,
                                      ViewStateAndFrameOfReferenceTransform currentPlacementAndZoomStateValues,
                                      MprViewState currentIntraGroupPresentationStateValues,
                                      ViewStateAndFrameOfReferenceTransform savedSurveyPlacementAndZoomStateValues,
                                      MprViewState savedSurveyIntraGroupPresentationStateValues)
        {
            if (viewShouldBeInTriangulationMode)
            {
                if (savedSurveyPlacementAndZoomStateValues != null)
                {
                    _linkedStateMutator.UpdateFromLinkedView(savedSurveyPlacementAndZoomStateValues.PlacementAndZoomStateValues,
                                                             savedSurveyPlacementAndZoomStateValues.FrameOfReferenceTransform);
                }
                if (savedSurveyIntraGroupPresentationStateValues != null)
                {
                    SetIntraGroupSynchronizedState(savedSurveyIntraGroupPresentationStateValues);
                }
                // Save runs whenever the view enters or stays in triangulation mode, even if no
                // saved survey state was adopted.
                _surveyStatePersister.Save();
                _triangulationModeMutator.SetTriangulationMode(true);
            }
            else
            {
                // The mode is only cleared when it is set, so leaving a non-triangulated view
                // alone causes no extra change.
                if (_triangulationMode.Value)
                {
                    _triangulationModeMutator.SetTriangulationMode(false);
                }
            }
            if (currentPlacementAndZoomStateValues != null)
            {
                _linkedStateMutator.UpdateFromLinkedView(currentPlacementAndZoomStateValues.PlacementAndZoomStateValues,
                                                         currentPlacementAndZoomStateValues.FrameOfReferenceTransform);
            }
            if (currentIntraGroupPresentationStateValues != null)
            {
                SetIntraGroupSynchronizedState(currentIntraGroupPresentationStateValues);
            }
        }

        public void UpdateLinkedScrollLocation()
        {
            // A pending scroll-to-point location is cleared first so it cannot override the linked
            // scroll location set next.
            _scrollToPointLocationMutator.ClearScrollToPointLocation();
            _linkedScrollLocationMutator.SetLinkedScrollLocation();
        }

        private ViewStateAndFrameOfReferenceTransform SelectPlacementAndZoomStates(
            IEnumerable<MprViewStateExtension> placementAndZoomStateExtensions, Func<MprViewStateExtension, MprViewState> selectViewState)
        {
            // Extensions without the selected state are ignored; shown views are preferred,
            // otherwise the first remaining extension is used, and null is returned when none
            // remain.
            var viewStates = ImmutableCollection.Create(placementAndZoomStateExtensions.Select(o => new { Extension = o, State = selectViewState(o) }).Where(o => o.State != null));
            var viewsState = viewStates.Where(o => o.State.ViewHasBeenShownOrHasMatchedAnatomyOfShownView);
            var state =
                viewsState.DefaultIfEmpty(viewStates.FirstOrDefault()).Where(o => o != null)
                          .Select(o => CreateViewStateWithFrameOfReferenceTransform(o.Extension, o.State)).FirstOrDefault();

            return state;
        }

        private ViewStateAndFrameOfReferenceTransform CreateViewStateWithFrameOfReferenceTransform(
            MprViewStateExtension placementAndZoomStateExtension, MprViewState viewState)
        {
            return new ViewStateAndFrameOfReferenceTransform(placementAndZoomStateExtension.Source, viewState,
                                                             TransformForFrameOfReferenceId(placementAndZoomStateExtension.FrameOfReferenceId));
        }

        private Matrix44 TransformForFrameOfReferenceId(string frameOfReferenceId)
        {
            Matrix44 transform;
            // Throws when the frame of reference has no registration transform; callers filter
            // candidates with CanBeRegisteredWithThisView beforehand.
            if (!_registrationTransforms.Value.TryGetValue(frameOfReferenceId, out transform))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                                  "No frame of reference transform found for {0}.",
                                                                  frameOfReferenceId));
            }

            return transform;
        }

        private bool HasSameTypeAsThisView(IMessageExtension messageExtension)
        {
            return HasSameTypeAsThisView(messageExtension.Source);
        }

        private bool HasSameTypeAsThisView(MessageSource otherViewSource)
        {
            return otherViewSource.ViewType == _viewType.Value;
        }

        private bool CanBeRegisteredWithThisView(MprViewStateExtension messageExtension)
        {
            return _registrationTransforms.Value.ContainsKey(messageExtension.FrameOfReferenceId);
        }

        /// <summary>
        /// Only lut, projection mode and slab thickness are shared within a group; placement and
        /// zoom go through the linked state mutator.
        /// </summary>
        private void SetIntraGroupSynchronizedState(MprViewState state)
        {
            _lut.Value = state.Lut;
            _projectionMode.Value = state.ProjectionMode;
            _slabThicknessMutator.SetSlabThickness(state.SlabThickness);
        }

        private class ViewStateAndFrameOfReferenceTransform
        {
            public ViewStateAndFrameOfReferenceTransform(MessageSource source, MprViewState placementAndZoomStateValues,
                                                         Matrix44 frameOfReferenceTransform)
            {
                MessageSource = PreconditionHelper.CheckNotNull(source, "source");
                PlacementAndZoomStateValues = PreconditionHelper.CheckNotNull(placementAndZoomStateValues, "placementAndZoomStateValues");
                FrameOfReferenceTransform = frameOfReferenceTransform;
            }

            public MessageSource MessageSource { get; private set; }
            public MprViewState PlacementAndZoomStateValues { get; private set; }
            public Matrix44 FrameOfReferenceTransform { get; private set; }
        }

        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
        private readonly IReadWriteState<bool> _triangulationMode;
        private readonly IReadOnlyState<PresentationModel.ViewType> _viewType;
        private readonly IReadWriteState<Lut> _lut;
        private readonly IReadWriteState<ProjectionMode> _projectionMode;
        private readonly ISlabThicknessMutator _slabThicknessMutator;
        private readonly ITriangulationModeMutator _triangulationModeMutator;
        private readonly ILinkedStateMutator _linkedStateMutator;
        private readonly ISurveyStatePersister _surveyStatePersister;
        private readonly IImageRotationMutator _imageRotationMutator;
        private readonly ILinkedScrollLocationMutator _linkedScrollLocationMutator;
        private readonly IScrollToPointLocationMutator _scrollToPointLocationMutator;

        private static readonly log4net.ILog _Log = log4net.LogManager.GetLogger(typeof(LinkedStateHandler));
    }
}
