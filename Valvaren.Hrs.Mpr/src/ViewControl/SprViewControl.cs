/*
 * Builds and wires an image view of a 3D volume. Create gets a volume resource from a factory,
 * constructs the control, and passes callbacks that attach message handlers later to a plugged
 * wrapper. The constructor derives read-only states from the volume and the cached view context.
 * It builds a transform manager linking volume, image, patient and view spaces, then layers zoom
 * mutators, a pan constraint, an underlay and a stack of overlays on those transforms.
 * Window-level, capture and region-matching calls are passed on to helper objects built in the
 * constructor. Dispose detaches the pan-constraint handler and disposes the zoom relay and the
 * zoom-to-fit-on-load watcher.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using log4net;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Computing;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Dictionary.Transform;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.Common.ViewControl;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Input.KeyboardPressed;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Primitives.Progress;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.PresentationModel;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Framework.Underlay;
using Valvaren.Hrs.Mpr.Cache;
using Valvaren.Hrs.Mpr.Control;
using Valvaren.Hrs.Mpr.Control.Tools;
using Valvaren.Hrs.Mpr.Dictionary.Control;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Mpr.Tools;
using Valvaren.Hrs.Mpr.Transform;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.ViewControl
{
    public partial class SprViewControl : ImageViewControl<IViewContextSpr>, IWindowLevelDataProvider, IDicomImageDataProvider, IMatchROI
    {
        /// <summary>
        /// One logger shared by all instances; only ReleaseVolumeServiceAndInvalidateServiceState
        /// writes to it here.
        /// </summary>
        private static readonly ILog _Log = LogManager.GetLogger(typeof(SprViewControl));
        /// <summary>
        /// Set once the first Dispose call has run its teardown, so handlers are not detached twice
        /// and owned objects are not disposed twice.
        /// </summary>
        private bool _disposed;
        private readonly IVolume3d _volume;
        private readonly VolumeServiceStateClient _volumeServiceState;
        /// <summary>
        /// Created empty with the parameterless constructor and handed to the annotation overlay,
        /// which shares this same state object.
        /// </summary>
        private readonly IReadWriteState<ImmutableCollection<Guid>> _validPointAnalyses;
        /// <summary>
        /// Derived from the images-to-load and images-loaded states of the service plus the
        /// sequence. It feeds the window-level provider, both caution messages and the
        /// lossy-compression warning.
        /// </summary>
        private readonly IReadOnlyState<bool> _volumeMayBeIncomplete;
        /// <summary>
        /// Backs the ViewIsValid override; built near the end of the constructor from the display
        /// type and the zoom-to-fit waiting state.
        /// </summary>
        private readonly IReadOnlyState<bool> _viewIsValid;
        private readonly IWindowLevelDataProvider _windowLevelDataProvider;
        private readonly IMatchROI _matchROI;
        private readonly SprTransformManager _transformManager;
        private readonly IMultiResolutionReadOnlyState<VolumeProperties> _volumeProperties;
        private readonly Mpr.Control.AnnotationsOverlay _annotationOverlay;
        private readonly IInvalidatingReadOnlyState<double> _smallestSliceSpacingInMM;
        private readonly IReadOnlyState<double> _pixelsPerMM;
        private readonly IInvalidatingReadOnlyState<ViewLinkId> _viewLinkId;
        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
        private readonly IReadOnlyState<AnnotationPlane?> _viewPlane;
        private readonly DisplayProtocolContextMutator _displayProtocolContextMutator;
        private readonly MprDerivedSeriesExporter _capturedViewExporter;
        /// <summary>
        /// These handler fields are not readonly and are dereferenced by the Attach methods, so
        /// they must hold values before the callbacks passed from Create run, or those methods
        /// throw NullReferenceException.
        /// </summary>
        private SprViewInitializationHandler _sprViewInitializationHandler;
        private MprZoomToFitHandler _zoomToFitHandler;
        private ImagePanHandler _imagePanHandler;
        private MprPatientOrientationHandler _orientationHandler;
        private WindowLevelHandler _windowLevelHandler;
        private SlabThicknessHandler _slabThicknessHandler;
        private KeyViewStateSprHandler _keyViewStateHandler;
        private AnnotationMessageHandlers _annotationHandlers;
        private ProjectionModeHandler _projectionModeHandler;
        private IntersectionPointHandler _intersectionPointHandler;
        private SprScrollHandler _sprScrollHandler;
        private LinkedScrollHandler _linkedScrollHandler;
        private ScrollPreviewer _scrollPreviewer;
        private readonly ImageMMToViewMMStateChangeMessageRelay _imageMMToViewMMStateChangeMessageRelay;
        /// <summary>
        /// Not readonly because Dispose clears it.
        /// PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates checks for null, so zoom
        /// changes routed through it after disposal do nothing.
        /// </summary>
        private Action<Action> _preserveImageMMToViewMM;
        private readonly MprZoomMutator _zoomMutator;
        private readonly ViewToShownViewZoomMessagePreviewerAndHandler _zoomMessageHandlerAndPreviewer;
        private readonly MprMessageFilters _messageFilters;
        /// <summary>
        /// Kept as a field so Dispose can unsubscribe the exact delegate instance that was added to
        /// _notifyReapplyPanConstraints.
        /// </summary>
        private readonly PropertyChangedEventHandler _panConstraintHandler;
        /// <summary>
        /// Filled by the out parameter of BackToBackPanConstraintFactory.Create; its
        /// PropertyChanged events trigger the pan constraint to be applied again.
        /// </summary>
        private readonly INotifyPropertyChanged _notifyReapplyPanConstraints;
        /// <summary>
        /// Owned by this control and disposed in Dispose; its WaitingForImageData state is part of
        /// the view-validity state.
        /// </summary>
        private readonly ZoomToFitAnatomyOnImageDataLoaded _zoomToFitAnatomyOnImageDataLoaded;

        /// <summary>
        /// Entry point for building the view. Handler attachment is not done here: the two lambdas
        /// are passed to PluggedViewControl.Create, which decides when they run, and each lambda
        /// builds its own MessageReceiver.
        /// </summary>
        public static PluggedViewControl<SprViewControl> Create(IDisplayProtocolContext displayProtocolContext, IViewContextSpr viewContext, Guid clinicalLogicId, VolumePropertiesAndServicesFactory volumePropertiesAndServicesFactory)
        {
            // WPF's VerifyAccess throws InvalidOperationException unless the caller is on the
            // application dispatcher's thread, so creation is confined to the UI thread.
            Application.Current.Dispatcher.VerifyAccess();

            var createMessageSource = SprViewTypeHelpers.CreateMessageSourceGenerator(viewContext);
            var cachedViewContext = CachedViewContextFactory.CreateCachedViewContext(viewContext);
            // The volume resource is looked up or created from the cached view context. Its
            // volume, sequence, validated image sequence, services client and service state all go
            // into the constructor, and the resource itself goes to the plugged wrapper.
            var volumeResource = volumePropertiesAndServicesFactory.GetOrCreate(cachedViewContext);
            var viewControl = new SprViewControl(ViewPresentationAndSizeAndVisibility.Create(viewContext, cachedViewContext, createMessageSource),
                displayProtocolContext, new CachedDisplayProtocolContext(displayProtocolContext), viewContext, cachedViewContext, createMessageSource,
                volumeResource.Volume, volumeResource.Sequence, volumeResource.ValidatedVolumeImageSequence, volumeResource.Services, volumeResource.ServiceState);
            return PluggedViewControl.Create(createMessageSource, () => viewControl.AttachLoopbackMessageHandlers(clinicalLogicId),
                () => viewControl.AttachExternalMessageHandlers(clinicalLogicId), volumeResource, viewControl);
        }

        /// <summary>
        /// Order matters throughout: each state, transform or overlay is built from ones created
        /// earlier. The body ends by passing three zoom objects to CreateMessageHandlers.
        /// </summary>
        internal SprViewControl(
            ViewPresentationAndSizeAndVisibility viewPresentationAndSize,
            IDisplayProtocolContext uncachedDisplayProtocolContext, IDisplayProtocolContext cachedDisplayProtocolContext,
            IViewContextSpr uncachedViewContext, IViewContextSpr cachedViewContext, Func<MessageSource> createMessageSource,
            IVolume3d volume3D, ISequence sequence, IReadOnlyState<VolumeImageSequence> validatedVolumeState, IVolumeServicesClient volumeService, VolumeServiceStateClient volumeServiceState)
            : base(viewPresentationAndSize, uncachedDisplayProtocolContext, cachedDisplayProtocolContext, uncachedViewContext, cachedViewContext, createMessageSource)
        {
            // Arguments are checked before any state is derived from them; CheckNotNull returns
            // its argument, which is how _volume is assigned a few lines below.
            PreconditionHelper.CheckNotNull(validatedVolumeState, "validatedVolumeState");
            PreconditionHelper.CheckNotNull(volumeService, "volumeService");
            PreconditionHelper.CheckNotNull(volumeServiceState, "volumeServiceState");

            _volume = PreconditionHelper.CheckNotNull(volume3D, "volume3D");
            PreconditionHelper.CheckNotNull(sequence, "sequence");

            // Checks the volume against the sequence before any view state is built on top of it.
            VolumeStateHelper.CheckVolumeIsSelected(_volume, sequence);

            _volumeServiceState = volumeServiceState;

            // The signedness of the original pixel data goes into the rescale slope/intercept
            // derivation here and into the window-level provider below.
            var originalPixelDataIsSigned = _volumeServiceState.OriginalPixelDataIsSigned;
            var derivedRescaleSlopeAndIntercept = new DerivedRescaleSlopeAndIntercept(
                StateAdapters.RescaleSlopeFromVolume(_volume), StateAdapters.RescaleInterceptFromVolume(_volume), _volume.RescaleType, originalPixelDataIsSigned);
            var dataRange = _volumeServiceState.DataRange;
            var imagesToLoad = _volumeServiceState.ImagesToLoad;
            var imagesLoaded = _volumeServiceState.ImagesLoaded;
            // The same services client is used for pixel queries by the window-level provider, the
            // underlay, the annotation overlay's render client and the exporter.
            var queryImagePixelData = volumeService;

            // Images of the validated volume, sorted along the view direction. They feed the
            // transform manager and the zoom-to-fit-on-load watcher.
            IReadOnlyState<ImmutableCollection<IImage>> validatedVolumeImagesSortedInViewDirection = validatedVolumeState.Derived(o => o.ImagesSortedInViewDirection());

            _volumeMayBeIncomplete = VolumeStateHelper.CreateVolumeMayBeIncompleteState(imagesToLoad, imagesLoaded, sequence);

            // The display type depends on the sequence, the volume, the validated volume state and
            // the set of supported modalities.
            IReadOnlyState<ViewControlDisplayType> viewControlDisplayType = new ViewControlDisplay(sequence, _volume, validatedVolumeState, ModalityValidator.SupportedSprModalities);
            // True only while the display type is SelectedVolume. It is one input to the validity state
            // below.
            var viewControlDisplayTypeIsSelectedVolume = viewControlDisplayType.Derived(displayType => displayType == ViewControlDisplayType.SelectedVolume);

            // Whether this view is linked comes from its cached id and the display protocol's
            // linked-views state.
            Linked = new IsLinked(CachedViewContext.Id, CachedDisplayProtocolContext.LinkedViews);

            // Window level is estimated from the service's pixel data, load progress, data range,
            // signedness and derived rescale. The public window-level members of this class simply
            // forward to this object.
            _windowLevelDataProvider = new VolumeWindowLevelDataProvider(ViewControlError, queryImagePixelData, imagesToLoad,
                _volumeMayBeIncomplete, dataRange, originalPixelDataIsSigned, derivedRescaleSlopeAndIntercept);

            _registrationTransforms = new DerivedRegistrationTransforms(_volume.FrameOfReference);
            _viewLinkId = StateAdapters.ViewLinkIdFromViewContext(CachedViewContext);

            // Derived from the validated volume state. Slice spacing, voxel dimensions, bounds and
            // several overlays all read from these volume properties.
            _volumeProperties = new DerivedVolumeProperties(validatedVolumeState);
            _smallestSliceSpacingInMM = _volumeProperties.Derived(p => p.SmallestSliceSpacingInMM);
            _pixelsPerMM = viewPresentationAndSize.PixelsPerMM;
            var labelsProvider = VolumeStateHelper.CreateLabelsProvider(_volume);

            // Volume bounds come from the volume properties together with a constant state of
            // -0.0001. The same bounds object goes to the transform manager, the plane
            // intersection and the annotation overlay.
            var volumeBounds = new VolumeBoundsFromProperties(_volumeProperties, ConstantState.Create(-0.0001));
            // One factory call returns the transform manager, a zoom mutator and a set of
            // zoom/scale-factor states. Most of the rest of the constructor uses these three
            // results.
            var transformManagerFactoryResult = SprTransformManager.CreateTransformManager(_volume, validatedVolumeImagesSortedInViewDirection, labelsProvider,
                CachedViewContext.Zoom, CachedViewContext.ImagePan, CachedViewContext.ImageRotation, CachedViewContext.Orientation,
                CachedViewContext.PointOfInterest, CachedViewContext.Viewpoint, _pixelsPerMM,
                ViewSize, _volumeProperties, volumeBounds, CachedViewContext.ImageOrientation);

            _transformManager = transformManagerFactoryResult.TransformManager;
            // Assigned both to the private field and to the base-class property; later lines use
            // either one and get the same object.
            TransformManager = _transformManager;

            var voxelDimensionMM = _volumeProperties.Derived(vp => vp.VoxelDimensionMM);
            // Combines voxel dimensions with the manager's volume-to-image transform so that
            // volume millimetres map into image space.
            var volumeMMToImageSpaceTransform = VolumeMMToImageSpaceTransform.Create(voxelDimensionMM,
                TransformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ImageSpace));
            // Appends the view's image rotation, as a rotation about Z, to the volume-mm-to-image
            // transform. Only the match-ROI object receives the result.
            var imageToMonitorWithRotation = TransformStateHelpers.ConnectSpaces(
                volumeMMToImageSpaceTransform,
                CachedViewContext.ImageRotation.Derived(o => Matrix44.RotateZ(o)));

            IPanConstraint panConstraint;
            IReadOnlyState<Vector3> lookVector;
            // Produces three results through out parameters: the pan constraint, a notifier that
            // signals when the constraint must be reapplied, and the look vector used by MatchROI.
            BackToBackPanConstraintFactory.Create(CachedViewContext.ImagePan, ViewSize, CachedViewContext.ImageRotation,
                CachedViewContext.EnableB2BPlacement, _transformManager.ImageSizeInMM,
                volumeMMToImageSpaceTransform, TransformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ImageSpace),
                transformManagerFactoryResult.ZoomAndImageToViewScaleFactors.PatientMMToMonitorPixels, out panConstraint, out _notifyReapplyPanConstraints, out lookVector);
            // Each time the notifier fires, the handler writes the current image pan back through
            // a ConstrainingPanMutator, so the pan is clamped again under the new conditions.
            _panConstraintHandler = CreatePanConstraintHandler(new ConstrainingPanMutator(CachedViewContext.ImagePan, _transformManager, panConstraint), CachedViewContext.ImagePan);
            _notifyReapplyPanConstraints.PropertyChanged += _panConstraintHandler;

            // Starts as true. The same state object is shared by the zoom relay and
            // MprZoomMutator.
            var suppressZoomStateChangedMessages = new ReadWriteState<bool>(true);
            _imageMMToViewMMStateChangeMessageRelay = new ImageMMToViewMMStateChangeMessageRelay(
                CreateMessageSource, _volume.FrameOfReference.ID, suppressZoomStateChangedMessages,
                transformManagerFactoryResult.ZoomAndImageToViewScaleFactors.ZoomImageMMToViewMM, CachedViewContext.Zoom);
            // The returned action runs a zoom-input change while keeping the image-mm-to-view-mm
            // scale. It is reached only through
            // PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates, which lets Dispose cut
            // it off.
            _preserveImageMMToViewMM = _imageMMToViewMMStateChangeMessageRelay.CreateImageMMToViewMMPreservingAction(transformManagerFactoryResult.ZoomMutator);

            // Converts zoom between views using the scale-factor getters from the factory. It also
            // reads whether the view is shown.
            var viewToViewZoomScaleFactorTransform = new ViewToViewZoomScaleFactorTransform(transformManagerFactoryResult.ZoomAndImageToViewScaleFactors.GetImageMMToViewMMScaleFactor,
                transformManagerFactoryResult.ZoomAndImageToViewScaleFactors.GetZoomFromImageMMToViewMMScaleFactor, viewPresentationAndSize.IsShownState);
            // The factory's single ZoomMutator fills four constructor slots. The relay's
            // suppression method wraps changes so the relay stays quiet while inputs change and
            // then reports once.
            _zoomMutator = new MprZoomMutator(_imageMMToViewMMStateChangeMessageRelay.SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange,
                transformManagerFactoryResult.ZoomMutator, transformManagerFactoryResult.ZoomMutator, transformManagerFactoryResult.ZoomMutator, transformManagerFactoryResult.ZoomMutator,
                viewToViewZoomScaleFactorTransform, viewPresentationAndSize.IsShownState, suppressZoomStateChangedMessages);
            // Zoom messages pass a filter that accepts only the view type derived from this
            // context. Changes go through the preserving method rather than straight into the
            // mutators.
            _zoomMessageHandlerAndPreviewer = new ViewToShownViewZoomMessagePreviewerAndHandler(CreateMessageSource, new SameViewTypeFilter(new ReadWriteState<ViewType>(SprViewTypeHelpers.ViewTypeFromSprContext(CachedViewContext))),
                PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates, _zoomMutator, viewToViewZoomScaleFactorTransform, _registrationTransforms, viewPresentationAndSize.IsShownState);

            // Slab sampling uses the smallest slice spacing, the slab thickness and the voxel
            // dimensions. It is shared by the underlay, the annotation overlay and the exporter.
            var imageOnlySlabSampling = new ImageOnlySlabSampling(_smallestSliceSpacingInMM, CachedViewContext.SlabThicknessMm, voxelDimensionMM);
            // Three zoom-to-fit variants follow from this one base: life-size (for the overlay and
            // MatchROI), relative-to-view (when data loads), and the original (for explicit
            // zoom-to-fit requests).
            var zoomToFitAnatomy = ZoomToFitAnatomy.Create(_volume.Sequence, volumeMMToImageSpaceTransform, _transformManager, _pixelsPerMM, _zoomMutator, _transformManager);
            var lifeSizeZoomMutator = new ZoomImageToViewInZoomModeMutator(_zoomMutator, ZoomMode.LifeSize);
            var pixelZoomToFitAnatomy = zoomToFitAnatomy.WithZoomMutator(lifeSizeZoomMutator);
            // This mutator runs zoom changes under the relay's SuppressStateChangeMessages.
            // Zoom-to-fit-image and CreateMessageHandlers both receive it.
            var viewZoomModeAndImageToViewMutator = new UncommunicativeZoomModeAndImageToViewMutator(_imageMMToViewMMStateChangeMessageRelay.SuppressStateChangeMessages, _zoomMutator);
            var zoomToFitImage = new ZoomToFitImage(viewZoomModeAndImageToViewMutator,
                _transformManager, transformManagerFactoryResult.ZoomAndImageToViewScaleFactors.ZoomToFitImageMMToViewMM);

            // Watches the sorted images and the enable flag. Its behaviour pairs fit-to-image with
            // relative-to-view fit-to-anatomy, and its WaitingForImageData state feeds the
            // validity check below.
            _zoomToFitAnatomyOnImageDataLoaded = ZoomToFitAnatomyOnImageDataLoaded.Create(validatedVolumeImagesSortedInViewDirection, CachedViewContext.EnableZoomToFitAnatomy,
                new ZoomToFitBehaviour(CachedViewContext.EnableZoomToFitAnatomy, zoomToFitImage,
                    zoomToFitAnatomy.WithZoomMutator(new ZoomImageToViewInZoomModeMutator(_zoomMutator, ZoomMode.RelativeToView))));

            // The view counts as valid only while both parts hold: the display type is SelectedVolume,
            // and zoom-to-fit is not waiting for image data.
            _viewIsValid = BooleanStateHelpers.And(viewControlDisplayTypeIsSelectedVolume, BooleanStateHelpers.Not(_zoomToFitAnatomyOnImageDataLoaded.WaitingForImageData));

            // MatchROI gets the life-size mutator, so zoom factors set through the IMatchROI
            // members are life-size values. It also gets the anatomy-fit query as a method group.
            _matchROI = new MatchROI(lifeSizeZoomMutator, _transformManager, lookVector, _transformManager.ImageSizeInMM, _pixelsPerMM, transformManagerFactoryResult.ZoomAndImageToViewScaleFactors.PatientMMToMonitorPixels, 
                imageToMonitorWithRotation, zoomToFitAnatomy.TryGetZoomAndPanToFitAnatomy);
            // Starts as true and is combined with the update-exception state and the service's
            // availability and resource states.
            var visualizerHadError = new ReadWriteState<bool>(true);

            VisualizerHadError = VisualizerError.Create(ViewControlError.ExceptionDuringUpdate, visualizerHadError,
                volumeServiceState.IsAvailable, volumeServiceState.HasBeenReleasedDueToInsufficientResources,
                volumeServiceState.ResourcesAvailableForVolume, ResourcesStatus.None);

            // The underlay renders from the pixel service through the volume-to-view transform,
            // the LUT, the projection mode and the slab sampling. It is redrawn when the volume
            // data cookie or view size changes.
            var underlay = new MprUnderlay(queryImagePixelData, _volume, CachedViewContext.Lut, CachedViewContext.ProjectionMode, _volumeProperties,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ViewSpace), imageOnlySlabSampling,
                volumeServiceState.VolumeDataCookie, ViewSize, CachedViewContext.Dispatcher);
            SetUnderlay(underlay);

            // Overlays are stacked in the order they are added, each new one going on top.
            AddOverlayOnTop(Common.Dictionary.Control.OverlayIds.MouseTranslationOverlay, new MouseTranslationOverlay(CachedViewContext, this, new ReadWriteState<bool>(true)));

            // The view plane is cut against the volume bounds. The annotation plane, the
            // view/volume intersection and, through them, the annotation overlay and
            // cross-reference planes all use this intersection.
            var viewVolumeIntersection = new VolumePlaneIntersection(volumeBounds, _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace));
            var textExtents = new DerivedTextExtents(_pixelsPerMM);

            // The annotation plane of this view in patient space. Cross-reference planes and the
            // display protocol mutator read it.
            _viewPlane = new DerivedAnnotationPlane(_transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace), viewVolumeIntersection);

            // One centre point in millimetres per volume image, in the volume's image order. The
            // scroll overlay, demographics and MG navigation aid use these centres.
            var imageCenters = StateAdapters.ImagesFromVolume(_volume).Derived(images =>
                ImmutableCollection.Create(images.Select(i => i.ImageCenterInMM())));

            // Scrolling uses the image centres, slice spacing, point of interest and view
            // direction. A velocity timer and the frame of reference are passed in as well.
            var scrollOverlay = new SprScrollOverlay(imageCenters, _smallestSliceSpacingInMM, CachedViewContext.PointOfInterest,
                new DerivedViewDirection(_transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace)),
                CachedViewContext.SlabThicknessMm, _pixelsPerMM, CachedViewContext.ScrollInteractionDirection, CachedViewContext.ScrollInteractionMode,
                CachedViewContext.ScrollEnable, CachedViewContext.ScrollMode, CachedViewContext.MaxTomosynthesisAcquisitionDirectionVariance,
                CachedViewContext.Dispatcher, new VelocityScrollTimer(), _volume.FrameOfReference);

            AddOverlayOnTop(OverlayIds.Scroll, scrollOverlay);

            // The historical, last-saved-by and last-saved-on annotation states come from the
            // volume and are shown by the annotation overlay.
            var historical = StateAdapters.AnnotationsAreHistoricalFromVolume(_volume);
            var lastSavedBy = StateAdapters.AnnotationsLastSavedByFromVolume(_volume);
            var lastSavedOn = StateAdapters.AnnotationsLastSavedOnFromVolume(_volume);
            _validPointAnalyses = new ReadWriteState<ImmutableCollection<Guid>>();

            var volumeViewIntersection = new VolumeViewIntersection(viewVolumeIntersection, ViewSize);

            // The overlay gets six transforms between the view, patient, volume and image spaces,
            // plus its own render client over the pixel service. It also registers its own editing
            // handlers in AttachAnnotationLoopbackMessageHandlers.
            _annotationOverlay = new Mpr.Control.AnnotationsOverlay(
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.VolumeSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.PatientSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ImageSpace, TransformSpaceIds.ViewSpace),
                volumeBounds, volumeViewIntersection, CachedViewContext.FocusedAnnotationId,
                CachedViewContext.ContextAnnotationStyle, CachedViewContext.ContextSpineLabel, CachedViewContext.MeasurementPrecision,
                CachedViewContext, imageOnlySlabSampling, CachedViewContext.ProjectionMode,
                derivedRescaleSlopeAndIntercept, SafelyAbortableRenderMpr.CreateAutoResetRenderClient(queryImagePixelData),
                _volume, volumeServiceState.VolumeDataCookie, CachedViewContext.MeasurementUnits,
                historical, lastSavedBy, lastSavedOn, CachedViewContext.AnnotationCursor, CachedViewContext.AnnotationHandleRadius, _pixelsPerMM,
                CachedViewContext.DefaultCalloutDistance, CachedViewContext.ShowAnnotationOverlay, textExtents, _validPointAnalyses);
            AddOverlayOnTop(OverlayIds.Annotation, _annotationOverlay);

            // The edge is derived from the patient-to-view transform. It positions the scale
            // indicator, the demographics blocks, the flag and the MG laterality label, so all of
            // them move together when orientation changes.
            var viewEdge = new AnteriorViewEdge(_transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace));

            var scaleIndicatorOverlay = new ScaleIndicatorOverlay(viewEdge, CachedViewContext.ShowScaleIndicatorOverlay,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                CachedViewContext.MeasurementUnits, _pixelsPerMM, textExtents);
            AddOverlayOnTop(OverlayIds.ScaleIndicatorOverlay, scaleIndicatorOverlay);

            // Collects caution texts and drops null ones. The second message also checks whether
            // the volume properties have a null slice spacing.
            var warningMessages = new DerivedAggregator<string>(message => message != null,
                new VolumeMayBeIncompleteCautionMessage(_volumeMayBeIncomplete),
                new SprVolumeIsIncompleteCautionMessage(_volumeMayBeIncomplete, _volumeProperties.Derived(p => p.SliceSpacingInMM == null)));

            // A null worst compression counts as not lossy; otherwise the flag comes from
            // _hasLossyHistory.
            var lossyCompressed = volumeServiceState.WorstImageCompression.Derived((CompressionInfo? info) => info != null && info.Value._hasLossyHistory);
            // The lossy warning also appears while the volume may be incomplete, not only when
            // lossy history is found.
            var showLossyCompressionWarning = BooleanStateHelpers.Or(_volumeMayBeIncomplete, lossyCompressed);

            var demographics = new SprDemographics(new DerivedTextOverlaysMode(CachedViewContext.TextMode, ViewSize,
                CachedViewContext.ViewportSizeFull, CachedViewContext.ViewportSizeMinimum, _pixelsPerMM),
                CachedViewContext.Lut.Derived(l => (WindowLevel?)new WindowLevel(l.Window, l.Level)), _volumeProperties,
                volumeServiceState.WorstImageCompression, warningMessages, CachedViewContext.PointOfInterest, imageCenters, showLossyCompressionWarning, _volume, sequence, CachedViewContext.DTFormat);
            // Demographics are repositioned according to the anterior view edge, and font info is
            // derived from the positioned text and the view size.
            var positionedDemographics = new DynamicallyPositionedDemographics(demographics, viewEdge);
            var derivedFontInfo = new DerivedDemographicsFontInfo(CachedViewContext.TextOverlaysFontSizeInfo,
                CachedViewContext.FontName, positionedDemographics, ViewSize, textExtents);

            var demographicsOverlay = new DemographicsOverlay(positionedDemographics, derivedFontInfo, CachedViewContext.TextOverlaysColor, textExtents);
            AddOverlayOnTop(OverlayIds.Demographics, demographicsOverlay);

            var coplanarKeyViews = new SprCoplanarKeyViews(StateAdapters.KeyViewsFromVolume(_volume),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ImageSpace));

            // True when at least one coplanar key view is flagged. An empty collection gives
            // false, which controls what the flag overlay shows.
            var coplanarKeyViewForThisSeriesExists = coplanarKeyViews.Derived(kvs => kvs.Any(kv => kv.Flagged));

            // Block A's position follows the view edge. Its text and font info are looked up per
            // position, giving the height and offset where the flag overlay is placed.
            var blockAPositionState = viewEdge.Derived(edge => DynamicallyPositionedDemographics.BlockAPosition(edge));
            var blockAText = DelegateDerivedState.Create(blockAPositionState, positionedDemographics, (position, value) => value.GetText(position));
            var blockAFontInfo = derivedFontInfo.GetValueStateForKey(blockAPositionState);
            IReadOnlyState<double> blockAHeight;
            IReadOnlyState<double> blockAOffset;
            // Block A uses 1.5 and 0.25 as the sizing arguments and block B below uses 3 and 0.25,
            // so the two blocks reserve different heights.
            TextOverlayGraphicDimensionAndOffset.CreateGraphicHeightAndOffsetStates(blockAText, blockAFontInfo, textExtents, 1.5, 0.25, out blockAHeight, out blockAOffset);
            var flagOverlay = new FlagOverlay(blockAHeight, blockAOffset, blockAPositionState, coplanarKeyViewForThisSeriesExists);
            AddOverlayOnTop(OverlayIds.FlagOverlay, flagOverlay);

            var blockBPositionState = viewEdge.Derived(edge => DynamicallyPositionedDemographics.BlockBPosition(edge));
            var blockBText = DelegateDerivedState.Create(blockBPositionState, positionedDemographics, (position, value) => value.GetText(position));
            var blockBFontInfo = derivedFontInfo.GetValueStateForKey(blockBPositionState);
            IReadOnlyState<double> blockBHeight;
            IReadOnlyState<double> blockBOffset;
            TextOverlayGraphicDimensionAndOffset.CreateGraphicHeightAndOffsetStates(blockBText, blockBFontInfo, textExtents, 3, 0.25, out blockBHeight, out blockBOffset);

            var lateralityLabel = StateAdapters.MgLateralityLabelFromSequence(sequence);
            // The MG navigation aid is placed below block B's measured height and offset and shows
            // where the point of interest sits among the image centres.
            var mgNavigationAidOverlay = new MgNavigationAidOverlay(imageCenters, CachedViewContext.PointOfInterest, CachedViewContext.SlabThicknessMm,
                _smallestSliceSpacingInMM, lateralityLabel, blockBPositionState, blockBOffset, blockBHeight, CachedViewContext.ShowMGNavigationIndicator);

            AddOverlayOnTop(OverlayIds.MgNavigationAidOverlay, mgNavigationAidOverlay);
            // For top or bottom edges the length is the view width; for left or right it is the
            // height. Any other edge value throws ArgumentOutOfRangeException.
            var dimension = DelegateDerivedState.Create(viewEdge, ViewSize, (ViewEdge edge, IntegerSize2 viewSize) =>
            {
                switch (edge)
                {
                    case ViewEdge.Top:
                    case ViewEdge.Bottom:
                        return viewSize.Width;
                    case ViewEdge.Left:
                    case ViewEdge.Right:
                        return viewSize.Height;
                    default:
                        throw new ArgumentOutOfRangeException("edge");
                }
            });
            // The offset is the edge length multiplied by the configured factor. A top edge on an
            // 800x600 view with a factor of 0.05 gives 800 * 0.05 = 40.
            var offset = DelegateDerivedState.Create(dimension, CachedViewContext.MgLateralityLabelOffset, (length, offsetPercentage) => length * offsetPercentage);

            // Which side the axilla label goes on is derived from the laterality label and the
            // patient-to-view transform. The label overlay reuses block A's font info.
            var mgSideText = AxillaViewEdge.Create(lateralityLabel, TransformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace));
            var mgLabelOverlay = new MgLateralityAndProjectionLabelOverlay(viewEdge, mgSideText, StateAdapters.MgProjectionLabelFromSequence(sequence), StateAdapters.MgRelativeLateralityLabelFromSequence(sequence),
                blockAFontInfo, CachedViewContext.TextOverlaysColor, textExtents, offset);
            AddOverlayOnTop(OverlayIds.MgLateralityAndProjectionLabelOverlay, mgLabelOverlay);

            // The zoom overlay changes zoom through _zoomMutator, so interactive zoom passes
            // through the same relay suppression as message-driven zoom.
            var zoomOverlay = new ZoomOverlay(new ReadWriteState<bool>(false), CachedViewContext.Zoom, transformManagerFactoryResult.ZoomAndImageToViewScaleFactors.ZoomToFitImageMMToViewMM, CachedViewContext.ZoomSensitivity, CachedViewContext.ZoomWheelSensitivity,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace), _zoomMutator, CachedViewContext.Dispatcher);
            AddOverlayOnTop(OverlayIds.Zoom, zoomOverlay);
            // This overlay uses the life-size anatomy fit.
            AddOverlayOnTop(SprOverlayIds.ZoomToFitAnatomyOverlay, new SprZoomToFitAnatomyOverlay(pixelZoomToFitAnatomy.ZoomToFit));

            var imagePanOverlay = new ImagePanOverlay(CachedViewContext.ImagePan, CachedViewContext.PanSensitivity, CachedViewContext.ImageRotation,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.ImageSpace));
            AddOverlayOnTop(OverlayIds.ImagePan, imagePanOverlay);

            var sprSlabThicknessOverlay = new SprSlabThicknessOverlay(CachedViewContext.SlabThicknessMm,
                CachedViewContext.SlabThicknessSensitivity, _smallestSliceSpacingInMM);
            AddOverlayOnTop(OverlayIds.SlabThickness, sprSlabThicknessOverlay);

            var flipRotateOverlay = new FlipRotateOverlay(_viewLinkId, CachedViewContext.Orientation,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace), _volume.FrameOfReference.ID);
            AddOverlayOnTop(OverlayIds.FlipRotateOverlay, flipRotateOverlay);

            var projectionModeOverlay = new ProjectionModeOverlay(CachedViewContext.ProjectionMode, new SlabIsNotMinimum(CachedViewContext.SlabThicknessMm, _smallestSliceSpacingInMM));
            AddOverlayOnTop(OverlayIds.ProjectionModeOverlay, projectionModeOverlay);

            // Pushes this view's patient-space plane and cross-reference planes into the display
            // protocol context that was passed in, not into the cached copy.
            _displayProtocolContextMutator = new DisplayProtocolContextMutator(
                new DerivedPatientSpacePlane(volume3D.FrameOfReference, _viewPlane),
                new CrossReferencePlanes(new ReadWriteState<IVolume3d>(_volume), _volumeProperties, _viewPlane,
                    _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.VolumeSpace),
                    _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ViewSpace),
                    _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                    new ObjectWithNotifyingPropertyAdapter<IViewContextSpr, string>(CachedViewContext, "SequenceDescription")),
                uncachedDisplayProtocolContext);

            // Added at the bottom of the stack, below every overlay added on top.
            AddOverlayOnBottom(OverlayIds.DefaultCursorOverlay, new DefaultCursorOverlay());

            var volumeBoundsInVolumeSpace = _volumeProperties.Derived(vp => vp.VolumeBoundsInVolumeSpace);
            // Exports the captured view with a fixed user-defined orientation description, taking
            // geometry from the view-to-patient and patient-to-volume transforms.
            _capturedViewExporter = new MprDerivedSeriesExporter(_volume, volumeBoundsInVolumeSpace, _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.VolumeSpace), new ReadWriteState<DomainObjects.Dicom.OrientationDescription>(DomainObjects.Dicom.OrientationDescription.UserDefined),
                CachedViewContext, queryImagePixelData, imageOnlySlabSampling, StateAdapters.StatusFromSequence(sequence), CachedViewContext.SlabThicknessMm, _smallestSliceSpacingInMM);

            // Builds the filters used by both Attach methods, keyed on this view's id, its link
            // id, the uncached linked-views state and the registration transforms.
            _messageFilters = MprMessageFilters.Create(CachedViewContext.Id, _viewLinkId, new ReadWriteState<ViewType>(ViewTypes.Spr),
                UncachedDisplayProtocolContext.LinkedViews, _registrationTransforms, new ReadWriteState<bool>(false));

            // Two behaviours are passed: one that fits when image data loads, and one that fits to
            // anatomy at once. Both fall back to zoomToFitImage depending on the enable flag.
            CreateMessageHandlers(viewZoomModeAndImageToViewMutator,
                new ZoomToFitBehaviour(CachedViewContext.EnableZoomToFitAnatomy, zoomToFitImage, _zoomToFitAnatomyOnImageDataLoaded),
                new ZoomToFitBehaviour(CachedViewContext.EnableZoomToFitAnatomy, zoomToFitImage, zoomToFitAnatomy));
        }

        /// <summary>
        /// Like the other window-level members below, this forwards to the
        /// VolumeWindowLevelDataProvider built in the constructor.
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

        /// <summary>
        /// Image capture is handled by the derived-series exporter; the payload and callback
        /// address are passed through unchanged.
        /// </summary>
        public bool PrepareViewDataForImageCreation(Payload payload, EndpointAddress10 callbackAddress)
        {
            return _capturedViewExporter.PrepareViewDataForImageCreation(payload, callbackAddress);
        }

        /// <summary>
        /// This view always reports that it cannot capture a series.
        /// </summary>
        public bool CanCaptureSeries()
        {
            return false;
        }

        /// <summary>
        /// Always returns false, without using the payload or the callback address.
        /// </summary>
        public bool PrepareViewDataForSeriesCreation(Payload payload, EndpointAddress10 callbackAddress)
        {
            return false;
        }

        /// <summary>
        /// The call runs inside ViewControlError.LogAndCatchNonCriticalExceptions; the zoom factor
        /// is applied through MatchROI's life-size mutator.
        /// </summary>
        public void SetZoomFactorAndZoomCentre(double lifesizeZoomFactor, Vector2 zoomCentreInNormalizedImageSpace)
        {
            ViewControlError.LogAndCatchNonCriticalExceptions(() =>  { _matchROI.SetZoomFactorAndZoomCentre(lifesizeZoomFactor, zoomCentreInNormalizedImageSpace); });
        }

        public bool GetZoomFactorAndZoomCentre(out double lifesizeZoomFactor, out Vector2 zoomCentreInNormalizedImageSpace)
        {
            // C# lambdas cannot capture out parameters, so the results go into locals first. They
            // start at 0 and the default vector, and those values are returned whenever the call
            // does not assign them.
            double lifesizeZoomFactorResult = 0;
            Vector2 zoomCentreInNormalizedImageSpaceResult = default(Vector2);
            // false is passed to the wrapper as the second argument, alongside the call whose bool
            // result becomes success.
            var success = ViewControlError.LogAndCatchNonCriticalExceptions(() => _matchROI.GetZoomFactorAndZoomCentre(out lifesizeZoomFactorResult, out zoomCentreInNormalizedImageSpaceResult), false);
            lifesizeZoomFactor = lifesizeZoomFactorResult;
            zoomCentreInNormalizedImageSpace = zoomCentreInNormalizedImageSpaceResult;
            return success;
        }

        public bool GetZoomToFitAnatomyZoomFactorAndZoomCentre(out double lifesizeZoomFactor, out Vector2 zoomCentreInNormalizedImageSpace)
        {
            // Same local-copy pattern as GetZoomFactorAndZoomCentre, because out parameters cannot
            // be captured by the lambda.
            double lifesizeZoomFactorResult = 0;
            Vector2 zoomCentreInNormalizedImageSpaceResult = default(Vector2);
            var success = ViewControlError.LogAndCatchNonCriticalExceptions(() => _matchROI.GetZoomToFitAnatomyZoomFactorAndZoomCentre(out lifesizeZoomFactorResult, out zoomCentreInNormalizedImageSpaceResult), false);
            lifesizeZoomFactor = lifesizeZoomFactorResult;
            zoomCentreInNormalizedImageSpace = zoomCentreInNormalizedImageSpaceResult;
            return success;
        }

        /// <summary>
        /// Logs the volume id and forces the shared service state to unavailable. The visualizer
        /// error state was built from that service state's availability.
        /// </summary>
        protected override void ReleaseVolumeServiceAndInvalidateServiceState()
        {
            _Log.WarnFormat("{0}: ObjectPoolOutOfMemoryException, releasing process for volume {1}.", GetType().Name, _volume.Id);
            _volumeServiceState.ForceUnavailable();
        }

        /// <summary>
        /// The _disposed guard runs teardown once, but base.Dispose is called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Removes the same delegate instance that the constructor added;
                    // _panConstraintHandler is also removed from EnableB2BPlacement.
                    _notifyReapplyPanConstraints.PropertyChanged -= _panConstraintHandler;
                    CachedViewContext.EnableB2BPlacement.PropertyChanged -= _panConstraintHandler;
                    _zoomToFitAnatomyOnImageDataLoaded.Dispose();
                    // Cleared before the relay is disposed, so later zoom changes routed through
                    // the preserving method find null and skip the relay.
                    _preserveImageMMToViewMM = null;
                    _imageMMToViewMMStateChangeMessageRelay.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The view is valid only when the display type is SelectedVolume and zoom-to-fit is not
        /// waiting for image data.
        /// </summary>
        protected override bool ViewIsValid
        {
            get { return _viewIsValid.Value; }
        }

        /// <summary>
        /// Every handler here is filtered with ThisView, so only messages addressed to this view
        /// are handled. The handler fields must already be assigned when this runs.
        /// </summary>
        private MessageReceiver AttachLoopbackMessageHandlers(Guid clinicalLogicId)
        {
            var messageReceiver = new MessageReceiver(clinicalLogicId);
            messageReceiver.AddMessageHandler<ViewInitializeMessage>(_messageFilters.ThisView, _sprViewInitializationHandler.HandleViewInitialize);
            messageReceiver.AddMessageHandler<SetProjectionModeMessage>(_messageFilters.ThisView, _projectionModeHandler.HandleSetProjectionMode);
            messageReceiver.AddMessageHandler<SetWindowLevelMessage>(_messageFilters.ThisView, _windowLevelHandler.HandleSetWindowLevel);
            messageReceiver.AddMessageHandler<SetPatientOrientationMessage>(_messageFilters.ThisView, _orientationHandler.HandleSetPatientOrientation);
            messageReceiver.AddMessageHandler<SetImagePanMessage>(_messageFilters.ThisView, _imagePanHandler.HandleSetImagePan);
            // SetZoom is registered with both a previewer and a handler on the same object.
            messageReceiver.AddMessagePreviewer<SetZoomMessage>(_messageFilters.ThisView, _zoomMessageHandlerAndPreviewer.PreviewSetZoom);
            messageReceiver.AddMessageHandler<SetZoomMessage>(_messageFilters.ThisView, _zoomMessageHandlerAndPreviewer.HandleSetZoom);
            messageReceiver.AddMessageHandler<ZoomToFitMessage>(_messageFilters.ThisView, _zoomToFitHandler.HandleZoomToFit);
            AttachAnnotationLoopbackMessageHandlers(messageReceiver);
            // Scroll messages aimed at this view are previewed by the scroll previewer and handled
            // by the intersection-point handler. Scrolls from other views go to a different
            // handler in AttachExternalMessageHandlers.
            messageReceiver.AddMessagePreviewer<ScrollMessage>(_messageFilters.ThisView, _scrollPreviewer.PreviewScroll);
            messageReceiver.AddMessageHandler<ScrollMessage>(_messageFilters.ThisView, _intersectionPointHandler.Scroll);
            messageReceiver.AddMessageHandler<SetSlabThicknessMessage>(_messageFilters.ThisView, _slabThicknessHandler.HandleSetSlabThickness);
            messageReceiver.AddMessageHandler<SetKeyViewStateSprMessage>(_messageFilters.ThisView, _keyViewStateHandler.HandleSetKeyViewStateSpr);

            return messageReceiver;
        }

        /// <summary>
        /// Registers two groups on the receiver it is given: the annotation handlers and the
        /// overlay's own editing handlers, both limited to this view.
        /// </summary>
        private void AttachAnnotationLoopbackMessageHandlers(MessageReceiver messageReceiver)
        {
            _annotationHandlers.AttachAnnotationMessageHandlersForSpr(messageReceiver, _messageFilters.ThisView);
            _annotationOverlay.AttachAnnotationEditingMessageHandlers(messageReceiver, _messageFilters.ThisView);
        }

        /// <summary>
        /// External handlers react to messages from other views: linked scroll for this view, group
        /// or linked registrations, and plain scroll only when it comes from a different view in
        /// the group or link.
        /// </summary>
        private MessageReceiver AttachExternalMessageHandlers(Guid clinicalLogicId)
        {
            var messageReceiver = new MessageReceiver(clinicalLogicId);
            messageReceiver.AddMessagePreviewer<LinkedScrollMessage>(_messageFilters.ThisViewOrThisGroupOrLinkedRegistered, _linkedScrollHandler.PreviewLinkedScroll);
            messageReceiver.AddMessageHandler<LinkedScrollMessage>(_messageFilters.ThisViewOrThisGroupOrLinkedRegistered, _linkedScrollHandler.HandleLinkedScroll);

            messageReceiver.AddMessageHandler<ScrollMessage>(_messageFilters.NotThisViewAndThisGroupOrLinkedRegistered, _sprScrollHandler.Scroll);
            // On a consolidate request this view broadcasts its current point of interest as a
            // ScrollMessage in its frame of reference, so other views can align to it.
            messageReceiver.AddMessageHandler<ConsolidateLinkedStateMessage>(_messageFilters.ThisView, () =>  MessageBroadcaster.Instance.Broadcast(new ScrollMessage(CreateMessageSource(), CachedViewContext.PointOfInterest.Value, _volume.FrameOfReference)));

            return messageReceiver;
        }

        /// <summary>
        /// Passed to the zoom message handler as the way to change zoom inputs. Once Dispose has
        /// cleared the action, modifyZoomInputs is not run at all.
        /// </summary>
        private void PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates(Action modifyZoomInputs)
        {
            if (_preserveImageMMToViewMM != null)
                _preserveImageMMToViewMM(modifyZoomInputs);
        }

        /// <summary>
        /// Returns a PropertyChanged handler that reapplies the current pan through the given
        /// mutator. The flag captured by the closure is private to each handler instance.
        /// </summary>
        private static PropertyChangedEventHandler CreatePanConstraintHandler(IPanMutator panMutator, IReadOnlyState<Vector3> imagePanState)
        {
            var currentlyBeingHandled = false;

            return (s, e) =>
            {
                // SetImagePan can cause further change notifications. The flag ignores events
                // raised while a reapply is in progress, which stops the handler from recursing.
                if (currentlyBeingHandled)
                    return;

                currentlyBeingHandled = true;
                // Writes the current pan value back, so the constraining mutator clamps it under
                // the updated constraint.
                panMutator.SetImagePan(imagePanState.Value);
                currentlyBeingHandled = false;
            };
        }
    }
}
