/*
 * Holds the state of one volume-rendering view as observable state objects, split between fields
 * written by the data-contract serializer (camera, intensity transform, pan, zoom, clip-bounds
 * flag, spine label) and fields rebuilt from application settings. Every constructor runs
 * InitializeVR, which first calls InitializeNonSerializedMembers and then sets defaults for the
 * serialized states. Data-contract deserialization skips constructors, so OnDeserialized calls
 * InitializeNonSerializedMembers alone and keeps the restored values. Changing Sequence moves a
 * listener onto that sequence's volume collection and keeps Volume3d equal to its single volume,
 * or null otherwise, while ApplicationSettings changes push new overlay and annotation values into
 * the existing states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using System.Collections.Specialized;
using System.Linq;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// The serialized version of the view context.  
    /// 
    /// Serialization will save state.
    /// Doesn't save the Volume itself, but saves the URI - ViewContextVR figures out the Volume3d
    /// after deserialization, or during detachment.
    /// Concurrent/simultaneous VRs allowed.
    /// </summary>
    [DataContract(Name = "ViewContextVR", Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public partial class ViewContextVR : ViewContext, IViewContextVR
    {
        // IViewContext is Common CONTEXT
        private IContextCommon _common;
        private ViewLinkId _viewLinkId;
        private IPrimaryState<ISequence> _sequence;
        private ExtensionDataObject _extensionDataObject;
        private string _sequenceDescription;
        /// <summary>
        /// Weak reference to the sequence whose Volumes collection is currently listened to, so
        /// SequencePropertyChanged can unhook that listener on the next change without keeping the
        /// old sequence alive.
        /// </summary>
        private WeakReference _previousSequence;
        private WeakPropertyChangedEventListeners _listeners;
        private WeakCollectionChangedEventListeners _collectionlisteners;
        /// <summary>
        /// The handler delegate is stored in a field so this object keeps a reference to the exact
        /// delegate handed to _listeners for as long as the context lives.
        /// </summary>
        private EventHandler<PropertyChangedEventArgs> _applicationChangedHandler;
        private EventHandler<NotifyCollectionChangedEventArgs> _collectionChangedHandler;
        /// <summary>
        /// In this class only the fields marked DataMember are written by the data-contract
        /// serializer; every other state is recreated by InitializeNonSerializedMembers after
        /// construction or deserialization.
        /// </summary>
        [DataMember(Name = "Orientation")]
        private PrimaryState<Matrix44> _orientation;
        [DataMember(Name = "Viewpoint")]
        private PrimaryState<Vector3> _viewpoint;
        [DataMember(Name = "PointOfIntersection")]
        private PrimaryState<Vector3> _intersectionPoint;
        [DataMember(Name = "VRDisplayType")]
        private PrimaryState<VRDisplayType> _vrDisplayType;
        [DataMember(Name = "IntensityTransform")]
        private PrimaryState<IntensityTransform> _intensityTransform;
        [DataMember(Name = "IntensityTransform3DPreset")]
        private PrimaryState<KeyValuePair<string, PresetAltKey>?> _intensityTransform3DPreset;
        [DataMember(Name = "UseDefaultIntensityTransform")]
        private PrimaryState<bool> _useDefaultIntensityTransform;
        private PrimaryState<AnatomicalRegion> _anatomicalRegion;
        [DataMember(Name = "ImagePan")]
        private IPrimaryState<Vector3> _imagePan;
        private IReadOnlyState<double> _panSensitivity;
        [DataMember(Name = "Zoom")]
        private IPrimaryState<Zoom> _zoom;
        private IReadOnlyState<double> _zoomSensitivity;
        private IReadOnlyState<double> _zoomWheelSensitivity;
        private IPrimaryState<double> _imageRotation;
        private PrimaryState<ScaleEdge> _scaleEdge;
        private PrimaryState<bool> _showScaleIndicatorOverlay;
        private PrimaryState<bool> _showMGNavigationIndicator;
        private PrimaryState<bool> _showAnnotationOverlay;
        private PrimaryState<TextOverlaysMode> _textOverlaysMode;
        private PrimaryState<string> _fontName;
        private PrimaryState<int> _maxFontSize;
        private PrimaryState<int> _minFontSize;
        private PrimaryState<int> _viewportSizeFull;
        private PrimaryState<int> _viewportSizeMinimum;
        private PrimaryState<double> _viewportPercentage;
        private PrimaryState<double> _orientationPercentage;
        private PrimaryState<System.Windows.Media.Color> _textOverlaysColor;
        private PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> _textOverlaysFontSizeInfo;
        private PrimaryState<TextOverlaysFontSizeMinMax> _orientationFontSizeInfo;
        private PrimaryState<string> _orientationFontName;
        [DataMember(Name = "ShowClippedVolumeBounds")]
        private PrimaryState<bool> _showClippedVolumeBounds;
        private PrimaryState<bool?> _modeRequestedShowClippedVolumeBounds;
        private PrimaryState<Bounds3> _clippedVolumeBounds;
        private PrimaryState<bool> _showBodyDomainOnly;
        private PrimaryState<ImmutableCollection<UserSculptAction>> _userSculptDomain;
        private ContextAnnotationStyle _contextAnnotationStyle;
        private ReadWriteState<bool> _automaticallyCreateDerivedImages;
        /// <summary>
        /// Serialized, and kept by the ?? in InitializeNonSerializedMembers so a restored label
        /// survives; OnDeserialized then points its ViewContextId at this context's Id.
        /// </summary>
        [DataMember(Name = "ContextSpineLabel")]
        private ContextSpineLabel _contextSpineLabel;

        /// <summary>
        /// A transfer function with a single control point at 0.0 carrying the default FloatColor,
        /// shared by both functions of _DefaultIntensityTransform.
        /// </summary>
        private static ImmutableDictionary<double, FloatColor> _DefaultColorOpacitySetting =
            new ImmutableDictionary<double, FloatColor>(new[] { new KeyValuePair<double, FloatColor>(0.0, default(FloatColor)) });

        /// <summary>
        /// Static initializers run in textual order, so _DefaultColorOpacitySetting must stay
        /// declared above this field or it would still be null here. This one instance is shared by
        /// every context through DefaultIntensityTransform and is the initial IntensityTransform
        /// value.
        /// </summary>
        private static IntensityTransform _DefaultIntensityTransform = new IntensityTransform(
            new PiecewiseLinear(_DefaultColorOpacitySetting),
            new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>
            {
                { "bone", new PiecewiseLinear(_DefaultColorOpacitySetting) }
            }),
            GlossinessType.High,
            VRProjectionMode.Shaded,
            FixedRangeDescriptor.CT);

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the ViewContextVR class.
        /// </summary>
        public ViewContextVR()
            : this(null)
        {
        }

        /// <summary>
        /// Constructor to create a VR view context that holds a Volume3d (optional)
        /// </summary>
        /// <param name="volume3d">may be null</param>
        public ViewContextVR(IVolume3d volume3d)
        {
            // volume3d is handed on to ContextCommon, which backs the Volume3d state.
            InitializeVR(volume3d);
        }

        /// <summary>
        /// Constructor to create a VR view context that holds a Volume3d (optional) and has a specific UID.
        /// </summary>
        /// <param name="volume3d">may be null</param>
        /// <param name="guid">Base id. May not be default.</param>
        public ViewContextVR(IVolume3d volume3d, Guid guid)
            : base(guid)
        {
            // Same initialization as the other constructors; only the base id differs.
            InitializeVR(volume3d);
        }

        /// <summary>
        /// Builds the full state of a freshly constructed context. InitializeNonSerializedMembers
        /// must run first because it creates PatientToSecondaryCaptureTransform, whose Value is set
        /// at the end; the states assigned here are the serialized ones, so deserialization does
        /// not reset them.
        /// </summary>
        private void InitializeVR(IVolume3d volume3d)
        {
            InitializeNonSerializedMembers(volume3d);

            // Orientation Matrix 
            _orientation = new PrimaryState<Matrix44>(Matrix44.Identity);
            _viewpoint = new PrimaryState<Vector3>(new Vector3()); ;

            _intersectionPoint = new PrimaryState<Vector3>(new Vector3());

            // default values for states that are saved and restored for future restavtions
            _vrDisplayType = new PrimaryState<VRDisplayType>();
            // Starts at the shared static transform, with UseDefaultIntensityTransform set to true
            // just below.
            _intensityTransform = new PrimaryState<IntensityTransform>(DefaultIntensityTransform);
            _intensityTransform3DPreset = new PrimaryState<KeyValuePair<string, PresetAltKey>?>();
            _useDefaultIntensityTransform = new PrimaryState<bool>(true);
            _imagePan = new PrimaryState<Vector3>(new Vector3());
            // Zoom factor 1.0 measured relative to the view.
            _zoom = new PrimaryState<Zoom>(new Zoom(1.0, ZoomMode.RelativeToView));
            _showClippedVolumeBounds = new PrimaryState<bool>(true);   // we can specify the default to turn off in xaml on volume addition
            PatientToSecondaryCaptureTransform.Value = Matrix44.Identity;
        }

        /// <summary>
        /// Only "Value" changes matter. It moves the volume-collection listener from the previous
        /// sequence to the new one, refreshes text overlays for the new modality, sets Volume3d to
        /// the sequence's volume when there is exactly one, and resets AnnotationPermissions to
        /// None so flags from the old sequence no longer steer IsTemporaryForced.
        /// </summary>
        private void SequencePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Value")
            {
                var prevSequence = _previousSequence.Target as ISequence;
                if (prevSequence != null)
                {
                    // Unhooks the old sequence first so its later volume changes can no longer
                    // overwrite Volume3d for the new sequence.
                    _collectionlisteners.RemoveListener(prevSequence.Volumes, VolumeCollectionChanged);
                    _collectionlisteners = null;
                }
                // Remembered weakly so the next change can unhook it.
                _previousSequence.Target = _sequence.Value;

                if (_sequence.Value != null)
                {
                    UpdateTextOverlaysMode();
                    _collectionlisteners = new WeakCollectionChangedEventListeners();
                    // The delegate is kept in a field so this object holds a reference to the
                    // handler registered with the listener collection.
                    _collectionChangedHandler = VolumeCollectionChanged;
                    _collectionlisteners.AddListener(_sequence.Value.Volumes, _collectionChangedHandler);

                    // Example: volumes [A] give Volume3d = A; volumes [A, B] or [] give null.
                    if (_sequence.Value.Volumes.Count == 1)
                    {
                        _common.Volume3d.Value = _sequence.Value.Volumes[0];
                    }
                    else
                    {
                        _common.Volume3d.Value = null;
                    }
                }
                else
                {
                    _common.Volume3d.Value = null;
                }
                AnnotationPermissions.Value = AnnotationMode.None;
            }
        }

        /// <summary>
        /// Registered only while _sequence.Value is non-null, so it is dereferenced without a
        /// check. With exactly one volume left, that volume becomes Volume3d. Otherwise Volume3d is
        /// cleared, except when the change is an Add of volumes that are all UserDefined: volumes
        /// [A] plus an added user-defined B keep Volume3d = A, while adding a non-user-defined B,
        /// or any other change leaving a count other than one, gives null.
        /// </summary>
        private void VolumeCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // PERF: Assumes we'll have <3 volumes in memory.
            if (_sequence.Value.Volumes.Count == 1)
            {
                _common.Volume3d.Value = _sequence.Value.Volumes[0];
                // The remaining volume may have another modality, so overlay mode and font sizes
                // are read again.
                UpdateTextOverlaysMode();
            }
            else
            {
                // new item was inserted volumes.
                // Do not remove user volume after switch on landmark tool, because landmark tool adds(temporary) and remove volumes as well.
                if (args.Action != NotifyCollectionChangedAction.Add
                    || !(args.NewItems.Cast<IVolume3d>().All(volume => volume.UserDefined)))
                {
                    _common.Volume3d.Value = null;
                }
            }
            // Any volume change resets the computed annotation mode.
            AnnotationPermissions.Value = AnnotationMode.None;
        }

        #endregion CONSTRUCTORS

        #region PUBLIC PROPERTIES AND METHODS

        /// <summary>
        /// Gets or sets a pre-determined context id that holds the SERIES LINK description.
        /// </summary>
        public ViewLinkId ViewLinkId
        {
            get
            {
                // VerifyAccess throws when called from a thread other than the dispatcher's, so
                // this state is only read or written on its owning thread.
                Dispatcher.VerifyAccess();
                return _viewLinkId;
            }
            set
            {
                Dispatcher.VerifyAccess();
                _viewLinkId = value;
                OnPropertyChanged("ViewLinkId");
            }
        }

        /// <summary>
        /// Returns a detached version of the 3D view context that copies state plus copies the URI.
        /// </summary>
        /// <returns>A non-zero UID view context</returns>
        public override IViewContext GetDetachedViewContext()
        {
            // Copy state into a new zero UID view context, should serialize to zero id
            IViewContextVR viewContext = new ViewContextVR();
            // Sequence is copied first: if setting it raises a "Value" change,
            // SequencePropertyChanged on the new context sets its Volume3d from the volume count,
            // so Volume3d is copied afterwards to end up equal to this one. Pan, zoom, overlays
            // and the other states keep the new context's defaults.
            viewContext.Sequence.Value = Sequence.Value;
            viewContext.SequenceDescription = SequenceDescription;

            viewContext.Orientation.Value = Orientation.Value;
            viewContext.Viewpoint.Value = Viewpoint.Value;
            viewContext.Volume3d.Value = Volume3d.Value;
            viewContext.IntensityTransform.Value = IntensityTransform.Value;
            viewContext.PlacementDescription = PlacementDescription;
            return viewContext;
        }

        #region IExtensibleDataObject IMPLEMENTAITON

        /// <summary>
        /// Holds members found in serialized data that this contract does not know, so they are
        /// written back on the next serialization.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        #endregion IExtensibleDataObject IMPLEMENTAITON

        #region EQUALITY AND HASH CODES

        /// <summary>
        /// Test if this view context is equal to another.
        /// Equality is based on the the Id property.
        /// </summary>
        /// <param name="other">Another ViewContext to compare to.</param>
        /// <returns>True if they're equal, false otherwise.</returns>
        public bool Equals(IViewContext other)
        {
            // Two contexts with the same Id are equal even when every other state differs; null is
            // never equal.
            if (other == null)
            {
                return false;
            }
            return this.Id.Equals(other.Id);
        }

        #endregion EQUALITY AND HASH CODES

        #endregion PUBLIC PROPERTIES AND METHODS

        /// <summary>
        /// Creates every state that is not a DataMember, plus the settings subscription. Called
        /// from InitializeVR with the constructor's volume and from OnDeserialized with null, so
        /// after deserialization Volume3d starts empty. Most values are snapshots of
        /// ApplicationSettings.Instance at call time.
        /// </summary>
        private void InitializeNonSerializedMembers(IVolume3d volume)
        {
            _viewLinkId = new ViewLinkId();

            // COMMON CONTEXT 103196 - Start
            _common = new ContextCommon(volume);
            // COMMON CONTEXT 103196 - End

            // COMMON CONTEXT 101404 - Start
            _sequence = new PrimaryState<ISequence>();
            // Hooked before any sequence is assigned so the very first assignment already updates
            // Volume3d and the volume listener.
            _sequence.PropertyChanged += SequencePropertyChanged;
            _anatomicalRegion = new PrimaryState<AnatomicalRegion>();
            // Snapshots of the settings; Application_PropertyChanged does not refresh these
            // sensitivities.
            _zoomSensitivity = new ReadWriteState<double>(ApplicationSettings.Instance.ZoomSensitivity);
            _zoomWheelSensitivity = new ReadWriteState<double>(ApplicationSettings.Instance.ZoomWheelSensitivity);
            _panSensitivity = new ReadWriteState<double>(ApplicationSettings.Instance.PanSensitivity);
            _imageRotation = new PrimaryState<double>(0);
            // COMMON CONTEXT 101404 - End

            _contextAnnotationStyle = new ContextAnnotationStyle();
            // Keeps a label restored by deserialization and only creates one while the field is
            // still null. It must exist before InitAnnotationContext, which writes its Direction.
            _contextSpineLabel = _contextSpineLabel ?? new ContextSpineLabel();
            // The states created on this and the next five lines are replaced at once by
            // InitAnnotationContext with values from the annotation settings.
            AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy = new ReadWriteState<bool>();
            MeasurementUnits = new ReadWriteState<AnnotationMeasurementUnits>();
            MeasurementPrecision = new ReadWriteState<int>();
            AnnotationHandleRadius = new ReadWriteState<int>();
            DefaultCalloutDistance = new ReadWriteState<int>();
            AnnotationCursor = new ReadWriteState<AnnotationCursorSetting>();
            PatientToSecondaryCaptureTransform = new PrimaryState<Matrix44>();
            VisibleAnnotationIds = new PrimaryState<ImmutableCollection<Guid>>();
            // Starts at None; IsTemporaryForced writes the reason flags later.
            AnnotationPermissions = new ReadWriteState<AnnotationMode>(AnnotationMode.None);
            InitAnnotationContext();
            // Text Overlays
            _scaleEdge = new PrimaryState<ScaleEdge>(Valvaren.Hrs.PresentationModel.ScaleEdge.Right);

            _showScaleIndicatorOverlay = new PrimaryState<bool>(ApplicationSettings.Instance.OverlaysSettings.ShowScale);
            _showMGNavigationIndicator = new PrimaryState<bool>(false);
            _showAnnotationOverlay = new PrimaryState<bool>(ApplicationSettings.Instance.OverlaysSettings.ShowAnnotations);
            _textOverlaysMode = new PrimaryState<TextOverlaysMode>(ApplicationSettings.Instance.TextOverlaysModeSettings.TextMode);
            _fontName = new PrimaryState<string>(ApplicationSettings.Instance.OverlaysSettings.FontName);
            _maxFontSize = new PrimaryState<int>(ApplicationSettings.Instance.OverlaysSettings.MaxFontSize);
            _minFontSize = new PrimaryState<int>(ApplicationSettings.Instance.OverlaysSettings.MinFontSize);
            // Until a sequence is known the font sizes come from the "GENERAL" entry;
            // UpdateTextOverlaysMode replaces them with the first image's modality once a sequence
            // is set.
            _textOverlaysFontSizeInfo = new PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>>(new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(ApplicationSettings.Instance.TextOverlaysModeSettings.GetTextFontSizePerModality("GENERAL")));
            _viewportSizeFull = new PrimaryState<int>(ApplicationSettings.Instance.OverlaysSettings.ImageViewportSizeFull);
            _viewportSizeMinimum = new PrimaryState<int>(ApplicationSettings.Instance.OverlaysSettings.ImageViewportSizeMinimum);
            _viewportPercentage = new PrimaryState<double>(ApplicationSettings.Instance.OverlaysSettings.ImageViewportPercentage);
            _orientationPercentage = new PrimaryState<double>(ApplicationSettings.Instance.OverlaysSettings.OrientationPercentage);
            _textOverlaysColor = new PrimaryState<System.Windows.Media.Color>(ApplicationSettings.Instance.OverlaysSettings.TextOverlaysColor);
            _orientationFontSizeInfo = new PrimaryState<TextOverlaysFontSizeMinMax>(ApplicationSettings.Instance.OverlaysSettings.OrientationFontInfo);
            _orientationFontName = new PrimaryState<string>(ApplicationSettings.Instance.OverlaysSettings.OrientationFontName);

            _modeRequestedShowClippedVolumeBounds = new PrimaryState<bool?>();
            _clippedVolumeBounds = new PrimaryState<Bounds3>();
            _showBodyDomainOnly = new PrimaryState<bool>(true);
            _userSculptDomain = new PrimaryState<ImmutableCollection<UserSculptAction>>(ImmutableCollection<UserSculptAction>.Empty);
            #region Register Application Changes

            _listeners = new WeakPropertyChangedEventListeners();
            _applicationChangedHandler = Application_PropertyChanged;
            _listeners.AddListener(ApplicationSettings.Instance, _applicationChangedHandler);

            #endregion Register Application Changes

            // An empty target reads as no previous sequence in SequencePropertyChanged.
            _previousSequence = new WeakReference(null);
        }

        /// <summary>
        /// Data-contract deserialization runs no constructor, so every non-serialized state is null
        /// until this runs; null is passed because the volume is not part of the serialized data.
        /// </summary>
        [OnDeserialized, System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context")]
        void OnDeserialized(StreamingContext context)
        {
            InitializeNonSerializedMembers(null);
            //
            // (Re)set non-serialized context members.
            //
            this._contextSpineLabel.ViewContextId = this.Id;
        }

        /// <summary>
        /// Maps a changed ApplicationSettings property name onto the states it feeds, setting
        /// Values in place so existing holders see them. ShowMGNavigationIndicator is always forced
        /// to false on an OverlaysSettings change. Names not listed are ignored, so sensitivities,
        /// scale edge and orientation font states keep their construction values.
        /// </summary>
        private void Application_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AnnnotationsSettings")
            {
                InitAnnotationContext();
            }
            if (e.PropertyName == "AutomaticallyCreateDerivedImages")
            {
                _automaticallyCreateDerivedImages.Value = ApplicationSettings.Instance.AutomaticallyCreateDerivedImages;
            }
            if (e.PropertyName == "OverlaysSettings")
            {
                _fontName.Value = ApplicationSettings.Instance.OverlaysSettings.FontName;
                _maxFontSize.Value = ApplicationSettings.Instance.OverlaysSettings.MaxFontSize;
                _minFontSize.Value = ApplicationSettings.Instance.OverlaysSettings.MinFontSize;
                _showScaleIndicatorOverlay.Value = ApplicationSettings.Instance.OverlaysSettings.ShowScale;
                _showMGNavigationIndicator.Value = false;
                _showAnnotationOverlay.Value = ApplicationSettings.Instance.OverlaysSettings.ShowAnnotations;
                _viewportSizeFull.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportSizeFull;
                _viewportSizeMinimum.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportSizeMinimum;
                _viewportPercentage.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportPercentage;
                _orientationPercentage.Value = ApplicationSettings.Instance.OverlaysSettings.OrientationPercentage;
                _textOverlaysColor.Value = ApplicationSettings.Instance.OverlaysSettings.TextOverlaysColor;
            }
            if (e.PropertyName == "TextOverlaysModeSettings")
            {
                _textOverlaysMode.Value = ApplicationSettings.Instance.TextOverlaysModeSettings.TextMode;
            }
        }

        /// <summary>
        /// Builds a throw-away ContextAnnotationStyle from the settings and copies each style Value
        /// into the existing _contextAnnotationStyle, so holders of ContextAnnotationStyle see the
        /// change. The measurement, cursor, autosave and derived-image states are instead replaced
        /// by new state objects, so their properties must be read again to get the new values.
        /// </summary>
        private void InitAnnotationContext()
        {
            var settings = ApplicationSettings.Instance;

            var annotationStyle = new ContextAnnotationStyle(
                settings.AnnnotationsSettings.StyleSettings,
                settings.AnnnotationsSettings.ThicknessSensitivity);

            _contextAnnotationStyle.DistanceStyle.Value = annotationStyle.DistanceStyle.Value;
            _contextAnnotationStyle.AngleStyle.Value = annotationStyle.AngleStyle.Value;
            _contextAnnotationStyle.CobbAngleStyle.Value = annotationStyle.CobbAngleStyle.Value;
            _contextAnnotationStyle.EllipseRoiStyle.Value = annotationStyle.EllipseRoiStyle.Value;
            _contextAnnotationStyle.PointAnalysisStyle.Value = annotationStyle.PointAnalysisStyle.Value;
            _contextAnnotationStyle.ArrowStyle.Value = annotationStyle.ArrowStyle.Value;
            _contextAnnotationStyle.TextStyle.Value = annotationStyle.TextStyle.Value;
            _contextAnnotationStyle.VertebraLabelStyle.Value = annotationStyle.VertebraLabelStyle.Value;
            _contextAnnotationStyle.DiscLabelStyle.Value = annotationStyle.DiscLabelStyle.Value;
            _contextAnnotationStyle.EllipseWithTextStyle.Value = annotationStyle.EllipseWithTextStyle.Value;
            // Needs _contextSpineLabel to exist, which holds after both construction and
            // deserialization.
            _contextSpineLabel.Direction.Value = (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.Direction;
            MeasurementUnits = new ReadWriteState<AnnotationMeasurementUnits>(settings.AnnnotationsSettings.MeasurementUnits);
            MeasurementPrecision = new ReadWriteState<int>(settings.AnnnotationsSettings.MeasurementPrecision);
            AnnotationHandleRadius = new ReadWriteState<int>(settings.AnnnotationsSettings.HandleRadius);
            DefaultCalloutDistance = new ReadWriteState<int>(settings.AnnnotationsSettings.TextLabelDistance);
            AnnotationCursor = new ReadWriteState<AnnotationCursorSetting>(settings.AnnnotationsSettings.CursorSetting);
            AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy = new ReadWriteState<bool>(settings.AnnnotationsSettings.AutosaveAnnotationForAlreadyReportedStudies);
            _automaticallyCreateDerivedImages = new ReadWriteState<bool>(ApplicationSettings.Instance.AutomaticallyCreateDerivedImages);
        }

        /// <summary>
        /// Needs a non-null Sequence.Value with its Study; asks the current user for the
        /// "ModPermAnnot" activity on that study.
        /// </summary>
        private bool IsUserAllowedToEditPersistentAnnotations()
        {
            var study = Sequence.Value.Study;
            return ContextApplication.Instance.CurrentUser.IsActivityAllowed(study, "ModPermAnnot");
        }

        /// <summary>
        /// False only for a web session with automatic derived images off; any other pair of values
        /// gives true. The application properties must hold a bool under "IsWebSession", otherwise
        /// the unboxing cast throws.
        /// </summary>
        private bool IsUserAllowedToUsePersistentAnnotationsInHRSD()
        {
            var isWebSession = (bool)System.Windows.Application.Current.Properties["IsWebSession"];
            var IsSaveDerivedViewChecked = AutomaticallyCreateDerivedImages.Value;
            var notAllowed = isWebSession && !IsSaveDerivedViewChecked;
            return !notAllowed;
        }

        /// <summary>
        /// Same pattern: false only in a web session where the SaveKeyViewInHRSD feature is
        /// unavailable.
        /// </summary>
        private bool IsSaveKeyViewAvailableInHRSD()
        {
            var isWebSession = (bool)System.Windows.Application.Current.Properties["IsWebSession"];
            bool isSaveKeyViewInHRSDAvailable = ContextApplication.Instance.IsFeatureAvailable(AvailableFeatures.SaveKeyViewInHRSD);
            var notAllowed = isWebSession && !isSaveKeyViewInHRSDAvailable;
            return !notAllowed;
        }

        /// <summary>
        /// Needs a non-null Sequence.Value; checks the "SaveDerivImg" activity on its study.
        /// </summary>
        private bool IsUserAllowedToSaveDerivedImage()
        {
            var study = Sequence.Value.Study;
            return ContextApplication.Instance.CurrentUser.IsActivityAllowed(study, "SaveDerivImg");
        }

        private bool IsZeusTier2LicenceValid()
        {
            return ContextApplication.Instance.IsFeatureAvailable(AvailableFeatures.MprOblique);
        }

        /// <summary>
        /// Tries to lock the study as a side effect, which is why IsTemporaryForced calls it last.
        /// </summary>
        private bool TryToLockStudyForWriting()
        {
            return Sequence.Value.Study.TryLockStudy();
        }

        /// <summary>
        /// Checked step by step, so a missing sequence or study counts as not PGP.
        /// </summary>
        private bool IsStudyPgp()
        {
            bool result = false;
            if (Sequence != null && Sequence.Value != null && Sequence.Value.Study != null)
            {
                result = Sequence.Value.Study.IsPgpOrMaster;
            }
            return result;
        }
        #region PUBLIC PROPERTIES

        /// <summary>
        /// Gets the patient to secondary capture image transform.
        /// </summary>
        public IPrimaryState<Matrix44> PatientToSecondaryCaptureTransform { get; private set; }

        /// <summary>
        /// Gets the matrix defining the current orientation (camera) i.e. the controller input<para/>
        /// Pivot is always @ 0,0,0.
        /// </summary>
        public IPrimaryState<Matrix44> Orientation { get { Dispatcher.VerifyAccess(); return _orientation; } }

        /// <summary>
        /// Gets the current view point.  This may differ from Viewpoint structure 
        /// if  point of intersection has been manually changed.
        /// </summary>
        public IPrimaryState<Vector3> Viewpoint { get { Dispatcher.VerifyAccess(); return _viewpoint; } }
        public IPrimaryState<Vector3> PointOfInterest { get { Dispatcher.VerifyAccess(); return _intersectionPoint; } }

        /// <summary>
        /// Where to show labels. Applies to orientation markers and volume-reference bars.
        /// </summary>
        public IReadOnlyState<ScaleEdge> ScaleEdge
        {
            get { return _scaleEdge; }
        }
       
        public IReadOnlyState<bool> ShowScaleIndicatorOverlay
        {
            get { return _showScaleIndicatorOverlay; }
        }

        public IReadOnlyState<bool> ShowMGNavigationIndicator
        {
            get { return _showMGNavigationIndicator; }
        }

        public IReadOnlyState<bool> ShowAnnotationOverlay
        {
            get { return _showAnnotationOverlay; }
        }

        public IReadOnlyState<TextOverlaysMode> TextMode
        {
            get { return _textOverlaysMode; }
        }

        public IReadOnlyState<string> FontName
        {
            get { return _fontName; }
        }

        public IReadOnlyState<int> MaxFontSize
        {
            get { return _maxFontSize; }
        }

        public IReadOnlyState<int> MinFontSize
        {
            get { return _minFontSize; }
        }

        public IReadOnlyState<int> ViewportSizeFull
        {
            get { return _viewportSizeFull; }
        }

        public IReadOnlyState<int> ViewportSizeMinimum
        {
            get { return _viewportSizeMinimum; }
        }

        public IReadOnlyState<double> ViewportPercentage
        {
            get { return _viewportPercentage; }
        }

        public IReadOnlyState<double> OrientationPercentage
        {
            get { return _orientationPercentage; }
        }

        public IReadOnlyState<System.Windows.Media.Color> TextOverlaysColor
        {
            get { return _textOverlaysColor; }
        }
        public IReadOnlyState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> TextOverlaysFontSizeInfo
        {
            get { return _textOverlaysFontSizeInfo; }
        }

        public IReadOnlyState<TextOverlaysFontSizeMinMax> OrientationFontSizeInfo
        {
            get { return _orientationFontSizeInfo; }
        }
        public IReadOnlyState<string> OrientationFontName
        {
            get { return _orientationFontName; }
        }

        public IPrimaryState<bool> ShowClippedVolumeBounds
        {
            get { Dispatcher.VerifyAccess(); return _showClippedVolumeBounds; }
        }

        public IPrimaryState<bool?> ModeRequestedShowClippedVolumeBounds
        {
            get { Dispatcher.VerifyAccess(); return _modeRequestedShowClippedVolumeBounds; }
        }

        public IPrimaryState<Bounds3> ClippedVolumeBoundsInVolume
        {
            get { Dispatcher.VerifyAccess(); return _clippedVolumeBounds; }
        }

        public IPrimaryState<bool> ShowBodyDomainOnly
        {
            get { Dispatcher.VerifyAccess(); return _showBodyDomainOnly; }
        }

        public IPrimaryState<ImmutableCollection<UserSculptAction>> UserSculptDomain
        {
            get { Dispatcher.VerifyAccess(); return _userSculptDomain; }
        }
        #endregion PUBLIC PROPERTIES
    }
}
