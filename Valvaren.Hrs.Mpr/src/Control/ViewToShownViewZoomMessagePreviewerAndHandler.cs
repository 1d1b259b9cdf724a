/*
 * Keeps this view's zoom consistent with zoom messages and linked-state promotions from other
 * views, converting another view's image-to-view scale factor through a view-to-view transform.
 * During preview it attaches extensions to the message. These are rebuilt view-state extensions
 * for not-yet-shown views of this view's type, and a zoom extension tagged with this instance's
 * source and the message's source as its origin. During handling it picks the extension belonging
 * to the message's source, possibly swapping in one whose scale factor is already valid, and
 * applies it through the zoom mutator inside the injected suppression delegate. A registration
 * transform for the message's frame of reference must exist for either zoom step to act.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Mpr.Transform;

namespace Valvaren.Hrs.Mpr.Control
{
    public class ViewToShownViewZoomMessagePreviewerAndHandler
    {
        private readonly Action<Action> _suppressStateChangeMessages;
        private readonly IMprZoomImageToViewAboutPointMutator _zoomMutator;
        private readonly Func<MessageSource> _createMessageSource;
        private readonly IMessageFilter _thisViewTypeFilter;
        private readonly IReadOnlyState<ImmutableDictionary<string,Matrix44>> _registrationTransforms;
        private readonly IReadOnlyState<bool> _viewIsShown;
        private readonly ViewToViewZoomScaleFactorTransform _zoomScaleFactorTransform;

        public ViewToShownViewZoomMessagePreviewerAndHandler(
            Func<MessageSource> createMessageSource,
            IMessageFilter thisViewTypeFilter,
            Action<Action> suppressStateChangeMessages,
            IMprZoomImageToViewAboutPointMutator zoomMutator,
            ViewToViewZoomScaleFactorTransform zoomScaleFactorTransform,
            IReadOnlyState<ImmutableDictionary<string,Matrix44>> registrationTransforms,
            IReadOnlyState<bool> viewIsShown
            )
        {
            PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");
            PreconditionHelper.CheckNotNull(thisViewTypeFilter, "thisViewTypeFilter");
            PreconditionHelper.CheckNotNull(suppressStateChangeMessages, "suppressStateChangeMessages");
            PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            PreconditionHelper.CheckNotNull(zoomScaleFactorTransform, "zoomScaleFactorTransform");
            PreconditionHelper.CheckNotNull(registrationTransforms, "registrationTransforms");
            PreconditionHelper.CheckNotNull(viewIsShown, "viewIsShown");

            _createMessageSource = createMessageSource;
            _thisViewTypeFilter = thisViewTypeFilter;
            _suppressStateChangeMessages = suppressStateChangeMessages;
            _zoomMutator = zoomMutator;
            _zoomScaleFactorTransform = zoomScaleFactorTransform;
            _registrationTransforms = registrationTransforms;
            _viewIsShown = viewIsShown;
        }

        /// <summary>
        /// Does nothing unless this view is shown. For each consolidated view-state extension that
        /// passes this view's type filter and whose state is not yet shown or matched to shown
        /// anatomy, it adds a rebuilt extension. Its scale factor and shown flag come from
        /// TransformZoomScaleFactors, and the rest of the state is copied unchanged.
        /// </summary>
        public void PreviewPromoteLinkedState(Message<PromoteLinkedStateMessage> message)
        {
            if ( _viewIsShown.Value )
            {
                IEnumerable<MprViewStateExtension> mprViewStateExtensions = message.MainMessage.ConsolidatedExtensions.OfType<MprViewStateExtension>()
                                                                                   .Where(o => !o.CurrentState.ViewHasBeenShownOrHasMatchedAnatomyOfShownView)
                                                                                   .Where(HasSameTypeAsThisView);
                foreach ( MprViewStateExtension viewStateExtension in mprViewStateExtensions )
                    message.AddExtension(CreateViewStateExtensionWithTransformedCurrentState(viewStateExtension));
            }
        }

        /// <summary>
        /// If the frame of reference has no registration transform, this instance adds no
        /// extension, and its view then has nothing to pick up in HandleSetZoom.
        /// </summary>
        public void PreviewSetZoom(Message<SetZoomMessage> message)
        {
            Matrix44 transform;
            if ( _registrationTransforms.Value.TryGetValue(message.MainMessage.FrameOfReferenceId, out transform) )
            {
                // The patient-space point is mapped with the inverse of the registration
                // transform; a missing point stays null and is passed on as null.
                Vector3? thisViewPatientSpacePoint = message.MainMessage.PatientSpacePoint != null
                                                         ? transform.Invert()
                                                                    .Transform(message.MainMessage.PatientSpacePoint.Value)
                                                         : (Vector3?)null;
                // The main message's source becomes the extension's original source, which
                // HandleSetZoom later compares against when it looks for a valid substitute.
                message.AddExtension(CreateTransformedZoomScaleFactorExtension(thisViewPatientSpacePoint, message.MainMessage.Source, message.MainMessage.ZoomStateValues));
            }
        }

        /// <summary>
        /// Reads the zoom extensions that the previewers added to this message. The one whose
        /// Source id equals the main message's source id is the extension built by the instance
        /// living in the view that started the zoom.
        /// </summary>
        public void HandleSetZoom(Message<SetZoomMessage> message)
        {
            //get individual zoomScaleFactorsExtensions
            ImmutableCollection<ZoomScaleFactorsExtension> zoomScaleFactorsExtensions =
                ImmutableCollection.Create(message.Extensions.OfType<ZoomScaleFactorsExtension>());
            //check whether there is an extension from the source of the main message.
            ImmutableCollection<ZoomScaleFactorsExtension> mainViewExtensions =
                ImmutableCollection.Create(zoomScaleFactorsExtensions.Where
                    (ex => ex.Source.Id == message.MainMessage.Source.Id));
            // Zero matches, or duplicates with the same id, leave the zoom untouched.
            if ( mainViewExtensions.Count != 1 )
                return;
            ImmutableCollection<ZoomScaleFactorsExtension> otherViewExtensions =
                ImmutableCollection.Create(zoomScaleFactorsExtensions.Except(mainViewExtensions));
            //check whether this view has a valid zoomScaleFactor as well as the original other extension
            ZoomScaleFactorsExtension mainViewExtension = mainViewExtensions.Single();

            // If the originating view's own values are not yet shown or matched, it takes the
            // first other extension that is valid and whose OriginalMessageSource equals the main
            // extension's source. If there is none, DefaultIfEmpty keeps the original main
            // extension, so invalid values can still be applied.
            if ( !mainViewExtension.ZoomStateValues.ViewHasBeenShownOrHasMatchedAnatomyOfShownView )
            {
                IEnumerable<ZoomScaleFactorsExtension> viewsWithValidZoomScaleFactors = otherViewExtensions.Where(
                    o => o.ZoomStateValues.ViewHasBeenShownOrHasMatchedAnatomyOfShownView
                    );
                mainViewExtension = viewsWithValidZoomScaleFactors.Where(o => o.OriginalMessageSource == mainViewExtension.Source)
                                                                  .DefaultIfEmpty(mainViewExtension)
                                                                  .First();
            }

            // Without a registration transform for this frame of reference, nothing is applied.
            // The point passed on is the one computed in the chosen extension's preview, and it
            // may be null.
            Matrix44 transform;
            if ( _registrationTransforms.Value.TryGetValue(message.MainMessage.FrameOfReferenceId, out transform) )
            {
                // The mutator receives the chosen extension's shown flag, scale factor and point
                // together with the registration transform. The call runs only through the
                // injected suppression delegate, which decides how it is executed.
                SuppressStateChangeMessages(
                    () => _zoomMutator.SetZoomAboutPoint(
                        mainViewExtension.ZoomStateValues.ViewHasBeenShownOrHasMatchedAnatomyOfShownView,
                        mainViewExtension.ZoomStateValues.ImageMMToViewMMScaleFactor,
                        mainViewExtension.PatientSpacePoint,
                        transform));
            }
        }

        /// <summary>
        /// The new extension's source is this instance, while the original source, frame of
        /// reference and saved survey state are carried over. Only the shown flag and scale factor
        /// inside the state may differ.
        /// </summary>
        private MprViewStateExtension CreateViewStateExtensionWithTransformedCurrentState(MprViewStateExtension viewStateExtension) =>
            new MprViewStateExtension(CreateMessageSource(),
                                      viewStateExtension.Source,
                                      viewStateExtension.FrameOfReferenceId,
                                      CreateMprStateWithShownImageToViewScaleFactor(
                                          viewStateExtension.CurrentState,
                                          TransformZoomScaleFactors(
                                              viewStateExtension.Source,
                                              ZoomModeAndScaleFactorStateValues.Create(viewStateExtension.CurrentState))),
                                      viewStateExtension.SavedSurveyState);

        private ZoomScaleFactorsExtension CreateTransformedZoomScaleFactorExtension(Vector3? thisViewPatientSpacePoint, MessageSource otherMessageSource, ZoomModeAndScaleFactorStateValues zoomStateValues) =>
            new ZoomScaleFactorsExtension(CreateMessageSource(),
                                          otherMessageSource,
                                          TransformZoomScaleFactors(otherMessageSource, zoomStateValues),
                                          thisViewPatientSpacePoint);

        /// <summary>
        /// Values from another source are converted by the view-to-view transform, and values from
        /// this instance's own source are returned as they are. The sources are compared by Id,
        /// because the factory is called afresh on each use.
        /// </summary>
        private ZoomModeAndScaleFactorStateValues TransformZoomScaleFactors(MessageSource otherMessageSource, ZoomModeAndScaleFactorStateValues zoomStateValues)
        {
            MessageSource thisMessageSource = CreateMessageSource();
            return otherMessageSource.Id != thisMessageSource.Id
                       ? _zoomScaleFactorTransform.TransformZoomScaleFactors(zoomStateValues)
                       : zoomStateValues;
        }

        private MessageSource CreateMessageSource() =>
            _createMessageSource();

        /// <summary>
        /// Copies every field of the current state except the shown flag and the image-to-view
        /// scale factor. The zoom is rebuilt from the state's ZoomModeToMonitorPixels and ZoomMode.
        /// </summary>
        private static MprViewState CreateMprStateWithShownImageToViewScaleFactor(MprViewState currentState, ZoomModeAndScaleFactorStateValues zoomStateValues) =>
            new MprViewState(currentState.PointOfInterest,
                             currentState.PatientRotation,
                             currentState.PrimaryOrientation,
                             zoomStateValues.ViewHasBeenShownOrHasMatchedAnatomyOfShownView,
                             zoomStateValues.ImageMMToViewMMScaleFactor,
                             new Zoom(currentState.ZoomModeToMonitorPixels, currentState.ZoomMode),
                             currentState.Pan, currentState.ImageRotation, currentState.InvariantViewpoint,
                             currentState.Triangulated, currentState.Lut, currentState.SlabThickness,
                             currentState.ProjectionMode, currentState.CrosshairLength);

        /// <summary>
        /// The filter is applied to the extension's source, not to the extension itself.
        /// </summary>
        private bool HasSameTypeAsThisView(IMessageExtension messageExtension)
        {
            return _thisViewTypeFilter.AcceptMessage(messageExtension.Source);
        }

        private void SuppressStateChangeMessages(Action action)
        {
            // The action is handed to the injected delegate, which decides whether and when it
            // runs.
            _suppressStateChangeMessages(action);
        }
    }
}
