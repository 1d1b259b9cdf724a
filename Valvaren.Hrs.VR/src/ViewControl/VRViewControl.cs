/*
 * Implements a volume-rendering image view that shows its volume either as an SVR or a MIP
 * underlay. Create must run on the WPF dispatcher thread. It builds the cached view context and
 * the volume data and services, constructs the control, and returns it wrapped in a
 * PluggedViewControl together with two callbacks that attach message handlers later.
 * RefreshViewComponents applies the cached display type and turns loading-sensitive overlays off
 * or on according to the disable-rendering state. Window/level queries go to a dedicated provider,
 * and secondary capture goes to the exporter that matches the display type. Many message routes
 * share _groupScrollToPointLocation and reset it to null when views in the group or linked views
 * scroll, reorient or reset.
 */
#region Using Directives

using System;
using System.Collections.Immutable;
using System.Linq;
using System.ServiceModel;
using System.Windows;

using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Common.View;
using Valvaren.Hrs.Common.ViewControl;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.PresentationModel;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.VR.Cache;
using Valvaren.Hrs.VR.Control;
using Valvaren.Hrs.VR.Message;
using Valvaren.Hrs.VR.Transform;

using log4net;
using Valvaren.Hrs.VR.Tools;

#endregion

namespace Valvaren.Hrs.VR.ViewControl
{
    public partial class VRViewControl : ImageViewControl<IViewContextVR>, IWindowLevelDataProviderVR, IDicomImageDataProvider
    {
        // ReSharper disable InconsistentNaming
        private static readonly ILog _Log = LogManager.GetLogger(typeof(VRViewControl));
        // ReSharper restore InconsistentNaming

        private bool _disposed;

        /// <summary>
        /// Every IWindowLevelDataProviderVR member of this class forwards to this provider
        /// unchanged.
        /// </summary>
        private readonly VRWindowLevelDataProvider _windowLevelDataProvider;
        private readonly IVolume3d _volume;
        private readonly IReadWriteState<WindowLevel> _dicomWindowLevel;
        /// <summary>
        /// ReleaseVolumeServiceAndInvalidateServiceState calls ForceUnavailable on this after an
        /// out-of-memory release.
        /// </summary>
        private readonly VolumeServiceStateClient _volumeServiceState;

        private readonly DisplayProtocolContextMutator _displayProtocolContextMutator;

        private readonly IMultiResolutionReadOnlyState<VolumeProperties> _volumeProperties;
        private readonly VRTransformManager _transformManager;
        private readonly SvrUnderlay _svrUnderlay;
        private readonly MipUnderlay _mipUnderlay;
        private readonly IReadOnlyState<int> _volumeDataCookie;
        private readonly IReadOnlyState<double> _pixelsPerMM;

        /// <summary>
        /// These handlers are not readonly, but the attach methods below dereference them when
        /// their callbacks run, so each one needs a value before then.
        /// </summary>
        private VRViewStatePreviewer _vrViewStatePreviewer;
        private VRViewInitializationHandler _vrViewInitializationHandler;
        private VRZoomHandler _zoomHandler;
        private ImagePanHandler _panHandler;
        private VRViewSelectionHandler _viewSelectionHandler;
        private VRPatientOrientationHandler _patientOrientationHandler;
        private ClippedVolumeBoundsPreviewer _clippedVolumeBoundsPreviewer;
        private ClippedVolumeBoundsHandler _clippedVolumeBoundsHandler;
        private readonly ClippedVolumeOverlay _clippedBoundsOverlayAndHighlightHandler;
        private ScrollToPointHandler _scrollToPointHandler;
        private AnnotationMessageHandlers _annotationHandlers;
        private IntensityTransformHandler _intensityTransformHandler;
        private SegmentationHandler _segmentationHandler;
        private KeyViewStateHandler _keyViewStateHandler;
        private ViewActivePreviewer _viewActivePreviewer;
        private readonly IReadOnlyState<bool> _volumeMayBeIncomplete;
        private readonly IReadOnlyState<bool> _disableRendering;

        private readonly IReadOnlyState<bool> _imagesAreBeingReplaced;

        /// <summary>
        /// The display type most recently applied by RefreshViewComponents. The underlay is
        /// replaced only when the cached type differs from this value.
        /// </summary>
        private VRDisplayType _currentDisplayType;
        /// <summary>
        /// Ids of the overlays that RefreshViewComponents turns off while rendering is disabled and
        /// back on afterwards. Overlays outside this set are never toggled there.
        /// </summary>
        private readonly ImmutableCollection<Guid> _overlaysDisabledDuringLoading;
        private readonly VR.Control.AnnotationsOverlay _annotationOverlay;
        private readonly SvrSecondaryCaptureExporter _svrSecondaryCaptureExporter;
        private readonly MipSecondaryCaptureExporter _mipSecondaryCaptureExporter;
        private readonly IReadOnlyState<bool> _viewIsValid;

        /// <summary>
        /// Undo and redo history of sculpt actions, held as immutable stacks inside read/write
        /// states.
        /// </summary>
        private readonly IReadWriteState<ImmutableStack<UserSculptAction>> _sculptActionUndoStack;
        private readonly IReadWriteState<ImmutableStack<UserSculptAction>> _sculptActionRedoStack;

        /// <summary>
        /// Shared scroll-to-point location. Many message handlers set it to null, and so does
        /// ScrollToPointLocationMutator.ClearScrollToPointLocation.
        /// </summary>
        private readonly ReadWriteState<PatientSpaceLocation> _groupScrollToPointLocation;

        private readonly ZoomStateChangeMessageRelayingZoomMutator _zoomStateChangeMessageRelay;
        private readonly VRMessageFilters _messageFilters;

        private readonly ModeRequestedShownClippedVolumeBoundsStateChangeMessageRelay
            _modeRequestedShownClippedVolumeBoundsStateChangeMessageRelay;

        /// <summary>
        /// Builds the control and packages it for the message system. Handler attachment is
        /// deferred to the two lambdas rather than done here.
        /// </summary>
        public static PluggedViewControl<VRViewControl> Create(
            IDisplayProtocolContext displayProtocolContext,
            IViewContextVR viewContext,
            Guid clinicalLogicId,
            VolumePropertiesAndServicesFactory volumePropertiesAndServicesFactory)
        {
            // VerifyAccess throws InvalidOperationException when the caller is not on the
            // application dispatcher thread.
            Application.Current.Dispatcher.VerifyAccess();

            var messageSourceGenerator = VRViewTypeHelpers.CreateMessageSourceGenerator(viewContext);
            var cachedViewContext = CachedViewContextFactory.CreateCachedViewContext(viewContext);
            // The factory takes the cached context and returns the volume, the sequences, the
            // services and the service state that the constructor needs.
            var volumePropertiesAndServices =
                volumePropertiesAndServicesFactory.GetOrCreate(cachedViewContext);
            // The anatomical region source is bound on the view context before the control is
            // constructed from that context.
            viewContext.AnatomicalRegion.Source = volumePropertiesAndServices.AnatomicalRegion;

            var vrViewControl = new VRViewControl(
                ViewPresentationAndSizeAndVisibility.Create(viewContext, cachedViewContext, messageSourceGenerator),
                displayProtocolContext,
                new CachedDisplayProtocolContext(displayProtocolContext),
                viewContext,
                cachedViewContext,
                messageSourceGenerator,
                volumePropertiesAndServices.Volume,
                volumePropertiesAndServices.Sequence,
                volumePropertiesAndServices.ValidatedVolumeImageSequence,
                volumePropertiesAndServices.Services,
                volumePropertiesAndServices.ServiceState);

            // The lambdas capture vrViewControl and clinicalLogicId, so each MessageReceiver is
            // created only when PluggedViewControl invokes its callback. At that point the control
            // already exists.
            return PluggedViewControl.Create(
                messageSourceGenerator,
                () => vrViewControl.AttachLoopbackOnlyMessageHandlers(clinicalLogicId),
                () => vrViewControl.AttachExternalMessageHandlers(clinicalLogicId),
                volumePropertiesAndServices,
                vrViewControl);
        }

        /// <summary>
        /// Returns true when the underlay was replaced or at least one overlay was toggled, and
        /// false when neither happened. For example, if the cached type is MIP and
        /// _currentDisplayType is SVR, it sets _mipUnderlay, records MIP and returns true.
        /// </summary>
        protected sealed override bool RefreshViewComponents()
        {
            var rendererSettingsChanged = false;

            // Comparing with the last applied type means an unchanged display type leaves the
            // underlay alone and reports nothing by itself.
            if (CachedViewContext.VRDisplayType.Value != _currentDisplayType)
            {
                switch (CachedViewContext.VRDisplayType.Value)
                {
                    case VRDisplayType.SVR:
                        SetUnderlay(_svrUnderlay);
                        break;
                    case VRDisplayType.MIP:
                        SetUnderlay(_mipUnderlay);
                        break;
                    default:
                        // For any display type other than SVR or MIP this throws before
                        // _currentDisplayType is updated, so the next refresh reaches the same
                        // switch again.
                        throw new NotSupportedException("Display type not supported");
                }
                _currentDisplayType = CachedViewContext.VRDisplayType.Value;

                rendererSettingsChanged = true;
            }

            // While rendering is disabled, enabled overlays in the loading set are disabled.
            // Otherwise, disabled overlays in that set are enabled. For example, with A enabled, B
            // disabled and a loading set of {A, C}, only A is disabled.
            if (_disableRendering.Value)
            {
                var overlaysToDisable = Overlays
                    .Where(oe => oe.Enabled)
                    .Select(oe => oe.Id)
                    .Intersect(_overlaysDisabledDuringLoading)
                    .ToArray();

                // The flag is set only when something was actually toggled, so a second refresh in
                // the same rendering state returns false.
                if (overlaysToDisable.Any())
                {
                    DisableOverlays(overlaysToDisable);
                    rendererSettingsChanged = true;
                }
            }
            else
            {
                var overlaysToEnable = Overlays
                    .Where(oe => !oe.Enabled)
                    .Select(oe => oe.Id)
                    .Intersect(_overlaysDisabledDuringLoading)
                    .ToArray();

                if (overlaysToEnable.Any())
                {
                    EnableOverlays(overlaysToEnable);
                    rendererSettingsChanged = true;
                }
            }

            return rendererSettingsChanged;
        }

        /// <summary>
        /// Logs a warning that names the volume id, then forces the volume service state to
        /// unavailable.
        /// </summary>
        protected override void ReleaseVolumeServiceAndInvalidateServiceState()
        {
            _Log.WarnFormat("{0}: ObjectPoolOutOfMemoryException, releasing process for volume {1}.", GetType().Name,
                _volume.Id);
            _volumeServiceState.ForceUnavailable();
        }

        /// <summary>
        /// The _disposed guard disposes the relays and both underlays at most once. base.Dispose is
        /// still called on every invocation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Managed resources.
                    _modeRequestedShownClippedVolumeBoundsStateChangeMessageRelay.Dispose();
                    _zoomStateChangeMessageRelay.Dispose();
                    _svrUnderlay.Dispose();
                    _mipUnderlay.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Scroll-to-point mutator that forwards set and clear requests to the display-protocol
        /// mutator only while the linked state is true.
        /// </summary>
        class ScrollToPointLocationMutator : IScrollToPointLocationMutator
        {
            private readonly IScrollToPointLocationMutator _displayProtocolScrollToPointLocationMutator;
            private readonly IReadWriteState<PatientSpaceLocation> _groupScrollToPointLocation;
            private readonly IReadOnlyState<bool> _isLinked;

            public ScrollToPointLocationMutator(
                IScrollToPointLocationMutator displayProtocolScrollToPointLocationMutator,
                IReadWriteState<PatientSpaceLocation> groupScrollToPointLocation,
                IReadOnlyState<bool> isLinked)
            {
                PreconditionHelper.CheckNotNull(displayProtocolScrollToPointLocationMutator,
                    "displayProtocolScrollToPointLocationMutator");
                PreconditionHelper.CheckNotNull(groupScrollToPointLocation, "groupScrollToPointLocation");
                PreconditionHelper.CheckNotNull(isLinked, "isLinked");

                _displayProtocolScrollToPointLocationMutator = displayProtocolScrollToPointLocationMutator;
                _groupScrollToPointLocation = groupScrollToPointLocation;
                _isLinked = isLinked;
            }

            /// <summary>
            /// When the view is not linked, setting a location does nothing, and the group location
            /// is not written here either.
            /// </summary>
            public void SetScrollToPointLocation(PatientSpaceLocation location)
            {
                if (_isLinked.Value)
                    _displayProtocolScrollToPointLocationMutator.SetScrollToPointLocation(location);
            }

            public void ClearScrollToPointLocation()
            {
                if (_isLinked.Value)
                {
                    _displayProtocolScrollToPointLocationMutator.ClearScrollToPointLocation();
                }

                // Clearing always nulls the group location, even when the view is not linked and
                // nothing was forwarded.
                _groupScrollToPointLocation.Value = null;
            }
        }

        #region IWindowLevelDataProviderVR implementation

        /// <summary>
        /// Each member in this region returns or performs the corresponding call on
        /// _windowLevelDataProvider.
        /// </summary>
        public bool WindowLevelEstimateAvailable
        {
            get { return _windowLevelDataProvider.WindowLevelEstimateAvailable; }
        }

        public Pair<int> UsedRange
        {
            get { return _windowLevelDataProvider.UsedRange; }
        }

        public Pair<int> WholeRange
        {
            get { return _windowLevelDataProvider.WholeRange; }
        }

        public uint[] ComputeVolumeHistogram(int interval, bool useWholeRange)
        {
            return _windowLevelDataProvider.ComputeVolumeHistogram(interval, useWholeRange);
        }

        public WindowLevel EstimateWindowLevel()
        {
            return _windowLevelDataProvider.EstimateWindowLevel();
        }

        public bool IsVolumeLoaded()
        {
            return _windowLevelDataProvider.IsVolumeLoaded();
        }

        public WindowLevel WindowLevel()
        {
            return _windowLevelDataProvider.WindowLevel();
        }

        public void ChangeWindowAndLevel(double windowDelta, double levelDelta)
        {
            _windowLevelDataProvider.ChangeWindowAndLevel(windowDelta, levelDelta);
        }

        #endregion // IWindowLevelDataProviderVR implementation

        #region Secondary Capture and Export

        /// <summary>
        /// The exporter is chosen from the cached display type each time this is called. Any other
        /// type throws NotSupportedException.
        /// </summary>
        public bool PrepareViewDataForImageCreation(Payload payload, EndpointAddress10 callbackAddress)
        {
            switch (CachedViewContext.VRDisplayType.Value)
            {
                case VRDisplayType.SVR:
                    return _svrSecondaryCaptureExporter.PrepareViewDataForImageCreation(payload, callbackAddress);
                case VRDisplayType.MIP:
                    return _mipSecondaryCaptureExporter.PrepareViewDataForImageCreation(payload, callbackAddress);
                default:
                    throw new NotSupportedException("The current VRDisplayType is not supported");
            }
        }

        /// <summary>
        /// Always false. PrepareViewDataForSeriesCreation throws for any input.
        /// </summary>
        public bool CanCaptureSeries()
        {
            return false;
        }

        public bool PrepareViewDataForSeriesCreation(Payload payload, EndpointAddress10 callbackAddress)
        {
            throw new NotSupportedException("This feature is not supported.");
        }

        #endregion

        /// <summary>
        /// Reads the current value of the view-validity state on each access.
        /// </summary>
        protected override bool ViewIsValid
        {
            get { return _viewIsValid.Value; }
        }

        /// <summary>
        /// This receiver holds only the ViewInitializeMessage handlers for this view.
        /// </summary>
        private MessageReceiver AttachLoopbackOnlyMessageHandlers(Guid clinicalLogicId)
        {
            var messageReceiver = new MessageReceiver(clinicalLogicId);

            AttachViewInitializationLoopbackMessageHandlers(messageReceiver);

            return messageReceiver;
        }

        /// <summary>
        /// Builds the receiver that holds every other registration for this view: its own handlers,
        /// the previewers, and the routes that clear the group scroll-to-point location when
        /// related views change.
        /// </summary>
        private MessageReceiver AttachExternalMessageHandlers(Guid clinicalLogicId)
        {
            var messageReceiver = new MessageReceiver(clinicalLogicId);

            // Bound-highlight messages from anywhere in the group reach the clipped-volume
            // overlay.
            messageReceiver.AddMessageHandler<HighlightClippedVolumeBoundsMessage>(
                _messageFilters.ThisGroup,
                _clippedBoundsOverlayAndHighlightHandler.HandleBoundsHighlighted);

            // ViewInitializeMessage from other views in the group is previewed to add the VR
            // view-state extension.
            messageReceiver.AddMessagePreviewer<ViewInitializeMessage>(
                _messageFilters.ThisGroupNotThisView,
                _vrViewStatePreviewer.AddVRViewStateExtension);

            messageReceiver.AddMessagePreviewer<ViewInitializedMessage>(
                _messageFilters.ThisView,
                _clippedVolumeBoundsPreviewer.AttachClippedVolumeBoundsExtension);

            // This filter is built from the uncached display protocol context's linked views and
            // is shared by several routes below.
            var sourceIsLinkedMessageFilter = new SourceIsLinkedMessageFilter(
                UncachedDisplayProtocolContext.LinkedViews);


            // VR views in this group apply the orientation. VR-type messages matched by the
            // linked-source filter but outside this group's VR views only null the group
            // scroll-to-point location.
            messageReceiver.AddMessageHandlers<SetPatientOrientationMessage>(
                new FilterAndHandlerPair<SetPatientOrientationMessage>(
                    _messageFilters.ThisGroupVR,
                    o => _patientOrientationHandler.HandleSetPatientOrientation(o.MainMessage)),
                new FilterAndHandlerPair<SetPatientOrientationMessage>(
                    new AndMessageFilter(
                        new NotMessageFilter(_messageFilters.ThisGroupVR),
                        _messageFilters.VRViewType,
                        sourceIsLinkedMessageFilter),
                    o => _groupScrollToPointLocation.Value = null));

            // Same two routes as SetPatientOrientationMessage, but the in-group VR route switches
            // the orientation instead of setting it.
            messageReceiver.AddMessageHandlers<SwitchToPatientOrientationMessage>(
                new FilterAndHandlerPair<SwitchToPatientOrientationMessage>(
                    _messageFilters.ThisGroupVR,
                    o => _patientOrientationHandler.HandleSwitchPatientOrientation(o.MainMessage)),
                new FilterAndHandlerPair<SwitchToPatientOrientationMessage>(
                    new AndMessageFilter(
                        new NotMessageFilter(_messageFilters.ThisGroupVR),
                        _messageFilters.VRViewType,
                        sourceIsLinkedMessageFilter),
                    o => _groupScrollToPointLocation.Value = null));

            // For group VR resets, view initialization is reset first and segmentation second. MPR
            // orientation views in the group, and linked sources outside the group's VR views,
            // only null the scroll-to-point location.
            messageReceiver.AddMessageHandlers<ResetViewMessage>(
                new FilterAndHandlerPair<ResetViewMessage>(
                    _messageFilters.ThisGroupVR,
                    o =>
                    {
                        _vrViewInitializationHandler.HandleResetView();
                        _segmentationHandler.HandleResetView();
                    }),
                new FilterAndHandlerPair<ResetViewMessage>(
                    new OrMessageFilter(
                        new AndMessageFilter(
                            _messageFilters.ThisGroup,
                            ViewTypeMessageFilter.Create(MprOrientationViewTypes.All)),
                        new AndMessageFilter(
                            new NotMessageFilter(_messageFilters.ThisGroupVR),
                            sourceIsLinkedMessageFilter)),
                    o => _groupScrollToPointLocation.Value = null));

            // Zoom-to-fit, zoom mode and factor, and image pan are applied only for messages
            // matched by the group VR filter.
            messageReceiver.AddMessageHandler<ZoomToFitMessage>(
                _messageFilters.ThisGroupVR,
                _zoomHandler.HandleZoomToFit);

            messageReceiver.AddMessageHandler<SetZoomModeAndFactorMessage>(
                _messageFilters.ThisGroupVR,
                _zoomHandler.SetZoomModeAndFactorAboutPoint);

            messageReceiver.AddMessageHandler<SetImagePanMessage>(
                _messageFilters.ThisGroupVR,
                _panHandler.HandleSetImagePan);

            // Selecting this view also goes through the clipped-bounds previewer, just as
            // ViewInitializedMessage does above.
            messageReceiver.AddMessagePreviewer<ViewSelectedMessage>(
                _messageFilters.ThisView,
                _clippedVolumeBoundsPreviewer.AttachClippedVolumeBoundsExtension);

            // Clipped-bounds changes and visibility changes use the group filter, so every view in
            // the group handles them.
            messageReceiver.AddMessageHandler<SetClippedVolumeBoundsMessage>(
                _messageFilters.ThisGroup,
                _clippedVolumeBoundsHandler.HandleSetClippedVolumeBounds);

            messageReceiver.AddMessageHandler<ChangeClippedVolumeBoundsVisibilityMessage>(
                _messageFilters.ThisGroup,
                _clippedVolumeBoundsHandler.HandleVolumeBoundsVisibilityChanged);

            // The mode-requested visibility override is registered with a null filter, unlike the
            // group-scoped clipped-bounds handlers above.
            messageReceiver.AddMessageHandler<ChangeModeRequestedClippedVolumeBoundsVisibilityMessage>(
                null,
                _clippedVolumeBoundsHandler.HandleClippedVolumeBoundsVisibilityOverrideChanged);

            // The second filter negates the first. Messages for this view, this group or a
            // registered linked view scroll this view, and the remaining ScrollToPointMessage
            // instances null the shared location.
            messageReceiver.AddMessageHandlers<ScrollToPointMessage>(
                new FilterAndHandlerPair<ScrollToPointMessage>(
                    _messageFilters.ThisViewOrThisGroupOrLinkedRegistered,
                    o => _scrollToPointHandler.ScrollToPoint(o.MainMessage)),
                new FilterAndHandlerPair<ScrollToPointMessage>(
                    new NotMessageFilter(_messageFilters.ThisViewOrThisGroupOrLinkedRegistered),
                    o => _groupScrollToPointLocation.Value = null));

            // Ordinary scrolls from a linked source or from this group only clear the group
            // scroll-to-point location.
            messageReceiver.AddMessageHandlers<ScrollMessage>(
                new FilterAndHandlerPair<ScrollMessage>(
                    new OrMessageFilter(
                        sourceIsLinkedMessageFilter,
                        _messageFilters.ThisGroup),
                    o => _groupScrollToPointLocation.Value = null));

            // Registered with a null filter, LinkedScrollMessage only clears the group
            // scroll-to-point location.
            messageReceiver.AddMessageHandlers<LinkedScrollMessage>(
                new FilterAndHandlerPair<LinkedScrollMessage>(
                    null,
                    o => _groupScrollToPointLocation.Value = null));

            // Moving the point of interest follows the same two complementary routes as
            // ScrollToPointMessage.
            messageReceiver.AddMessageHandlers<MovePointOfInterestMessage>(
                new FilterAndHandlerPair<MovePointOfInterestMessage>(
                    _messageFilters.ThisViewOrThisGroupOrLinkedRegistered,
                    o => _scrollToPointHandler.ScrollToPoint(o.MainMessage)),
                new FilterAndHandlerPair<MovePointOfInterestMessage>(
                    new NotMessageFilter(_messageFilters.ThisViewOrThisGroupOrLinkedRegistered),
                    o => _groupScrollToPointLocation.Value = null));

            // Only selection of this exact view reaches the view-selection handler.
            messageReceiver.AddMessageHandler<ViewSelectedMessage>(
                _messageFilters.ThisView,
                _viewSelectionHandler.ViewSelected);

            // A group-wide ViewInitializeMessage is previewed twice: first to attach the
            // clipped-bounds extension, then to record view activity.
            messageReceiver.AddMessagePreviewers<ViewInitializeMessage>(
                MessageReceiver.CreatePair<ViewInitializeMessage>(
                    _messageFilters.ThisGroup,
                    _clippedVolumeBoundsPreviewer.AttachClippedVolumeBoundsExtension),
                MessageReceiver.CreatePair<ViewInitializeMessage>(
                    _messageFilters.ThisGroup,
                    _viewActivePreviewer.PreviewViewInitialize));

            // The active-view previewer also sees selection and no-longer-active messages from the
            // group, so it can track which view is active.
            messageReceiver.AddMessagePreviewer<ViewSelectedMessage>(
                _messageFilters.ThisGroup,
                _viewActivePreviewer.PreviewViewSelectedMessage);

            messageReceiver.AddMessagePreviewer<ViewNoLongerActiveMessage>(
                _messageFilters.ThisGroup,
                _viewActivePreviewer.PreviewViewNoLongerActiveMessage);

            // Annotation handlers are attached within the external receiver and are scoped to this
            // view.
            AttachAnnotationMessageHandlers(messageReceiver);

            // Intensity transforms are applied per view, not per group.
            messageReceiver.AddMessageHandler<SetIntensityTransformMessage>(
                _messageFilters.ThisView,
                _intensityTransformHandler.HandleIntensityTransform);

            // Body-only visibility is shared across the group's VR views. The bone-domain
            // visibility, opacity and algorithm messages below are scoped to this view only.
            messageReceiver.AddMessageHandler<ChangeBodyOnlyVisibilityMessage>(
                _messageFilters.ThisGroupVR,
                _segmentationHandler.HandleBodyDomainOnlyVisibilityChanged);

            messageReceiver.AddMessageHandler<ChangeBoneDomainVisibilityMessage>(
                _messageFilters.ThisView,
                _segmentationHandler.HandleBoneDomainVisibilityChanged);

            messageReceiver.AddMessageHandler<SetBoneDomainOpacityMessage>(
                _messageFilters.ThisView,
                _segmentationHandler.HandleBoneDomainOpacityChanged);

            // Add, undo, redo and clear of sculpt actions go to the segmentation handler for the
            // group's VR views.
            messageReceiver.AddMessageHandler<AddUserSculptActionMessage>(
                _messageFilters.ThisGroupVR,
                _segmentationHandler.HandleAddUserSculptAction);

            messageReceiver.AddMessageHandler<UndoUserSculptActionMessage>(
                _messageFilters.ThisGroupVR,
                _segmentationHandler.HandleUndoUserSculptAction);

            messageReceiver.AddMessageHandler<RedoUserSculptActionMessage>(
                _messageFilters.ThisGroupVR,
                _segmentationHandler.HandleRedoUserSculptAction);

            messageReceiver.AddMessageHandler<ClearUserSculptActionsMessage>(
                _messageFilters.ThisGroupVR,
                _segmentationHandler.HandleClearUserSculptActions);

            messageReceiver.AddMessageHandler<SetSegmentationAlgorithmMessage>(
                _messageFilters.ThisView,
                _segmentationHandler.HandleSetSegmentationAlgorithm);

            // Each matching key-view-state message goes to two handlers, the key view state
            // handler and then the segmentation handler.
            messageReceiver.AddMessageHandlers<SetKeyViewStateVRMessage>(
                MessageReceiver.CreatePair<SetKeyViewStateVRMessage>(
                    _messageFilters.ThisGroupVR,
                    _keyViewStateHandler.HandleSetKeyViewState),
                MessageReceiver.CreatePair<SetKeyViewStateVRMessage>(
                    _messageFilters.ThisGroupVR,
                    _segmentationHandler.HandleSetKeyViewStateVR));

            return messageReceiver;
        }

        /// <summary>
        /// For this view, the initialization handler is listed before a call to
        /// RefreshViewComponents whose return value is discarded.
        /// </summary>
        private void AttachViewInitializationLoopbackMessageHandlers(MessageReceiver messageReceiver)
        {
            messageReceiver.AddMessageHandlers<ViewInitializeMessage>(
                MessageReceiver.CreatePair<ViewInitializeMessage>(
                    _messageFilters.ThisView, _vrViewInitializationHandler.HandleViewInitialize),
                MessageReceiver.CreatePair<ViewInitializeMessage>(
                    _messageFilters.ThisView,
                    (ViewInitializeMessage _) => RefreshViewComponents()));
        }

        /// <summary>
        /// Attaches the annotation message handlers and the annotation-editing handlers, both
        /// filtered to this view.
        /// </summary>
        private void AttachAnnotationMessageHandlers(MessageReceiver messageReceiver)
        {
            _annotationHandlers.AttachAnnotationMessageHandlersForVr(messageReceiver, _messageFilters.ThisView);
            _annotationOverlay.AttachAnnotationEditingMessageHandlers(messageReceiver, _messageFilters.ThisView);
        }
    }
}
