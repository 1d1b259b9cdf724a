/*
 * Builds the whole object graph of the VR view control in a single constructor. It checks the
 * inputs and derives volume geometry and transforms from the validated volume state. On top of
 * those it builds the loading, validity, error and segmentation states that feed the SVR and MIP
 * underlays, the overlays, the secondary-capture exporters and the message handlers. Many of these
 * objects receive the same state instances, such as clippedVolumeBounds, intensityTransform,
 * sculptDomain, the zoom relay and the scroll-to-point location. The order of steps matters:
 * transforms are created before anything that consumes them, every overlay is added before the ids
 * of the loading-disabled overlays are taken from Overlays, and the underlay inputs are registered
 * last.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Linq;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Common.Dictionary.Transform;

using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.Common.ViewControl;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Framework.Underlay;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.VR.Cache;
using Valvaren.Hrs.VR.Control;
using Valvaren.Hrs.VR.Transform;
using VROverlayIds = Valvaren.Hrs.VR.Dictionary.Control.OverlayIds;

namespace Valvaren.Hrs.VR.ViewControl
{
    /// <summary>
    /// The wiring half of the VR view control: the states the view derives from its context and
    /// volume, the two underlays (SVR and MIP), the overlays, the capture exporters and the
    /// message handlers the receivers built in <see cref="Create"/> attach.
    /// </summary>
    public partial class VRViewControl
    {
        /// <summary>
        /// Both the uncached and the cached contexts go to the base class. Most states here are
        /// read from the cached ones, while the message filters and the display protocol mutator
        /// use the uncached ones.
        /// </summary>
        internal VRViewControl(
            ViewPresentationAndSizeAndVisibility viewPresentationAndSize,
            IDisplayProtocolContext uncachedDisplayProtocolContext, IDisplayProtocolContext cachedDisplayProtocolContext,
            IViewContextVR uncachedViewContext, IViewContextVR cachedViewContext, Func<MessageSource> createMessageSource,
            IVolume3d volume3D, ISequence sequence, IReadOnlyState<VolumeImageSequence> validatedVolumeState,
            IVolumeServicesClient volumeServices, VolumeServiceStateClient volumeServiceState)
            : base(viewPresentationAndSize, uncachedDisplayProtocolContext, cachedDisplayProtocolContext, uncachedViewContext, cachedViewContext, createMessageSource)
        {
            // The results of these three null checks are discarded: validatedVolumeState,
            // volumeServices and sequence are only passed on below and are not stored. volume3D
            // and volumeServiceState are the two inputs kept in fields.
            PreconditionHelper.CheckNotNull(validatedVolumeState, "validatedVolumeState");
            PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
            PreconditionHelper.CheckNotNull(sequence, "sequence");
            _volume = PreconditionHelper.CheckNotNull(volume3D, "volume3D");
            _volumeServiceState = PreconditionHelper.CheckNotNull(volumeServiceState, "volumeServiceState");
            VolumeStateHelper.CheckVolumeIsSelected(_volume, sequence);

            _volumeDataCookie = _volumeServiceState.VolumeDataCookie;
            _pixelsPerMM = viewPresentationAndSize.PixelsPerMM;
            var modality = StateAdapters.ModalityFromSequence(sequence);
            // The combined rescale state built here is shared by the window-level converter, the
            // window-level data provider and the image data value range.
            var rescaleSlopeAndIntercept = new DerivedRescaleSlopeAndIntercept(StateAdapters.RescaleSlopeFromVolume(_volume),
                StateAdapters.RescaleInterceptFromVolume(_volume), _volume.RescaleType, _volumeServiceState.OriginalPixelDataIsSigned);

            // Rendering waits while the volume may still be loading or its images are being
            // replaced; the loading overlay shows instead.
            _volumeMayBeIncomplete = VolumeStateHelper.CreateVolumeMayBeIncompleteState(_volumeServiceState.ImagesToLoad, _volumeServiceState.ImagesLoaded, sequence);
            _imagesAreBeingReplaced = new ImagesAreBeingReplaced(_volumeServiceState.ImagesLoaded, _volumeDataCookie);
            // Rendering is disabled when either of the two states is true. This state is also
            // registered as an underlay input at the end of the constructor.
            _disableRendering = BooleanStateHelpers.Or(_volumeMayBeIncomplete, _imagesAreBeingReplaced);
            // The volume-render view shows the modalities MPR and VR support (CT and MR).
            _viewIsValid = new ModalityValidator(modality, ModalityValidator.SupportedMprVrModalities);
            // The view is in error while the volume service is unavailable, released or lacks the
            // resources volume rendering needs.
            VisualizerHadError = VisualizerError.Create(ViewControlError.ExceptionDuringUpdate, new ReadWriteState<bool>(true),
                _volumeServiceState.IsAvailable, _volumeServiceState.HasBeenReleasedDueToInsufficientResources,
                _volumeServiceState.ResourcesAvailableForVolume, ResourcesStatus.VRAvailable);

            // Linked reads the cached context's linked views, whereas the filters below are built
            // from the uncached ones.
            Linked = new IsLinked(CachedViewContext.Id, CachedDisplayProtocolContext.LinkedViews);
            var viewLinkId = StateAdapters.ViewLinkIdFromViewContext(CachedViewContext);
            // The filters are built from the view id, its link id, the linked views and
            // registration transforms for the volume's frame of reference. The handlers below use
            // the ThisView and ThisGroupNotThisView filters.
            _messageFilters = VRMessageFilters.Create(CachedViewContext.Id, viewLinkId, UncachedDisplayProtocolContext.LinkedViews,
                new DerivedRegistrationTransforms(_volume.FrameOfReference));

            _volumeProperties = new DerivedVolumeProperties(validatedVolumeState);
            var volumeToPatient = _volumeProperties.Derived(p => p.VolumeToPatientTransform);
            // patientToVolume is the inverse of volumeToPatient, recomputed whenever the volume
            // properties change.
            var patientToVolume = volumeToPatient.Derived(m => m.Invert());
            var volumeBoundsInVolumeSpace = _volumeProperties.Derived(p => p.VolumeBoundsInVolumeSpace);
            // This single clipped-bounds state goes to the transform manager, the underlays,
            // several overlays, the exporters and the handlers, so all of them read the same
            // clipping box.
            var clippedVolumeBounds = CachedViewContext.ClippedVolumeBoundsInVolume;

            // The capture is taken at the size the view shows.
            var secondaryCaptureSize = ViewSize;
            // The view size is passed twice, once as the view size and once as the capture size.
            // Besides the manager, the result carries the zoom mutator and the zoom-to-fit scale
            // factors used further down.
            var transformManagerFactoryResult = VRTransformManager.CreateTransformManager(CachedViewContext.Zoom, CachedViewContext.ImagePan,
                CachedViewContext.Orientation, CachedViewContext.PointOfInterest, _pixelsPerMM, ViewSize, secondaryCaptureSize,
                clippedVolumeBounds, _volumeProperties);
            _transformManager = transformManagerFactoryResult.TransformManager;
            // The same manager is kept in a private field and also exposed through the
            // TransformManager property.
            TransformManager = _transformManager;
            var scaleFactors = transformManagerFactoryResult.ZoomAndImageToViewScaleFactors;
            // Each transform is looked up by its pair of spaces in the manager's transform graph,
            // which is built from the zoom, pan, orientation and point-of-interest states passed
            // above.
            var volumeToView = _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ViewSpace);
            var patientToView = _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace);
            var viewToPatient = _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace);
            var viewToImage = _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.ImageSpace);

            // Zoom changes made here are announced to the other views of the group.
            _zoomStateChangeMessageRelay = new ZoomStateChangeMessageRelayingZoomMutator(
                new ZoomStateChangeMessageRelay(CreateMessageSource, CachedViewContext.Zoom),
                transformManagerFactoryResult.ZoomMutator, transformManagerFactoryResult.ZoomMutator);
            // This relay is built on the context's mode-requested clipped-bounds visibility state.
            _modeRequestedShownClippedVolumeBoundsStateChangeMessageRelay = new ModeRequestedShownClippedVolumeBoundsStateChangeMessageRelay(
                CreateMessageSource, CachedViewContext.ModeRequestedShowClippedVolumeBounds);

            // Window/level is the intensity transform seen through its range descriptor; the VR
            // presets are bound to it.
            _dicomWindowLevel = new ReadWriteState<WindowLevel>();
            // The histogram is recomputed when the volume data cookie changes. It is passed to the
            // window-level converter below.
            var histogram = new VolumeHistogram(volumeServices, _volumeDataCookie);
            // _dicomWindowLevel starts as an empty read-write state and is handed to the
            // converter.
            var windowLevel = new IntensityTransformWindowLevelConverter(CachedViewContext.IntensityTransform, modality,
                rescaleSlopeAndIntercept, histogram, _dicomWindowLevel);
            // The data provider combines the error state, the load progress, the data range, the
            // signedness and the rescale values with the window level.
            _windowLevelDataProvider = new VRWindowLevelDataProvider(ViewControlError, volumeServices, _volumeServiceState.ImagesLoaded,
                _volumeMayBeIncomplete, _volumeServiceState.DataRange, _volumeServiceState.OriginalPixelDataIsSigned, rescaleSlopeAndIntercept, windowLevel);
            // The value range is derived from the window level and the rescale values. The SVR and
            // MIP paths, the scroll-to-point overlay and the SVR exporter all read it.
            var imageDataValueRange = new DerivedImageDataValueRange(windowLevel, rescaleSlopeAndIntercept);

            // Segmentation: what the preset asks for, what the volume service has found, and what
            // the view shows.
            var intensityTransform = CachedViewContext.IntensityTransform;
            // Each of the three lambdas below calls TryGetBoneFunction again and reads this shared
            // out variable straight away. For example, a preset whose bone function has Visible
            // false and a DimmingFactor of 0.4 yields true, false and 0.4. A null transform yields
            // false, false and 0.0.
            TransferFunction boneFunction;
            var presetHasBoneCurve = intensityTransform.Derived(it => it != null && it.TryGetBoneFunction(out boneFunction));
            var showBoneDomainIfAvailable = intensityTransform.Derived(it => it != null && it.TryGetBoneFunction(out boneFunction) && boneFunction.Visible);
            var presetBoneDomainOpacity = intensityTransform.Derived(it => it != null && it.TryGetBoneFunction(out boneFunction) ? boneFunction.DimmingFactor : 0.0);
            var boneDomainAvailable = _volumeServiceState.BoneDomainAvailable;
            var bodyDomainAvailable = _volumeServiceState.BodyDomainAvailable;
            var sculptDomain = CachedViewContext.UserSculptDomain;
            var showBodyDomainOnly = new DerivedShowBodyDomainOnly(bodyDomainAvailable, CachedViewContext.ShowBodyDomainOnly);
            // The bone domain is used only when the volume service has it and the preset also has
            // a bone curve.
            var boneDomainAvailableAndRequiredByPreset = BooleanStateHelpers.And(boneDomainAvailable, presetHasBoneCurve);
            // For example, if the body domain is available and the sculpt domain holds 2 actions,
            // the result is true even when body-only is off. A null or empty sculpt domain with
            // body-only off yields false.
            var invertedBodyDomainAvailableAndRequired = BooleanStateHelpers.And(bodyDomainAvailable,
                BooleanStateHelpers.Or(showBodyDomainOnly, sculptDomain.Derived(s => s != null && s.Count > 0)));
            var boneDomainOpacity = new DerivedBoneDomainOpacity(presetHasBoneCurve, showBoneDomainIfAvailable, presetBoneDomainOpacity, CachedViewContext.VRDisplayType);

            _svrUnderlay = new SvrUnderlay(volumeServices, _volumeProperties, volumeToView, _volumeDataCookie,
                boneDomainAvailableAndRequiredByPreset, invertedBodyDomainAvailableAndRequired, _disableRendering, ViewSize,
                intensityTransform, imageDataValueRange, clippedVolumeBounds, new SvrAdaptiveDownsizeLevel(),
                new DerivedSuperSampling(patientToView, _pixelsPerMM), invertedBodyDomainAvailableAndRequired,
                boneDomainAvailableAndRequiredByPreset, showBodyDomainOnly, boneDomainOpacity, sculptDomain);
            // The brightness table is shared by the MIP underlay and the MIP secondary-capture
            // exporter.
            var brightnessTable = new MipBrightnessTable(intensityTransform, imageDataValueRange);
            _mipUnderlay = new MipUnderlay(volumeServices, brightnessTable, volumeToView, patientToVolume, _volumeDataCookie,
                boneDomainAvailableAndRequiredByPreset, invertedBodyDomainAvailableAndRequired, _disableRendering, ViewSize,
                clippedVolumeBounds, new MipAdaptiveDownsizeLevel(), invertedBodyDomainAvailableAndRequired,
                boneDomainAvailableAndRequiredByPreset, showBodyDomainOnly, boneDomainOpacity, sculptDomain);
            // The underlay of the current display type; RefreshViewComponents swaps it when the
            // type changes.
            _currentDisplayType = CachedViewContext.VRDisplayType.Value;
            // Only the MIP display type selects the MIP underlay. Any other value selects SVR.
            SetUnderlay(_currentDisplayType == VRDisplayType.MIP ? (IUnderlay)_mipUnderlay : _svrUnderlay);

            // This location starts empty and is shared by the scroll-to-point overlay, the
            // scroll-to-point mutator, the initialization handler and the scroll-to-point handler.
            _groupScrollToPointLocation = new ReadWriteState<PatientSpaceLocation>();
            // The mutator starts with an empty plane state and a collection of three default
            // planes.
            _displayProtocolContextMutator = new DisplayProtocolContextMutator(new ReadWriteState<PatientSpacePlane>(),
                new ReadWriteState<ImmutableCollection<PatientSpacePlane>>(new ImmutableCollection<PatientSpacePlane>(new PatientSpacePlane[3])),
                uncachedDisplayProtocolContext);

            // Overlays, bottom to top.
            var textExtents = new DerivedTextExtents(_pixelsPerMM);
            // The factory holds the clipping, font and label states. It is used below to build the
            // clipped-volume overlay and both orientation overlays.
            var overlayFactory = new OverlayFactory(clippedVolumeBounds, volumeBoundsInVolumeSpace, new DerivedMinimumVoiDimensions(_volumeProperties),
                CachedViewContext.ShowClippedVolumeBounds, CachedViewContext.ModeRequestedShowClippedVolumeBounds, CachedViewContext.Dispatcher,
                CachedViewContext.OrientationFontSizeInfo, CachedViewContext.OrientationFontName, textExtents,
                VolumeStateHelper.CreateLabelsProvider(_volume), _volume);

            var volumeCenterInPatient = _volumeProperties.Derived(p => p.VolumeCenterInPatientSpace);
            // The overlay receives two centers derived here: the center of the clipping box in
            // patient space and the center of the whole volume.
            var clippedVolumeBoundsCenter = new DerivedClippedVolumeBoundsCenter(volumeToPatient, clippedVolumeBounds);
            AddOverlayOnTop(VROverlayIds.RotateAboutClippedVolumeCenter, new RotateAboutPatientPointOverlay(viewToPatient, ViewSize,
                CachedViewContext.Orientation, clippedVolumeBoundsCenter, volumeCenterInPatient, _volume.FrameOfReference.ID));
            // The zoom overlay is given the relaying mutator, so zooming through it is announced
            // like any other zoom change made here.
            AddOverlayOnTop(VROverlayIds.Zoom, new ZoomOverlay(new ReadWriteState<bool>(false), CachedViewContext.Zoom, scaleFactors.ZoomToFitImageMMToViewMM,
                CachedViewContext.ZoomSensitivity, CachedViewContext.ZoomWheelSensitivity, viewToPatient, _zoomStateChangeMessageRelay, CachedViewContext.Dispatcher));
            AddOverlayOnTop(VROverlayIds.ImagePan, new ImagePanOverlay(CachedViewContext.ImagePan, CachedViewContext.PanSensitivity, CachedViewContext.ImageRotation, viewToImage));
            AddOverlayOnTop(VROverlayIds.VROrientation, new VROrientationOverlay(_volume.FrameOfReference.ID));
            // The group location is wrapped together with the clipping box and patientToVolume
            // before it reaches the overlay.
            AddOverlayOnTop(VROverlayIds.ScrollToPoint, new ScrollToPointOverlay(volumeServices, volumeServices, CachedViewContext.VRDisplayType,
                new ClippedPatientSpaceLocation(_groupScrollToPointLocation, clippedVolumeBounds, patientToVolume), volumeToView, volumeToPatient,
                patientToView, _pixelsPerMM, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBounds,
                invertedBodyDomainAvailableAndRequired, boneDomainAvailableAndRequiredByPreset, showBodyDomainOnly, boneDomainOpacity, sculptDomain,
                _volume.FrameOfReference));
            // The returned overlay is kept in a field as well, because it also acts as the
            // highlight handler.
            _clippedBoundsOverlayAndHighlightHandler = overlayFactory.CreateClippedVolumeOverlay(volumeToPatient, volumeToView,
                new BasicTimer());
            AddOverlayOnTop(VROverlayIds.ClippedVolumeBounds, _clippedBoundsOverlayAndHighlightHandler);

            // The undo and redo stacks start empty. The sculpt mutator and the sculpt overlay
            // share them, and the overlay only sees whether each stack is non-empty.
            _sculptActionUndoStack = new ReadWriteState<ImmutableStack<UserSculptAction>>(ImmutableStack<UserSculptAction>.Empty);
            _sculptActionRedoStack = new ReadWriteState<ImmutableStack<UserSculptAction>>(ImmutableStack<UserSculptAction>.Empty);
            var userSculptMutator = new UserSculptMutator(sculptDomain, _sculptActionUndoStack, _sculptActionRedoStack);
            AddOverlayOnTop(VROverlayIds.SculptOverlay, new SculptOverlay(viewToPatient,
                _sculptActionUndoStack.Derived(s => !s.IsEmpty), _sculptActionRedoStack.Derived(s => !s.IsEmpty),
                sculptDomain.Derived(s => s != null && s.Count > 0), _pixelsPerMM));
            AddOverlayOnTop(VROverlayIds.Segmentation, new SegmentationOverlay(bodyDomainAvailable, CachedViewContext.ShowBodyDomainOnly,
                showBoneDomainIfAvailable, boneDomainAvailable, presetHasBoneCurve, presetBoneDomainOpacity, CachedViewContext.VRDisplayType, modality));
            AddOverlayOnTop(VROverlayIds.SegmentationAlgorithmOverlay, new SegmentationAlgorithmOverlay(presetHasBoneCurve,
                _volumeServiceState.BodyDomainStatus.Derived(s => s == SegmentationStatus.Completed)));
            AddOverlayOnTop(VROverlayIds.IntensityTransform, new IntensityTransformOverlay(intensityTransform));

            // The annotation plane is derived from the volume center and viewToPatient. The
            // image-to-view transform is looked up here for this overlay alone.
            _annotationOverlay = new VR.Control.AnnotationsOverlay(viewToPatient, patientToView, patientToVolume, volumeToPatient,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ImageSpace, TransformSpaceIds.ViewSpace), ViewSize,
                new VR.Cache.DerivedAnnotationPlane(volumeCenterInPatient, viewToPatient), CachedViewContext.FocusedAnnotationId,
                CachedViewContext.ContextAnnotationStyle, CachedViewContext, _volume, CachedViewContext.AnnotationCursor,
                CachedViewContext.AnnotationHandleRadius, _pixelsPerMM, CachedViewContext.DefaultCalloutDistance,
                CachedViewContext.ShowAnnotationOverlay, textExtents);
            AddOverlayOnTop(VROverlayIds.Annotation, _annotationOverlay);

            var orientationTextOverlay = overlayFactory.CreateOrientationTextOverlay(viewToPatient, ViewSize);
            AddOverlayOnTop(VROverlayIds.OrientationTextOverlay, orientationTextOverlay);
            var orientationGraphicOverlay = overlayFactory.CreateOrientationGraphicOverlay(patientToView, new ReadWriteState<double>(0.0));
            AddOverlayOnTop(VROverlayIds.OrientationGraphicOverlay, orientationGraphicOverlay);
            // The loading overlay is added last, which places it on top. It is also the one id
            // left out of the list below.
            AddOverlayOnTop(VROverlayIds.LoadingProgressOverlay, new LoadingProgressOverlay(_volumeMayBeIncomplete, _imagesAreBeingReplaced));

            // While rendering waits for the volume, every overlay but the loading progress is
            // switched off.
            _overlaysDisabledDuringLoading = new ImmutableCollection<Guid>(Overlays.Select(o => o.Id)
                .Where(id => id != VROverlayIds.LoadingProgressOverlay));

            // The secondary captures burn in the annotations and the orientation labels shown over
            // the image.
            var captureOverlays = new Overlay[] { _annotationOverlay, orientationTextOverlay, orientationGraphicOverlay };
            // These transforms come from the secondary-capture graph, not the on-screen one.
            var volumeToImage = _transformManager.SecondaryCaptureTransforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ImageSpace);
            var imageToSecondaryCaptureView = _transformManager.SecondaryCaptureTransforms.GetTransform(TransformSpaceIds.ImageSpace, TransformSpaceIds.ViewSpace);
            // The SVR export uses a fixed High super-sampling level, whereas the on-screen SVR
            // underlay derives its level from patientToView and the pixel density.
            _svrSecondaryCaptureExporter = new SvrSecondaryCaptureExporter(volumeServices, secondaryCaptureSize, volumeToImage, imageToSecondaryCaptureView,
                patientToVolume, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBounds,
                new ReadWriteState<SuperSamplingLevel>(SuperSamplingLevel.High), invertedBodyDomainAvailableAndRequired,
                boneDomainAvailableAndRequiredByPreset, showBodyDomainOnly, boneDomainOpacity, sculptDomain, captureOverlays, _pixelsPerMM);
            // Unlike the SVR exporter, the MIP exporter reuses the brightness table that the MIP
            // underlay reads.
            _mipSecondaryCaptureExporter = new MipSecondaryCaptureExporter(volumeServices, secondaryCaptureSize, volumeToImage, imageToSecondaryCaptureView,
                patientToVolume, clippedVolumeBounds, invertedBodyDomainAvailableAndRequired, boneDomainAvailableAndRequiredByPreset,
                showBodyDomainOnly, boneDomainOpacity, sculptDomain, brightnessTable, captureOverlays, _pixelsPerMM);

            // Message handlers, attached by the receivers built in Create.
            var scrollToPointLocationMutator = new ScrollToPointLocationMutator(_displayProtocolContextMutator, _groupScrollToPointLocation, Linked);
            // One zoom-to-fit instance is shared by the initialization handler and the patient
            // orientation handler.
            var zoomToFit = new ZoomToFitImage(_zoomStateChangeMessageRelay, _transformManager, scaleFactors.ZoomToFitImageMMToViewMM);
            _vrViewStatePreviewer = new VRViewStatePreviewer(CreateMessageSource, _volume.FrameOfReference.ID, volumeToPatient,
                CachedViewContext.Orientation, CachedViewContext.Zoom, CachedViewContext.ImagePan, clippedVolumeBounds,
                CachedViewContext.ShowClippedVolumeBounds, CachedViewContext.ShowBodyDomainOnly);
            // Its filter accepts messages from other views of the group and excludes this view.
            _vrViewInitializationHandler = new VRViewInitializationHandler(_messageFilters.ThisGroupNotThisView, _volume,
                new VRLinkedStateMutator(_transformManager, _transformManager, _zoomStateChangeMessageRelay), _displayProtocolContextMutator,
                scrollToPointLocationMutator, userSculptMutator, CachedViewContext.VRDisplayType, modality, CachedViewContext.UseDefaultIntensityTransform,
                patientToVolume, CachedViewContext.Orientation, windowLevel, intensityTransform, CachedViewContext.IntensityTransform3DPreset,
                _volumeProperties, clippedVolumeBounds, CachedViewContext.ShowClippedVolumeBounds, CachedViewContext.ShowBodyDomainOnly,
                _groupScrollToPointLocation, zoomToFit);
            _zoomHandler = new VRZoomHandler(_zoomStateChangeMessageRelay, _zoomStateChangeMessageRelay, _transformManager, scaleFactors.ZoomToFitImageMMToViewMM);
            _panHandler = new ImagePanHandler(_transformManager);
            _viewSelectionHandler = new VRViewSelectionHandler(_displayProtocolContextMutator);
            _patientOrientationHandler = new VRPatientOrientationHandler(_transformManager, scrollToPointLocationMutator, zoomToFit);
            _clippedVolumeBoundsPreviewer = new ClippedVolumeBoundsPreviewer(CreateMessageSource, clippedVolumeBounds);
            // The handler writes into the same clipping-box and visibility states that the
            // overlays and underlays read.
            _clippedVolumeBoundsHandler = new ClippedVolumeBoundsHandler(patientToVolume, clippedVolumeBounds,
                CachedViewContext.ShowClippedVolumeBounds, CachedViewContext.ModeRequestedShowClippedVolumeBounds);
            // This handler is filtered to messages from this view only.
            _scrollToPointHandler = new ScrollToPointHandler(_messageFilters.ThisView, Linked, _groupScrollToPointLocation, _displayProtocolContextMutator);
            _annotationHandlers = new AnnotationMessageHandlers(_volume, CachedViewContext.FocusedAnnotationId, CreateMessageSource);
            // The intensity transform, segmentation and view-active handlers receive this control
            // or its selection state.
            _intensityTransformHandler = new IntensityTransformHandler(intensityTransform, this);
            _segmentationHandler = new SegmentationHandler(CachedViewContext.ShowBodyDomainOnly, intensityTransform,
                CachedViewContext.AnatomicalRegion, userSculptMutator, this);
            _keyViewStateHandler = new KeyViewStateHandler(CachedViewContext.Orientation, CachedViewContext.Zoom, CachedViewContext.ImagePan,
                CachedViewContext.VRDisplayType, clippedVolumeBounds, CachedViewContext.ShowClippedVolumeBounds, CachedViewContext.ShowBodyDomainOnly,
                intensityTransform, sculptDomain);
            _viewActivePreviewer = new ViewActivePreviewer(CreateMessageSource, ViewSelectionState);

            // A change of any of these states calls RefreshViewComponents.
            AcceptUnderlayInput(CachedViewContext.VRDisplayType);
            // These registrations come after every field has been assigned, once the initial
            // underlay is set.
            AcceptUnderlayInput(_disableRendering);
        }
    }
}
