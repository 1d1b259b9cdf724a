/*
 * Builds a multiplanar reformatting (MPR) view over a 3D volume and connects it to the message
 * bus. Create checks it is on the WPF dispatcher thread, builds cached contexts and volume
 * services, constructs the control, and passes PluggedViewControl deferred delegates that attach
 * the loopback and external message handlers. The constructor links reactive states in dependency
 * order: service state, then a transform manager supplying space-to-space transforms, then zoom
 * mutators, then the underlay and overlays, then CreateMessageHandlers. Each handler registration
 * pairs an MprMessageFilters filter with a previewer or handler. Window-level queries go to one
 * provider.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using Valvaren.Hrs.Mpr.Attributes;
using Valvaren.Hrs.PresentationModel;
using log4net;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.Common.Dictionary.Model;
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
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.PresentationModel;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools.ProcessingPools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Framework.Underlay;
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.Mpr.Cache;
using Valvaren.Hrs.Mpr.Control;
using Valvaren.Hrs.Mpr.Control.Tools;
using Valvaren.Hrs.Mpr.Dictionary.Control;
using Valvaren.Hrs.Mpr.Dictionary.Message;
using Valvaren.Hrs.Mpr.Dictionary.Transform;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Mpr.Transform;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Tools;
using Quaternion = Valvaren.Hrs.Quaternion;
using Vector3 = Valvaren.Hrs.Vector3;
using ViewType = Valvaren.Hrs.PresentationModel.ViewType;
using OverlayIds = Valvaren.Hrs.Mpr.Dictionary.Control.OverlayIds;

namespace Valvaren.Hrs.Mpr.ViewControl
{
    public partial class MprViewControl : ImageViewControl<IViewContextMpr>, IWindowLevelDataProvider, IDicomImageDataProvider
    {
        /// <summary>
        /// One logger is shared by all instances; it is used only when the volume service is
        /// released for lack of memory.
        /// </summary>
        private static readonly ILog _Log = LogManager.GetLogger(typeof(MprViewControl));

        /// <summary>
        /// Makes Dispose do its own cleanup once, so the relay is not disposed twice when Dispose
        /// is called again.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Every IWindowLevelDataProvider member of this class forwards to this object, which is
        /// built in the constructor from the volume service and the rescale settings.
        /// </summary>
        private readonly IWindowLevelDataProvider _windowLevelDataProvider;

        private readonly IVolume3d _volume;

        /// <summary>
        /// Create a volume view.
        /// </summary>
        /// <param name="displayProtocolContext"> The current display protocol context.</param>
        /// <param name="viewContext"> The current view context.</param>
        /// <param name="clinicalLogicId">The clinical logic expression as seen from Hrs.Client</param>
        /// <param name="volumePropertiesAndServicesFactory">Factory to create volume properties and services.</param>
        public static PluggedViewControl<MprViewControl> Create(
            IDisplayProtocolContext displayProtocolContext, IViewContextMpr viewContext, Guid clinicalLogicId,
            VolumePropertiesAndServicesFactory volumePropertiesAndServicesFactory)
        {
            // WPF's VerifyAccess throws InvalidOperationException unless the caller is on the
            // application dispatcher thread, so the control and its states are always created on
            // the UI thread.
            Application.Current.Dispatcher.VerifyAccess();

            // The generator is shared by the view size state, the control and PluggedViewControl,
            // so all three stamp messages with the same kind of source for this view.
            Func<MessageSource> createMessageSource = MprViewTypeHelpers.CreateMessageSourceGenerator(viewContext);

            // The cached view context is used for lookups throughout the constructor. The original
            // context is still passed to the constructor as the uncached one, and its IsVisible
            // value seeds the size and visibility state below.
            IViewContextMpr cachedViewContext = CachedViewContextFactory.CreateCachedViewContext(viewContext);

            // The factory returns one bundle that holds the volume, sequence, validated image
            // sequence, services client and service state; each part is then passed separately to
            // the constructor.
            var volumeAndServices = volumePropertiesAndServicesFactory.GetOrCreate(cachedViewContext);

            // The visibility, pixels-per-millimetre and clinical logic id held here are later read
            // back by the constructor (PixelsPerMM, IsShownState, ZoomScaleFactorIsFromShownView)
            // and by AttachExternalMessageHandlers.
            var viewSizeAndVisibility = new ViewPresentationAndCooperativeSizeAndVisibility(
                viewContext.IsVisible, StateAdapters.PixelsPerMMFromDisplayAreaMonitorInformation(cachedViewContext),
                clinicalLogicId, createMessageSource);

            // The view control is fully constructed before any message handler is attached; the
            // attach methods read handler fields that construction has to fill first.
            var viewControl = new MprViewControl(
                viewSizeAndVisibility, displayProtocolContext, new CachedDisplayProtocolContext(displayProtocolContext),
                viewContext, cachedViewContext, createMessageSource, volumeAndServices.Volume, volumeAndServices.Sequence,
                volumeAndServices.ValidatedVolumeImageSequence, volumeAndServices.Services, volumeAndServices.ServiceState);

            // Handler attachment is passed as lambdas instead of being run here, so both receivers
            // are built whenever PluggedViewControl calls them, using this same viewControl and
            // clinical logic id.
            return PluggedViewControl.Create(createMessageSource,
                () => viewControl.AttachLoopbackOnlyMessageHandlers(clinicalLogicId),
                () => viewControl.AttachExternalMessageHandlers(clinicalLogicId, viewSizeAndVisibility),
                volumeAndServices, viewControl);
        }

        internal MprViewControl(
            ViewPresentationAndCooperativeSizeAndVisibility viewPresentationAndSize,
            IDisplayProtocolContext uncachedDisplayProtocolContext, IDisplayProtocolContext cachedDisplayProtocolContext,
            IViewContextMpr uncachedViewContext, IViewContextMpr cachedViewContext, Func<MessageSource> createMessageSource,
            IVolume3d volume3D, ISequence sequence,  IReadOnlyState<VolumeImageSequence> validatedVolumeState,
            IVolumeServicesClient volumeService, VolumeServiceStateClient volumeServiceState) :
            base(viewPresentationAndSize, uncachedDisplayProtocolContext, cachedDisplayProtocolContext,
            uncachedViewContext, cachedViewContext, createMessageSource)
        {
            // These writable flags are created first because later steps take them as inputs. The
            // message filters at 173 and the registration, triangulate, survey and zoom overlays
            // all share _triangulationMode.
            _triangulationMode = new ReadWriteState<bool>(false);
            _canRegisterAll = new ReadWriteState<bool>();
            _isRegistrationAmbiguous = new ReadWriteState<bool>();
            _clippedVolumeBoundsAvailable = new ReadWriteState<bool>(false);
            _vrViewIsActiveInGroup = new ReadWriteState<bool>(false);

            
            // The volume state and both service objects are checked before anything derives from
            // them. Volume and sequence are checked as well, and only then is the volume checked
            // to be the one selected in the sequence.
            PreconditionHelper.CheckNotNull(validatedVolumeState, "validatedVolumeState");
            PreconditionHelper.CheckNotNull(volumeService, "volumeService");
            PreconditionHelper.CheckNotNull(volumeServiceState, "volumeServiceState");

            _volume = PreconditionHelper.CheckNotNull(volume3D, "volume3D");

            PreconditionHelper.CheckNotNull(sequence, "sequence");

            VolumeStateHelper.CheckVolumeIsSelected(_volume, sequence);
            
            _volumeServiceState = volumeServiceState;

            // The signedness of the original pixel data is read once and used twice: in the
            // derived rescale slope and intercept, and in the window-level provider at 170.
            var originalPixelDataIsSigned = _volumeServiceState.OriginalPixelDataIsSigned;
            var sequenceRescaleSlopeAndIntercept = new DerivedRescaleSlopeAndIntercept(
                StateAdapters.RescaleSlopeFromVolume(_volume), StateAdapters.RescaleInterceptFromVolume(_volume),
                _volume.RescaleType, originalPixelDataIsSigned);
            // The data range, images-to-load and images-loaded states all come from the one
            // service state. The window-level provider and the may-be-incomplete state therefore
            // see the same loading progress.
            IInvalidatingReadOnlyState<IntegerRange> dataRange = _volumeServiceState.DataRange;
            
            var imagesToLoad = _volumeServiceState.ImagesToLoad;
            var imagesLoaded = _volumeServiceState.ImagesLoaded;
            var renderingClient = volumeService;
            _licenses = ApplicationServices.Instance.Licenses;

            // This flag drives ForcedUpdateResolution, CanCaptureSeries, the caution text in the
            // demographics and the window-level provider.
            _volumeMayBeIncomplete = VolumeStateHelper.CreateVolumeMayBeIncompleteState(imagesToLoad, imagesLoaded, sequence);

            // The link state is keyed by this view's id inside the display protocol's linked-views
            // collection.
            Linked = new IsLinked(((IViewContext)CachedViewContext).Id,
                ((IContextLinkedViews)CachedDisplayProtocolContext).LinkedViews);

            _validPointAnalyses = new ReadWriteState<ImmutableCollection<Guid>>();

            _frameOfReference = _volume.FrameOfReference;
            // The registration transforms are keyed by string and depend only on the frame of
            // reference. The registration stage is derived from the dictionary's entry count; for
            // example, two registered transforms feed the value 2 to DerivedRegistrationStage.
            _registrationTransforms = new DerivedRegistrationTransforms(_frameOfReference);
            _registrationStage = new DerivedRegistrationStage(_registrationTransforms.Derived(dictionary => dictionary.Count));
            // The view type follows the primary orientation through
            // MprOrientationViewTypes.GetViewType. It is one of the inputs the message filters use
            // to decide which messages this view accepts.
            _viewType = ((IContextMpr)CachedViewContext).PrimaryOrientation.Derived(MprOrientationViewTypes.GetViewType);
            _viewLinkId = StateAdapters.ViewLinkIdFromViewContext(CachedViewContext);
            _volumeProperties = new DerivedVolumeProperties(validatedVolumeState);
            _volumeDataCookie = _volumeServiceState.VolumeDataCookie;

            // The view counts as valid only when the display check resolves to SelectedVolume for
            // a supported MPR or VR modality; ViewIsValid returns this value.
            _viewIsValid = new ViewControlDisplay(sequence, _volume, validatedVolumeState,
                ModalityValidator.SupportedMprVrModalities).Derived(displayType =>
                    displayType == ViewControlDisplayType.SelectedVolume);

            _pixelsPerMM = viewPresentationAndSize.PixelsPerMM;

            _savedSurveyState = new ReadWriteState<MprViewState>(null);

            var labelsProvider = VolumeStateHelper.CreateLabelsProvider(_volume);

            // The transform manager is built from the images sorted in view direction and from the
            // context's zoom, pan, rotation, orientation, point of interest, viewpoint and primary
            // orientation. Almost every overlay below takes its transforms from it.
            var transformManagerResult = MprTransformManager.CreateTransformManager(
                validatedVolumeState.Derived(o => o.ImagesSortedInViewDirection()), labelsProvider,
                CachedViewContext.Zoom, viewPresentationAndSize.IsShownState, CachedViewContext.ImagePan,
                CachedViewContext.ImageRotation, CachedViewContext.Orientation,
                CachedViewContext.PointOfInterest, CachedViewContext.Viewpoint,
                CachedViewContext.PrimaryOrientation, _pixelsPerMM, ViewSize, _volumeProperties);

            _transformManager = transformManagerResult.TransformManager;
            // The base class receives the same instance, so base and derived code share one set of
            // transforms.
            TransformManager = _transformManager;

            _windowLevelDataProvider = new VolumeWindowLevelDataProvider(ViewControlError, renderingClient, imagesToLoad,
                _volumeMayBeIncomplete, dataRange, originalPixelDataIsSigned, sequenceRescaleSlopeAndIntercept);

            // All message filters for this view come from this one object. Its inputs are the view
            // id, link id, view type, uncached linked views, registration transforms and
            // triangulation mode.
            _messageFilters = MprMessageFilters.Create(CachedViewContext.Id,
                _viewLinkId, _viewType, UncachedDisplayProtocolContext.LinkedViews, _registrationTransforms, _triangulationMode);

            // The relay tracks the image-millimetre-to-view-millimetre scale for this frame of
            // reference. Its suppress methods are used by the zoom mutators below, so zoom changes
            // made internally can be kept from emitting state change messages.
            _imageMMToViewMMStateChangeMessageRelay = new ImageMMToViewMMStateChangeMessageRelay(CreateMessageSource, _frameOfReference.ID,
                viewPresentationAndSize.ZoomScaleFactorIsFromShownView, transformManagerResult.ZoomAndImageToViewScaleFactors.ZoomImageMMToViewMM,
                CachedViewContext.Zoom);

            // The preserving action is kept in a field and reached only through
            // PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates. Dispose sets the field
            // to null.
            _preserveImageMMToViewMM = _imageMMToViewMMStateChangeMessageRelay.CreateImageMMToViewMMPreservingAction(
                transformManagerResult.ZoomMutator);

            // This transform converts a zoom into an image-to-view scale factor and back, using
            // the manager's two functions. The zoom mutator and the zoom message handler both use
            // it.
            var viewToViewZoomScaleFactorTransform = new ViewToViewZoomScaleFactorTransform(
                transformManagerResult.ZoomAndImageToViewScaleFactors.GetImageMMToViewMMScaleFactor,
                transformManagerResult.ZoomAndImageToViewScaleFactors.GetZoomFromImageMMToViewMMScaleFactor,
                viewPresentationAndSize.IsShownState);

            // The transform manager's zoom mutator is passed in four interface roles. It is
            // wrapped with the relay's suppress-then-notify action, so changes are grouped and
            // announced once afterwards.
            _zoomMutator = new MprZoomMutator(_imageMMToViewMMStateChangeMessageRelay.SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange,
                transformManagerResult.ZoomMutator, transformManagerResult.ZoomMutator, transformManagerResult.ZoomMutator,
                transformManagerResult.ZoomMutator, viewToViewZoomScaleFactorTransform, viewPresentationAndSize.IsShownState,
                viewPresentationAndSize.ZoomScaleFactorIsFromShownView);

            _zoomAndPromoteLinkedStateMessagePreviewerAndHandler = new ViewToShownViewZoomMessagePreviewerAndHandler(CreateMessageSource,
                _messageFilters.ThisViewType, _imageMMToViewMMStateChangeMessageRelay.SuppressStateChangeMessages,
                _zoomMutator, viewToViewZoomScaleFactorTransform, _registrationTransforms, viewPresentationAndSize.IsShownState);

            // All four mutator roles are filled by the transform manager. Only the zoom mutator
            // changes between the two linked-state mutators built here.
            var createLinkedStateMutator = CreateLinkedStateMutatorFactory(
                CachedViewContext.PrimaryOrientation, CachedViewContext.ImageRotation, _transformManager,
                _transformManager, _transformManager, _transformManager);

            // The linked-state mutator wraps the zoom mutator with SuppressStateChangeMessages, so
            // zoom changes made while applying linked state do not go through the relay's state
            // change messages.
            _linkedStateMutator = createLinkedStateMutator(new UncommunicativeMprZoomMutator(
                _imageMMToViewMMStateChangeMessageRelay.SuppressStateChangeMessages, _zoomMutator));

            // The survey mutator also suppresses state change messages. Its zoom goes through
            // MprZoomAndModeMutator, which also gets the image-to-view scale factor.
            var surveyStateMutator = createLinkedStateMutator(new UncommunicativeMprZoomMutator(
                _imageMMToViewMMStateChangeMessageRelay.SuppressStateChangeMessages,
                new MprZoomAndModeMutator(_zoomMutator, transformManagerResult.ZoomAndImageToViewScaleFactors.ZoomImageMMToViewMM, 
                transformManagerResult.ZoomMutator)));
            
            // The persister saves the view state into _savedSurveyState and restores it through
            // surveyStateMutator. It covers point of interest, orientation, rotation, pan, LUT,
            // slab, projection, crosshair, viewpoint and zoom scale.
            var mprSurveyStatePersister = new MprSurveyStatePersister(_savedSurveyState, surveyStateMutator,
                CachedViewContext.PointOfInterest, CachedViewContext.Orientation, CachedViewContext.ImageRotation,
                CachedViewContext.ImagePan, CachedViewContext.Lut, CachedViewContext.SlabThicknessMm, CachedViewContext.ProjectionMode,
                CachedViewContext.PrimaryOrientation, CachedViewContext.ModeRequestedCrosshairLength,
                _transformManager.InvariantViewpoint, viewPresentationAndSize.ZoomScaleFactorIsFromShownView,
                transformManagerResult.ZoomAndImageToViewScaleFactors.ZoomImageMMToViewMM, CachedViewContext.Zoom);

             // The flag starts as true. VisualizerError combines it with update exceptions,
             // service availability, release for lack of resources and resource status.
             var visualizerHadError = new ReadWriteState<bool>(true);

             VisualizerHadError = VisualizerError.Create(ViewControlError.ExceptionDuringUpdate, visualizerHadError,
                 _volumeServiceState.IsAvailable, _volumeServiceState.HasBeenReleasedDueToInsufficientResources,
                 _volumeServiceState.ResourcesAvailableForVolume,
                 ResourcesStatus.MprAvailable);

             var slabThicknessMM = CachedViewContext.SlabThicknessMm;
             // The voxel dimensions are derived once and reused by slab sampling, scroll
             // positions, the scroll and slab overlays, the projection mode overlay and the series
             // exporter.
             var volumeVoxelDimensionMM = _volumeProperties.Derived(properties => properties.VoxelDimensionMM);
             _slabSampling = new MprAdaptiveSlabSampling(CachedViewContext.ProjectionMode, slabThicknessMM, volumeVoxelDimensionMM);
             
             // The underlay renders through the services client with the LUT, projection mode and
             // slab sampling. It uses an eagerly derived volume-to-view transform.
             var underlay = new MprUnderlay(renderingClient, _volume, CachedViewContext.Lut, CachedViewContext.ProjectionMode,
                 _volumeProperties, _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ViewSpace).EagerDerived(),
                 _slabSampling, _volumeDataCookie, ViewSize, CachedViewContext.Dispatcher);
             SetUnderlay(underlay);

             // Overlays are added one after another with AddOverlayOnTop, so moving one of these
             // calls changes its position relative to the others.
             AddOverlayOnTop(Common.Dictionary.Control.OverlayIds.MouseTranslationOverlay, new MouseTranslationOverlay(CachedViewContext, this,
                 new ReadWriteState<bool>(true)));
             AddOverlayOnTop(Common.Dictionary.Control.OverlayIds.WindowLevel, new WindowLevelOverlay(CachedViewContext.Lut));

            // These two constant states and the 0.1 state at 250 are fixed thickness inputs. Each
            // VolumeBoundsFromProperties built from them therefore changes only with the volume
            // properties.
            IReadOnlyState<double> thicknessForIntersectionsMM = new ReadWriteState<double>(-Helpers.SingleEpsilon);
            IReadOnlyState<double> thicknessForOverlaysMM = new ReadWriteState<double>(0.001);

            var viewBounds = new VolumeBoundsFromProperties(_volumeProperties);
            var viewIntersectionBounds = new VolumeBoundsFromProperties(_volumeProperties, thicknessForIntersectionsMM);
            var viewOverlayBounds = new VolumeBoundsFromProperties(_volumeProperties, thicknessForOverlaysMM);

            // Three intersections share the view-to-volume transform. The first uses view size
            // with the intersection bounds; the other two take the intersection bounds or the
            // plain bounds with their own thickness.
            var volumeViewBoundsIntersection = new VolumeViewIntersection(viewIntersectionBounds,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace), ViewSize);

            var volumePlaneIntersection =
                new VolumePlaneIntersection(viewIntersectionBounds, _transformManager.Transforms.GetTransform(
                    TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace));

            var volumeBoundsUnderPlaneIntersection =
                new VolumePlaneIntersection(viewBounds, _transformManager.Transforms.GetTransform(
                    TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace), new ReadWriteState<double>(.1));

            var viewPlaneViewDirection = new RelativeViewPlaneDirection(CachedViewContext.Orientation,
                CachedViewContext.PrimaryOrientation, _transformManager.Transforms.GetTransform(
                    TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace));

            var crossReferenceTextExtents = new DerivedTextExtents(_pixelsPerMM);

            // The view plane, and the patient-space plane built from it, are later given to the
            // display protocol mutator at 485, together with the cross-reference planes.
            _viewPlane = new DerivedAnnotationPlane(_transformManager.Transforms.GetTransform(
                TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace), volumePlaneIntersection);
            _patientSpacePlane = new DerivedPatientSpacePlane(_frameOfReference, _viewPlane);
            // The cross-reference lines use the protocol's threshold angle and planes, the
            // registration transforms and the point of interest. They are drawn by the overlay
            // added at 278.
            var crossReferenceLines = new CrossReferenceLines(CachedDisplayProtocolContext.CrossReferenceThresholdAngle,
                CachedDisplayProtocolContext.CrossReferencePlanes,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                _viewPlane, _registrationTransforms, volumePlaneIntersection, CachedViewContext.PointOfInterest, viewPlaneViewDirection);
            var volumeSequenceDescription = new ObjectWithNotifyingPropertyAdapter<IViewContextMpr, string>(CachedViewContext, "SequenceDescription");
            // The volume is wrapped in a constant state. The sequence description is read from the
            // view context property named "SequenceDescription" through a notifying adapter.
            _crossReferencePlanes = new CrossReferencePlanes(
                new ReadWriteState<IVolume3d>(_volume), _volumeProperties, _viewPlane, 
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.VolumeSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ViewSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                volumeSequenceDescription);
            var crossReferenceLinesOverlay = new CrossReferenceLinesOverlay(CachedDisplayProtocolContext.ShowCrossReferenceLines,
                crossReferenceLines,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ViewSpace),
                crossReferenceTextExtents);
            AddOverlayOnTop(OverlayIds.CrossReferenceLines, crossReferenceLinesOverlay);

            var registrationOverlay = new RegistrationOverlay(_frameOfReference, _registrationStage,
                _triangulationMode, _canRegisterAll, _isRegistrationAmbiguous);
            AddOverlayOnTop(OverlayIds.Registration, registrationOverlay);

            // This object is both the clipped-bounds overlay and the highlight handler;
            // AttachClippedVolumeBoundsHandlers registers it for highlight messages. Visibility
            // combines availability, VR view activity, the context setting and the mode request.
            _clippedBoundsOverlayAndHighlightHandler = new MprClippedVolumeOverlay(CachedViewContext.ClippedVolumeBoundsInVolume,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace),
                new DerivedVolumeBoundsVisibility(_clippedVolumeBoundsAvailable, _vrViewIsActiveInGroup,
                    CachedViewContext.ShowClippedVolumeBounds, CachedViewContext.ModeRequestedShowClippedVolumeBounds), CachedViewContext.Dispatcher);
            AddOverlayOnTop(OverlayIds.ClippedVolumeBounds, _clippedBoundsOverlayAndHighlightHandler);

            // This state maps the point of interest into view space with the patient-to-view
            // transform, then casts the result to Vector2. The intersection and oblique overlays
            // use it.
            var patientToViewDelegateState = DelegateDerivedState.Create(
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                CachedViewContext.PointOfInterest,
                (patientToViewValue, intersectionPointValue) => (Vector2) patientToViewValue.Transform(intersectionPointValue));

            // Two boundary intersections are built from the same point: one from the First and one
            // from the Second direction of the relative view plane direction pair.
            var intersectionPointToViewFromAnteriorToPosterior = new ViewPlaneViewBoundIntersections(
                _transformManager.ViewDimensions,
                viewPlaneViewDirection.Derived(x => x.First),
                patientToViewDelegateState);

            var intersectionPointToViewFromPosteriorToAnterior = new ViewPlaneViewBoundIntersections(
                _transformManager.ViewDimensions,
                viewPlaneViewDirection.Derived(x => x.Second),
                patientToViewDelegateState);

            var intersectionOverlay = new IntersectionOverlay(CachedViewContext.PointOfInterest, viewPlaneViewDirection,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.VolumeSpace),
                _transformManager.ViewDimensions, CachedViewContext.CrosshairLength,
                CachedViewContext.ModeRequestedCrosshairLength, CachedViewContext.ToolRequestedCrosshairLength,
                volumePlaneIntersection, volumeBoundsUnderPlaneIntersection, _pixelsPerMM, patientToViewDelegateState,
                intersectionPointToViewFromAnteriorToPosterior, intersectionPointToViewFromPosteriorToAnterior,
                viewIntersectionBounds, viewOverlayBounds, _frameOfReference);

            AddOverlayOnTop(OverlayIds.Intersection, intersectionOverlay);

            // The oblique overlay is added only with an MPR licence. The triangulate, survey and
            // slab thickness overlays at 415 and 458 follow the same rule.
            if (_licenses.HasMprLicense)
            {
                var obliqueOverlay = new ObliqueOverlay(_transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                    CachedViewContext.PointOfInterest, patientToViewDelegateState, intersectionPointToViewFromAnteriorToPosterior,
                    intersectionPointToViewFromPosteriorToAnterior, CachedViewContext.ToolRequestedCrosshairLength,
                    _pixelsPerMM, CachedViewContext.Orientation, CachedViewContext.ImageRotation, CachedViewContext.PrimaryOrientation,
                    _frameOfReference.ID);

                AddOverlayOnTop(OverlayIds.Oblique, obliqueOverlay);
            }

            // The annotation overlay gets three states read from the volume: whether annotations
            // are historical, who last saved them and when.
            var annotationsAreHistorical = StateAdapters.AnnotationsAreHistoricalFromVolume(_volume);
            var annotationsLastSavedBy = StateAdapters.AnnotationsLastSavedByFromVolume(_volume);
            var annotationsLastSavedOn = StateAdapters.AnnotationsLastSavedOnFromVolume(_volume);


            // The annotation overlay receives six transforms, the bounds, the measurement settings
            // and an auto-reset render client. It is kept in a field because
            // AttachAnnotationMessageHandlers registers its editing handlers.
            _annotationOverlay = new Mpr.Control.AnnotationsOverlay(_transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.VolumeSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.PatientSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ImageSpace, TransformSpaceIds.ViewSpace),
                viewIntersectionBounds, volumeViewBoundsIntersection, CachedViewContext.FocusedAnnotationId, 
                CachedViewContext.ContextAnnotationStyle, CachedViewContext.ContextSpineLabel, 
                CachedViewContext.MeasurementPrecision, CachedViewContext, _slabSampling,
                CachedViewContext.ProjectionMode, sequenceRescaleSlopeAndIntercept, 
                SafelyAbortableRenderMpr.CreateAutoResetRenderClient(renderingClient),
                _volume, _volumeDataCookie, CachedViewContext.MeasurementUnits,
                annotationsAreHistorical, annotationsLastSavedBy, annotationsLastSavedOn,
                CachedViewContext.AnnotationCursor,
                CachedViewContext.AnnotationHandleRadius, _pixelsPerMM,
                CachedViewContext.DefaultCalloutDistance, CachedViewContext.ShowAnnotationOverlay, crossReferenceTextExtents,
                _validPointAnalyses);

             AddOverlayOnTop(OverlayIds.Annotation, _annotationOverlay);

            // The scale edge setting is mapped to a view edge by ConvertScaleEdgeToViewEdge.
            var viewEdge = CachedViewContext.ScaleEdge.Derived(edge => ConvertScaleEdgeToViewEdge(edge));
            
            var scaleIndicatorOverlay = new ScaleIndicatorOverlay(viewEdge, CachedViewContext.ShowScaleIndicatorOverlay,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                CachedViewContext.MeasurementUnits, _pixelsPerMM, crossReferenceTextExtents);
                
            AddOverlayOnTop(OverlayIds.ScaleIndicatorOverlay, scaleIndicatorOverlay);
            
            var sequenceStatus = StateAdapters.StatusFromSequence(sequence);

            var volumeMayBeIncompleteMessage = new VolumeMayBeIncompleteCautionMessage(_volumeMayBeIncomplete);
            // Only non-null messages pass the aggregator's predicate. With its one input, caution
            // text appears only when the may-be-incomplete message is non-null.
            var incompleteCautionMessages = new DerivedAggregator<string>(message => (message != null),
                new[] { volumeMayBeIncompleteMessage });
            _viewDirection = new DerivedViewDirection(
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace));

            var volumeToPatient = _transformManager.Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.PatientSpace);

            // The demographics and the scroll overlay share one scroll position state. It is
            // derived from the point of interest, voxel size, overlay bounds, view direction and
            // volume-to-patient transform.
            var scrollPositions = new DerivedScrollPositions(
                CachedViewContext.PointOfInterest,
                volumeVoxelDimensionMM,
                viewOverlayBounds,
                _viewDirection,
                volumeToPatient);

            var demographics = DerivedCommonDemographics.CreateForMpr(
                new DerivedTextOverlaysMode(CachedViewContext.TextMode, ViewSize, CachedViewContext.ViewportSizeFull,
                    CachedViewContext.ViewportSizeMinimum, _pixelsPerMM),
                CachedViewContext.Lut.Derived(l => (WindowLevel?)new WindowLevel(l.Window, l.Level)),
                _volumeProperties, volumeServiceState.WorstImageCompression,
                incompleteCautionMessages, _volume, sequence, CachedViewContext.DTFormat,
                CachedViewContext.PointOfInterest, scrollPositions);

            var demographicsFontInfo = new DerivedDemographicsFontInfo(
                CachedViewContext.TextOverlaysFontSizeInfo, CachedViewContext.FontName, demographics, ViewSize, crossReferenceTextExtents);

            var demographicsOverlay = new DemographicsOverlay(demographics, demographicsFontInfo,
                CachedViewContext.TextOverlaysColor, crossReferenceTextExtents);
            
            AddOverlayOnTop(OverlayIds.Demographics, demographicsOverlay);

            // Key views from the volume are matched against the patient-to-image transform. The
            // flag shows when any of them is flagged; with no key views, Any returns false and no
            // flag appears.
            var keyViews = new MprCoplanarKeyViews(StateAdapters.KeyViewsFromVolume(_volume),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ImageSpace)); 

            var isFlagged = keyViews.Derived(kvs => kvs.Any(kv => kv.Flagged));

            // The pair derived here feeds its First and Second values to the flag overlay's first
            // two arguments. The flag's text position is fixed at Top_Right.
            var flagSizeAndlocation = new DerivedFlagSizeAndLocation(demographicsFontInfo, demographics, crossReferenceTextExtents);
            var flagOverlay = new FlagOverlay(flagSizeAndlocation.Derived(sizeAndLocation => sizeAndLocation.First),
                flagSizeAndlocation.Derived(sizeAndLocation => sizeAndLocation.Second),
                new ReadWriteState<TextOverlaysPosition>(TextOverlaysPosition.Top_Right),
                isFlagged);
            AddOverlayOnTop(OverlayIds.FlagOverlay, flagOverlay);

            var scrollOverlay = new MprScrollOverlay(scrollPositions, CachedViewContext.PointOfInterest,
                _viewDirection, CachedViewContext.SlabThicknessMm, volumeVoxelDimensionMM, _pixelsPerMM,
                volumeToPatient, CachedViewContext.ToolRequestedCrosshairLength,
                CachedViewContext.ScrollInteractionDirection, CachedViewContext.ScrollInteractionMode,
                CachedViewContext.ScrollEnable, CachedViewContext.ScrollMode, viewIntersectionBounds, viewOverlayBounds,
                CachedViewContext.Dispatcher, new VelocityScrollTimer(), _volume.FrameOfReference);
            AddOverlayOnTop(OverlayIds.Scroll, scrollOverlay);

            if (_licenses.HasMprLicense)
            {
                var triangulateOverlay = new TriangulateOverlay(_triangulationMode,
                    _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace,
                        TransformSpaceIds.PatientSpace),
                    transformManagerResult.ZoomAndImageToViewScaleFactors.ZoomImageMMToViewMM, _zoomMutator,
                    _volume.FrameOfReference);
                AddOverlayOnTop(OverlayIds.Triangulate, triangulateOverlay);

                var surveyOverlay = new SurveyOverlay(_triangulationMode, _volume.FrameOfReference);
                AddOverlayOnTop(OverlayIds.SurveyOverlay, surveyOverlay);
            }

                // The zoom overlay is always added, whatever the licence. It uses the zoom-to-fit
                // scale factor and the shared zoom mutator.
                var zoomOverlay = new ZoomOverlay(_triangulationMode, CachedViewContext.Zoom,
                transformManagerResult.ZoomAndImageToViewScaleFactors.ZoomToFitImageMMToViewMM,
                CachedViewContext.ZoomSensitivity, CachedViewContext.ZoomWheelSensitivity,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                _zoomMutator, CachedViewContext.Dispatcher);
            AddOverlayOnTop(OverlayIds.Zoom, zoomOverlay);

            var patientOrientationLabels = new DerivedPatientOrientationLabels(labelsProvider,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace), ViewSize);

            var orientationTextOverlay = new OrientationTextOverlay(patientOrientationLabels, new DerivedPatientOrientationFontInfo(
                CachedViewContext.OrientationFontSizeInfo, CachedViewContext.OrientationFontName, ViewSize,
                crossReferenceTextExtents), crossReferenceTextExtents);
            AddOverlayOnTop(OverlayIds.OrientationTextOverlay, orientationTextOverlay);

            var anatomyCompassLabels = new DerivedAnatomyCompassLabels(labelsProvider);

            var anatomyCompass = new DerivedAnatomyCompass(anatomyCompassLabels,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace));

            var orientationGraphicsOverlay = new OrientationGraphicOverlay(anatomyCompass,
                new DerivedGraphicalOrientationIndicatorOffset(demographicsFontInfo, demographics,
                    crossReferenceTextExtents), crossReferenceTextExtents);
            AddOverlayOnTop(OverlayIds.OrientationGraphicOverlay, orientationGraphicsOverlay);

            var imagePanOverlay = new ImagePanOverlay(CachedViewContext.ImagePan, CachedViewContext.PanSensitivity,
                CachedViewContext.ImageRotation, _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace,
                    TransformSpaceIds.ImageSpace));
            AddOverlayOnTop(OverlayIds.ImagePan, imagePanOverlay);
            
            if (_licenses.HasMprLicense)
            {
                var slabThicknessOverlay = new MprSlabThicknessOverlay(slabThicknessMM, CachedViewContext.SlabThicknessSensitivity,
                    volumeVoxelDimensionMM);
                AddOverlayOnTop(OverlayIds.SlabThickness, slabThicknessOverlay);
            }

            var alignMprOverlay = new AlignMprOverlay(
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace),
                CachedViewContext.PointOfInterest, CachedViewContext.Orientation, _frameOfReference.ID);

            AddOverlayOnTop(OverlayIds.AlignMpr, alignMprOverlay);

            var flipRotateOverlay = new FlipRotateOverlay(_viewLinkId, CachedViewContext.Orientation, 
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                _frameOfReference.ID);

            AddOverlayOnTop(OverlayIds.FlipRotateOverlay, flipRotateOverlay);

            var mprOrientationOverlay = new MprOrientationOverlay(_viewLinkId, Linked, _frameOfReference);

            AddOverlayOnTop(OverlayIds.MprOrientation, mprOrientationOverlay);

            var projectionModeOverlay = new ProjectionModeOverlay(CachedViewContext.ProjectionMode,
                new SlabIsNotMinimum(CachedViewContext.SlabThicknessMm, volumeVoxelDimensionMM));
            AddOverlayOnTop(OverlayIds.ProjectionModeOverlay, projectionModeOverlay);

            // The mutator gets the uncached display protocol context, while the overlays above
            // read the cached one.
            _displayProtocolContextMutator = new DisplayProtocolContextMutator(_patientSpacePlane,
                _crossReferencePlanes, UncachedDisplayProtocolContext);

            // The nearest orthogonal plane to the current view feeds both the oblique indicator
            // and the primary orientation description that the series exporter uses.
            var nearestOrthogonalPlane = new DerivedNearestOrthogonalPlane(
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace));
            var obliqueIndicator = new DerivedObliqueIndicator(nearestOrthogonalPlane);

            var primaryOrientationDescription = new Mpr.Cache.OrientationDescription(obliqueIndicator, nearestOrthogonalPlane,
                CachedViewContext.PrimaryOrientation);
                                                    
            var volumeBounds = _volumeProperties.Derived(vp => vp.VolumeBoundsInVolumeSpace);
            // The exporter captures views or series from the volume bounds, the transforms, the
            // orientation description, the slab sampling and the rendering client.
            _capturedSeriesExporter = new MprDerivedSeriesExporter(_volume, volumeBounds,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace),
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.VolumeSpace),
                primaryOrientationDescription, CachedViewContext, renderingClient,
                _slabSampling, sequenceStatus, slabThicknessMM, volumeVoxelDimensionMM);

            // Message handlers are created last, after every field and state they may read. The
            // key view mutator suppresses state change messages around the zoom, and the transform
            // manager fills all its other mutator roles.
            CreateMessageHandlers(viewPresentationAndSize, transformManagerResult.ZoomAndImageToViewScaleFactors,
              new MprKeyViewStateMutator(CachedViewContext.PrimaryOrientation,
                  new UncommunicativeZoomModeAndFactorAboutPointMutator(
                      _imageMMToViewMMStateChangeMessageRelay.SuppressStateChangeMessages, _zoomMutator),
                  _transformManager, _transformManager, _transformManager, _transformManager, _transformManager),
              mprSurveyStatePersister);
        }

        public override Resolution ForcedUpdateResolution
        {
            get
            {
                // While the volume may still be loading, the forced resolution is always Minimum,
                // whatever was set. Once loading completes, the base value is returned.
                if (_volumeMayBeIncomplete.Value)
                {
                    return Resolution.Minimum;
                }
                return base.ForcedUpdateResolution;
            }
            // The setter always stores through to the base, so the stored value takes effect once
            // the volume is no longer flagged as incomplete.
            set { base.ForcedUpdateResolution = value; }
        }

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

        public bool PrepareViewDataForImageCreation(Payload payload, EndpointAddress10 callbackAddress)
        {
            // Image capture does not check loading state, unlike series capture below.
            return  _capturedSeriesExporter.PrepareViewDataForImageCreation(payload, callbackAddress);
        }

        public bool CanCaptureSeries()
        {
            // A series can be captured only once the volume is no longer flagged as possibly
            // incomplete.
            return !_volumeMayBeIncomplete.Value;
        }

        public bool PrepareViewDataForSeriesCreation(Payload payload, EndpointAddress10 callbackAddress)
        {
            // The && short-circuits, so while the volume may be incomplete the exporter is never
            // called and the method returns false.
            return CanCaptureSeries() && _capturedSeriesExporter.PrepareViewDataForSeriesCreation(payload, callbackAddress);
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
        
        protected override void ReleaseVolumeServiceAndInvalidateServiceState()
        {
            // This logs the volume id and marks the service state unavailable. VisualizerHadError
            // watches that availability state.
            _Log.WarnFormat("{0}: ObjectPoolOutOfMemoryException, releasing process for volume {1}.",
                GetType().Name, _volume.Id);

            _volumeServiceState.ForceUnavailable();
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed guard means the relay is disposed only on the first call; base.Dispose
            // still runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Clearing the action makes
                    // PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates a no-op after
                    // disposal.
                    _preserveImageMMToViewMM = null;
                    _imageMMToViewMMStateChangeMessageRelay.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        protected override bool ViewIsValid
        {
            // This returns the state derived at 150, which is true only for a selected, supported
            // volume.
            get { return _viewIsValid.Value; }
        }

        /// <summary>
        /// Function returned that resolves to an <see cref="MprLinkedStateMutator"/> given an <see cref="IMprZoomMutator"/>.
        /// This is useful for creating independent <see cref="MprLinkedStateMutator"/>s without explicit reference to some
        /// of the constructor parameters.
        /// </summary>
        public static Func<IMprZoomMutator, MprLinkedStateMutator> CreateLinkedStateMutatorFactory(
            IReadOnlyState<Orientation> primaryOrientation, IReadOnlyState<double> imageRotation, 
            IIntersectionPointMutator intersectionPointMutator, IObliqueMutator obliqueMutator, 
            IViewpointMutator viewpointMutator, IPanMutator imagePanMutator)
        {
            // Each call builds a new MprLinkedStateMutator from the captured orientation, rotation
            // and mutators. Only the zoom mutator supplied by the caller differs, as the
            // constructor does at 201 and 204.
            return zoomMutator => new MprLinkedStateMutator(primaryOrientation, imageRotation, zoomMutator,
                intersectionPointMutator, obliqueMutator, viewpointMutator, imagePanMutator);
        }

        /// <summary>
        /// The service state supplies the data range, loading progress, data cookie, availability
        /// and compression. Releasing for lack of memory forces it unavailable.
        /// </summary>
        private readonly VolumeServiceStateClient _volumeServiceState;
        private readonly IReadWriteState<ImmutableCollection<Guid>> _validPointAnalyses;
        private readonly IReadWriteState<MprViewState> _savedSurveyState;

        private readonly DisplayProtocolContextMutator _displayProtocolContextMutator;

        private readonly MprTransformManager _transformManager;

        private readonly IReadOnlyState<ViewType> _viewType;
        private readonly IInvalidatingReadOnlyState<ViewLinkId> _viewLinkId;
        private readonly IMultiResolutionReadOnlyState<VolumeProperties> _volumeProperties;
        /// <summary>
        /// This flag is true while images are still loading, going by the images-to-load and
        /// images-loaded counts; it gates series capture and resolution.
        /// </summary>
        private readonly IReadOnlyState<bool> _volumeMayBeIncomplete;
        private readonly IMultiResolutionReadOnlyState<SlabSampling> _slabSampling;
        private readonly ILicenses _licenses;
        private readonly IReadOnlyState<int> _volumeDataCookie;
        private readonly Mpr.Control.AnnotationsOverlay _annotationOverlay;

        private readonly IFrameOfReference _frameOfReference;
        /// <summary>
        /// This mode is shared by the message filters, the registration overlay and the
        /// triangulate, survey and zoom overlays, so all of them see one value.
        /// </summary>
        private readonly IReadWriteState<bool> _triangulationMode;
        private readonly MprDerivedSeriesExporter _capturedSeriesExporter;

        private readonly IReadOnlyState<AnnotationPlane?> _viewPlane;
        private readonly IReadOnlyState<PatientSpacePlane> _patientSpacePlane;
        private readonly IReadOnlyState<Vector3> _viewDirection;
        private readonly IReadOnlyState<double> _pixelsPerMM;
        private readonly IReadOnlyState<ImmutableCollection<PatientSpacePlane>> _crossReferencePlanes;
 
        /// <summary>
        /// The attach methods read these handler fields directly. Only the triangulate, projection
        /// mode, oblique and slab thickness handlers are checked for null; all the others must be
        /// set before any attach method runs.
        /// </summary>
        private MprViewStatePreviewer _mprViewStatePreviewer;
        private MprViewInitializationHandler _mprViewInitializationHandler;
        private AnnotationMessageHandlers _annotationHandlers;
        private RegistrationPreviewer _registrationPreviewer;
        private ILinkedViewsMutator _linkedViewsMutator;
        private IRegistrationMutator _registrationMutator;
        private IRegistrationChecker _registrationChecker;
        private RegistrationHandler _registrationHandler;
        private MprViewSelectionHandler _viewSelectionHandler;
        private ViewActiveHandler _groupVrViewActiveHandler;
        private IntersectionPointHandler _intersectionPointHandler;
        private LinkedScrollHandler _linkedScrollHandler;
        private MprZoomToFitHandler _zoomToFitHandler;
        private ImagePanHandler _imagePanHandler;
        private MprPatientOrientationHandler _orientationHandler;
        private VRResetViewHandler _vrResetViewHandler;
        private MprOrientationHandler _mprOrientationHandler;
        private TriangulateSurveyHandler _triangulateSurveyHandler;
        private SlabThicknessHandler _slabThicknessHandler;
        private ProjectionModeHandler _projectionModeHandler;
        private WindowLevelHandler _windowLevelHandler;
        private ObliqueHandler _obliqueHandler;
        private KeyViewStateMprHandler _keyViewStateHandler;
        private ClippedVolumeBoundsHandler _clippedVolumeBoundsHandler;
        private readonly MprClippedVolumeOverlay _clippedBoundsOverlayAndHighlightHandler;
        private LinkedStateHandler _linkedStateHandler;
        
        /// <summary>
        /// These two flags are created as defaults in the constructor and passed to the
        /// registration overlay.
        /// </summary>
        private IReadWriteState<bool> _canRegisterAll;
        private IReadWriteState<bool> _isRegistrationAmbiguous;

        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
        private readonly IReadOnlyState<RegistrationStage> _registrationStage;

        /// <summary>
        /// These flags are inputs to the clipped-bounds visibility at 284; they start false.
        /// </summary>
        private readonly IReadWriteState<bool> _clippedVolumeBoundsAvailable;
        private readonly IReadWriteState<bool> _vrViewIsActiveInGroup;
        private IReadOnlyState<bool> _viewIsValid;
        private readonly ImageMMToViewMMStateChangeMessageRelay _imageMMToViewMMStateChangeMessageRelay;
        /// <summary>
        /// This field is not readonly because Dispose sets it to null.
        /// </summary>
        private Action<Action> _preserveImageMMToViewMM;
        private readonly MprZoomMutator _zoomMutator;
        private readonly ViewToShownViewZoomMessagePreviewerAndHandler _zoomAndPromoteLinkedStateMessagePreviewerAndHandler;
        private readonly MprLinkedStateMutator _linkedStateMutator;
        /// <summary>
        /// These filters decide, for each registration below, whether a message is meant for this
        /// view, its group, linked registered views or its clinical logic.
        /// </summary>
        private readonly MprMessageFilters _messageFilters;

        private MessageReceiver AttachLoopbackOnlyMessageHandlers(Guid clinicalLogicId)
        {
            // The loopback receiver holds only the three ViewInitializeMessage handlers for this
            // view. All other handlers go on the external receiver.
            var messageReceiver = new MessageReceiver(clinicalLogicId);
            AttachViewInitializationLoopbackMessageHandlers(messageReceiver);
            return messageReceiver;
        }

        private MessageReceiver AttachExternalMessageHandlers(
            Guid clinicalLogicId, ViewPresentationAndCooperativeSizeAndVisibility viewPresentationAndSizeAndVisibility)
        {
            var messageReceiver = new MessageReceiver(clinicalLogicId);

            // View-level handlers for size and visibility are added first. They get the filters
            // and the scale-preserving wrapper, so zoom inputs can change without altering the
            // image-to-view scale.
            viewPresentationAndSizeAndVisibility.AddViewMessageHandlers(messageReceiver, 
                _messageFilters.ThisClinicalLogic, _messageFilters.ThisView, _messageFilters.ThisViewOrMprZoom,
                PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates);

            // Point of interest moves and scrolls are accepted for MPR from this view, its group
            // or linked registered views. ScrollToPoint uses the filter without the MPR condition.
            messageReceiver.AddMessageHandler<MovePointOfInterestMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _intersectionPointHandler.MovePointOfInterest);
            messageReceiver.AddMessageHandler<ScrollMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _intersectionPointHandler.Scroll);
            messageReceiver.AddMessageHandler<ScrollToPointMessage>(_messageFilters.ThisViewOrThisGroupOrLinkedRegistered, _intersectionPointHandler.ScrollToPoint);

            // Linked scrolls get both a previewer and a handler under the same filter.
            messageReceiver.AddMessagePreviewer<LinkedScrollMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _linkedScrollHandler.PreviewLinkedScroll);
            messageReceiver.AddMessageHandler<LinkedScrollMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _linkedScrollHandler.HandleLinkedScroll);

            AttachAnnotationMessageHandlers(messageReceiver);

            // SetZoom is previewed and handled by the same object that also previews
            // PromoteLinkedState. Both SetZoom and ZoomToFit use the this-view-or-MPR-zoom filter.
            messageReceiver.AddMessagePreviewer<SetZoomMessage>(_messageFilters.ThisViewOrMprZoom, _zoomAndPromoteLinkedStateMessagePreviewerAndHandler.PreviewSetZoom);
            messageReceiver.AddMessageHandler<SetZoomMessage>(_messageFilters.ThisViewOrMprZoom, _zoomAndPromoteLinkedStateMessagePreviewerAndHandler.HandleSetZoom);

            messageReceiver.AddMessageHandler<ZoomToFitMessage>(_messageFilters.ThisViewOrMprZoom, _zoomToFitHandler.HandleZoomToFit);

            // Pan is taken only from this view or from linked registered views of the same type.
            messageReceiver.AddMessageHandler<SetImagePanMessage>(_messageFilters.ThisViewOrLinkedRegisteredAndSameType, _imagePanHandler.HandleSetImagePan);

            messageReceiver.AddMessageHandler<SetPatientOrientationMessage>(_messageFilters.ThisGroupMpr, _orientationHandler.HandleSetPatientOrientation);

            // The triangulate and survey handlers are optional; with no handler, neither message
            // is registered, and neither is the view state previewer for TriangulateMessage.
            if (_triangulateSurveyHandler != null)
            {
                messageReceiver.AddMessagePreviewer<TriangulateMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _mprViewStatePreviewer.AddMprViewStateExtension);
                messageReceiver.AddMessageHandler<TriangulateMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _triangulateSurveyHandler.HandleTriangulate);
                messageReceiver.AddMessageHandler<SurveyMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _triangulateSurveyHandler.HandleSurvey);
            }

            if (_projectionModeHandler != null)
            {
                messageReceiver.AddMessageHandler<SetProjectionModeMessage>(_messageFilters.ThisGroupMpr, _projectionModeHandler.HandleSetProjectionMode);
            }

            if (_obliqueHandler != null)
            {
                messageReceiver.AddMessageHandler<SetObliqueAngleMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _obliqueHandler.HandleSetOblique);
            }

            // Volume alignment is registered only with an MPR licence, and it uses the orientation
            // handler that is always registered for SetPatientOrientation.
            if (_licenses.HasMprLicense)
            {
                messageReceiver.AddMessageHandler<VolumeAlignMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered, _orientationHandler.HandleVolumeAlignment);
            }

            if (_slabThicknessHandler != null)
            {
                messageReceiver.AddMessageHandler<SetSlabThicknessMessage>(_messageFilters.ThisGroupMpr, _slabThicknessHandler.HandleSetSlabThickness);
            }

            // ResetView is registered twice with different filters. An MPR group reset goes to the
            // MPR orientation handler, and a VR group reset goes to the VR reset handler.
            messageReceiver.AddMessageHandlers(
                MessageReceiver.CreatePair<ResetViewMessage>(_messageFilters.ThisGroupMpr, _mprOrientationHandler.HandleResetView),
                MessageReceiver.CreatePair<ResetViewMessage>(_messageFilters.ThisGroupVR, _vrResetViewHandler.HandleResetVRView));
            
            messageReceiver.AddMessageHandler<SetWindowLevelMessage>(_messageFilters.ThisGroupMpr,
                _windowLevelHandler.HandleSetWindowLevel);

            AttachClippedVolumeBoundsHandlers(messageReceiver);
            AddViewShownAndHiddenMessageHandlers(messageReceiver);

            // ViewSelected has three handlers: one for this view's selection, and two for VR views
            // in the group that track the active VR view and refresh the clipped bounds from
            // extensions.
            messageReceiver.AddMessageHandlers(
                MessageReceiver.CreatePair<ViewSelectedMessage>(_messageFilters.ThisView,
                    _viewSelectionHandler.ViewSelected),
                MessageReceiver.CreatePair<ViewSelectedMessage>(_messageFilters.ThisGroupVR,
                    _groupVrViewActiveHandler.HandleViewActive),
                MessageReceiver.CreatePair<ViewSelectedMessage>(_messageFilters.ThisGroupVR,
                    _clippedVolumeBoundsHandler.UpdateClippedVolumeBoundsFromExtensions));

            messageReceiver.AddMessageHandler<ViewNoLongerActiveMessage>(_messageFilters.ThisGroupVR,
                _groupVrViewActiveHandler.HandleViewInactive);

            // The remaining groups are registered in turn: linked state consolidation, view
            // initialization previewers, registration, then key view state for MPR and VR sources.
            AttachConsolidateAndPromoteLinkedStateHandlers(messageReceiver);
            AttachViewInitializationMessageHandlers(messageReceiver);
            AttachRegistrationMessageHandlers(messageReceiver);

            messageReceiver.AddMessageHandler<SetKeyViewStateMprMessage>(_messageFilters.MprAndThisViewOrThisGroupOrLinkedRegistered,
                _keyViewStateHandler.HandleSetKeyViewStateMpr);

            messageReceiver.AddMessageHandler<SetKeyViewStateVRMessage>(_messageFilters.ThisGroupVR,
                _keyViewStateHandler.HandleSetKeyViewStateVR);

            return messageReceiver;
        }

        private void AttachViewInitializationMessageHandlers(MessageReceiver messageReceiver)
        {
            // Initialize messages from other views in the group or linked registration are
            // previewed with this view's state extension. Initialized messages are previewed only
            // outside the group; VR group initialized messages refresh clipped bounds.
            messageReceiver.AddMessagePreviewer<ViewInitializeMessage>(_messageFilters.NotThisViewAndThisGroupOrLinkedRegistered, _mprViewStatePreviewer.AddMprViewStateExtension);
            messageReceiver.AddMessagePreviewer<ViewInitializedMessage>(_messageFilters.ThisViewOrLinkedRegisteredAndNotThisGroup, _mprViewStatePreviewer.AddMprViewStateExtension);
            messageReceiver.AddMessageHandler<ViewInitializedMessage>(_messageFilters.ThisGroupVR, _clippedVolumeBoundsHandler.UpdateClippedVolumeBoundsFromExtensions);
        }

        private void AttachViewInitializationLoopbackMessageHandlers(MessageReceiver messageReceiver)
        {
            // All three handlers react only to this view's own ViewInitializeMessage: view
            // initialization, a clipped bounds refresh from extensions, and VR activity
            // initialization.
            messageReceiver.AddMessageHandlers(
                MessageReceiver.CreatePair<ViewInitializeMessage>(_messageFilters.ThisView,
                    _mprViewInitializationHandler.HandleViewInitialize),
                MessageReceiver.CreatePair<ViewInitializeMessage>(_messageFilters.ThisView,
                    _clippedVolumeBoundsHandler.UpdateClippedVolumeBoundsFromExtensions),
                MessageReceiver.CreatePair<ViewInitializeMessage>(_messageFilters.ThisView, _groupVrViewActiveHandler.HandleViewInitialize));
        }

        private void AttachConsolidateAndPromoteLinkedStateHandlers(MessageReceiver messageReceiver)
        {
            // Group consolidation messages get this view's state extension. Promote messages are
            // previewed for linked registered views (zoom) and for the group (orientation).
            messageReceiver.AddMessagePreviewers(
                MessageReceiver.CreatePair<ConsolidateLinkedStateMessage>(_messageFilters.ThisGroup,
                _mprViewStatePreviewer.AddMprViewStateExtension));

            messageReceiver.AddMessagePreviewers(
                MessageReceiver.CreatePair<PromoteLinkedStateMessage>(_messageFilters.LinkedRegistered,
                    _zoomAndPromoteLinkedStateMessagePreviewerAndHandler.PreviewPromoteLinkedState),
                MessageReceiver.CreatePair<PromoteLinkedStateMessage>(_messageFilters.ThisGroup,
                    _mprOrientationHandler.PreviewPromoteLinkedState));

            // Promotion is applied for MPR linked registered sources. Separately, this view's own
            // promote message updates the linked scroll location.
            messageReceiver.AddMessageHandlers(
                MessageReceiver.CreatePair<PromoteLinkedStateMessage>(_messageFilters.MprAndLinkedRegistered,
                    _linkedStateHandler.HandlePromoteLinkedState),
                MessageReceiver.CreatePair<PromoteLinkedStateMessage>(_messageFilters.ThisView,
                    _linkedStateHandler.UpdateLinkedScrollLocation));
        }

        private void AddViewShownAndHiddenMessageHandlers(MessageReceiver messageReceiver)
        {
            messageReceiver.AddMessageHandlers(
                new FilterAndHandlerPair<ViewShownMessage>(
                    new AndMessageFilter(_messageFilters.ThisView),
                    message =>
                    {
                        // Only MprViewStateExtension entries are read; these are the extensions
                        // that the previewer registered at 830 adds.
                        var extensionsFromShownViews = ImmutableCollection.Create(message.Extensions.OfType<MprViewStateExtension>());

                        // Consolidation is broadcast only when no other linked registered view of
                        // the same type reports that it was shown or matched a shown view's
                        // anatomy. For example, when the only extension is from this view, the
                        // NotThisView filter removes it, Any is false, and the broadcast happens.
                        if (extensionsFromShownViews.Where(o => o.CurrentState.ViewHasBeenShownOrHasMatchedAnatomyOfShownView).
                            Where(o => _messageFilters.ThisViewOrLinkedRegisteredAndSameType.AcceptMessage(o.Source)).
                            Where(o => _messageFilters.NotThisView.AcceptMessage(o.Source)).Any() == false)
                        {
                            MessageBroadcaster.Instance.Broadcast(new ConsolidateLinkedStateMessage(message.MainMessage.Source));
                        }
                    })
                );

            // Shown messages from this view or linked registered views of the same type get this
            // view's state extension before the handler above reads them.
            messageReceiver.AddMessagePreviewers(
                new FilterAndHandlerPair<ViewShownMessage>(_messageFilters.ThisViewOrLinkedRegisteredAndSameType,
                    _mprViewStatePreviewer.AddMprViewStateExtension));
        }

        private void AttachClippedVolumeBoundsHandlers(MessageReceiver messageReceiver)
        {
            // The highlight message goes to the overlay itself, while set, visibility and override
            // changes go to the clipped bounds handler.
            messageReceiver.AddMessageHandler<HighlightClippedVolumeBoundsMessage>(_messageFilters.ThisGroup, _clippedBoundsOverlayAndHighlightHandler.HandleBoundsHighlighted);
            messageReceiver.AddMessageHandler<SetClippedVolumeBoundsMessage>(_messageFilters.ThisGroup, _clippedVolumeBoundsHandler.HandleSetClippedVolumeBounds);
            messageReceiver.AddMessageHandler<ChangeClippedVolumeBoundsVisibilityMessage>(_messageFilters.ThisGroup, _clippedVolumeBoundsHandler.HandleVolumeBoundsVisibilityChanged);
            messageReceiver.AddMessageHandler<ChangeModeRequestedClippedVolumeBoundsVisibilityMessage>(null, _clippedVolumeBoundsHandler.HandleClippedVolumeBoundsVisibilityOverrideChanged);

            // A consolidate message for this view is rebroadcast as PromoteLinkedStateMessage with
            // the same source and the extensions gathered from the group. The promote handlers at
            // 805 then act on it.
            messageReceiver.AddMessageHandler<ConsolidateLinkedStateMessage>(_messageFilters.ThisView, message =>
                 MessageBroadcaster.Instance.Broadcast(new PromoteLinkedStateMessage(message.MainMessage.Source, message.Extensions)));
        }

        private void AttachRegistrationMessageHandlers(MessageReceiver messageReceiver)
        {
            // Registration previewers are registered with a null filter. Their handlers are
            // limited to this view, except RegisterAll, which is limited to this clinical logic.
            messageReceiver.AddMessagePreviewer<CanRegisterAllMessage>(null, _registrationPreviewer.PreviewCanRegisterAll);
            messageReceiver.AddMessagePreviewers(
                MessageReceiver.CreatePair<RegisterAllMessage>(null, _registrationPreviewer.PreviewRegisterAllView));

            messageReceiver.AddMessageHandler<CanRegisterAllMessage>(_messageFilters.ThisView,
                _registrationHandler.CanRegisterAll);
            messageReceiver.AddMessagePreviewer<IsRegistrationAmbiguousMessage>(null,
                _registrationPreviewer.PreviewIsRegistrationAmbiguous);
            messageReceiver.AddMessageHandler<IsRegistrationAmbiguousMessage>(_messageFilters.ThisView,
                _registrationHandler.IsRegistrationAmbiguous);
            messageReceiver.AddMessageHandler<RegisterAllMessage>(_messageFilters.ThisClinicalLogic,
                _registrationHandler.RegisterAll);
            
            messageReceiver.AddMessageHandler<RemoveActiveSeriesRegistrationMessage>(_messageFilters.ThisView,
              _registrationHandler.RemoveActiveSeriesRegistration);
            messageReceiver.AddMessagePreviewer<RemoveAllRegistrationMessage>(null,
             _registrationPreviewer.PreviewRemoveAllRegistration);
            messageReceiver.AddMessageHandler<RemoveAllRegistrationMessage>(_messageFilters.ThisView,
            _registrationHandler.RemoveAllRegistration);
        }

        private void AttachAnnotationMessageHandlers(MessageReceiver messageReceiver)
        {
            // Two sets are attached: annotation handlers for this view and the MPR group, and the
            // overlay's editing handlers for this view only.
            _annotationHandlers.AttachAnnotationMessageHandlersForMpr(messageReceiver, _messageFilters.ThisView, _messageFilters.ThisGroupMpr);
            _annotationOverlay.AttachAnnotationEditingMessageHandlers(messageReceiver, _messageFilters.ThisView);
        }

        private void PreserveImageMMToViewMMScaleFactorWhileMutatingInputStates(Action modifyZoomInputs)
        {
            // After Dispose the action is null, so the modification is skipped instead of run.
            if (_preserveImageMMToViewMM != null)
            {
                _preserveImageMMToViewMM(modifyZoomInputs);
            }
        }

        private static ViewEdge ConvertScaleEdgeToViewEdge(ScaleEdge scaleEdge)
        {
            // Each of the four scale edges maps to the view edge of the same name; any other value
            // falls back to Bottom, the same as ScaleEdge.Bottom.
            switch (scaleEdge)
            {
                case ScaleEdge.Top:
                    return ViewEdge.Top;
                case ScaleEdge.Right:
                    return ViewEdge.Right;
                case ScaleEdge.Left:
                    return ViewEdge.Left;
                case ScaleEdge.Bottom:
                    return ViewEdge.Bottom;
                default:
                    return ViewEdge.Bottom;
            }
        }
    }
}
