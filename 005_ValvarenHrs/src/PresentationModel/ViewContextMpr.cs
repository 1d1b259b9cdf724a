/*
 * Holds the state of one MPR view as observable state objects: geometry, slab, LUT, pan and zoom,
 * overlay, scroll and annotation settings. These are seeded from ApplicationSettings.Instance and
 * partly kept in step with it through a property-changed listener. Geometry, LUT, pan, zoom,
 * rotation and spine-label members are serialized with DataContract, and everything else is
 * rebuilt in OnDeserialized because the serializer runs no constructor. Setting Sequence.Value
 * drives the flow: SequencePropertyChanged rewires a collection listener onto the new sequence's
 * volumes, picks Volume3d when there is exactly one volume, refreshes per-modality text overlays
 * and clears AnnotationPermissions. IsTemporaryForced then recomputes those permissions from
 * feature, user, study and lock checks and reports whether annotations must stay temporary.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using Valvaren.Hrs.Configuration;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.PresentationModel
{   
    /// <summary>
    /// The contract name and namespace identify stored view contexts, and the DataMember names
    /// below belong to the same contract, so renaming any of them stops previously stored data from
    /// mapping onto these fields.
    /// </summary>
    [DataContract(Name = "ViewContextMpr", Namespace = "http://www.vendor.example/Valvaren.Hrs/2009/08")]
    public class ViewContextMpr : ViewContext, IViewContextMpr
    {
        #region Constructors
        /// <summary>
        /// Chains to the volume constructor with a null volume, then calls InitializeMpr(null) once
        /// more, so the state objects in place after construction are the ones created by this
        /// second call; the base Id comes from the base's parameterless constructor.
        /// </summary>
        public ViewContextMpr()
            : this(null)
        {
            InitializeMpr(null);
        }

        /// <summary>
        /// The _sequence field initializer has already run, so the subscription can be made here;
        /// it has to exist before anyone sets Sequence.Value, or the volume and listener wiring in
        /// SequencePropertyChanged never happens.
        /// </summary>
        public ViewContextMpr(IVolume3d volume3d)
        {
            InitializeMpr(volume3d);
            _sequence.PropertyChanged += SequencePropertyChanged;
			           
            // Replaces the LUT state that InitializeMpr created and filled with a fresh
            // PrimaryState<Lut> built without an initial value.
            _lut = new PrimaryState<Lut>();
        }

        /// <summary>
        /// Passes the caller's id to the base, so Id, Equals and the spine label's ViewContextId
        /// (set from Id inside InitializeMpr) all use that value.
        /// </summary>
        public ViewContextMpr(IVolume3d volume3d, Guid id)
            : base(id)
        {
            InitializeMpr(volume3d);
			        
            _sequence.PropertyChanged += SequencePropertyChanged;
            // As in the other constructor, the LUT state prepared by InitializeMpr is replaced by
            // one created without an initial value.
            _lut = new PrimaryState<Lut>();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Creates every state object, serialized or not, with defaults that are mostly read from
        /// ApplicationSettings.Instance at this moment. Those reads are snapshots: only the
        /// properties handled in Application_PropertyChanged follow later settings changes. The
        /// order matters: the style and spine-label objects must exist before InitAnnotationContext
        /// writes into them, and the settings listener is attached last, after every state it
        /// updates exists.
        /// </summary>
        private void InitializeMpr(IVolume3d volume3d)
        {
            // ContextCommon supplies the Volume3d and FocusedAnnotationId states exposed by the
            // getters further down.
            _common = new ContextCommon(volume3d);
            // Identity orientation, with viewpoint and point of interest at the origin, is the
            // neutral geometry before any tool moves it.
            _orientation = new PrimaryState<Matrix44>(Matrix44.Identity);
            _viewpoint = new PrimaryState<Vector3>(new Vector3(0, 0, 0));
            _intersectionPoint = new PrimaryState<Vector3>(new Vector3(0, 0, 0));
            _projectionMode = new PrimaryState<ProjectionMode>(Hrs.ProjectionMode.Average);

            _lut = new PrimaryState<Lut>();
            // The default LUT is linear and of the Interactive type, and its name is the enum
            // member's ToString text.
            _lut.Value = new Lut(4000, 2000, LutType.Interactive.ToString(), new LutShapeLinear(), LutType.Interactive);   

            // A single local reference to the settings singleton is used for every read below.
            ApplicationSettings settings = ApplicationSettings.Instance;
            // The three plane slots default to axial, coronal and sagittal.
            _primaryOrientation = new PrimaryState<Orientation>(Hrs.Orientation.Axial);
            _secondaryOrientation = new PrimaryState<Orientation>(Hrs.Orientation.Coronal);
            _tertiaryOrientation = new PrimaryState<Orientation>(Hrs.Orientation.Sagittal);
            // Slab thickness starts at 0.0 mm. Its sensitivity and maximum come from settings and
            // are not refreshed when settings change.
            _slabThicknessMm = new PrimaryState<double>();
            _slabThicknessMm.Value = 0.0;
            _slabThicknessSensitivity = new PrimaryState<double>(settings.SlabThicknessSensitivity);
            _maximumSlabThickness = new PrimaryState<double>(settings.SlabThicknessMaximum);
            
            // Both crosshair-length requests start as null, meaning no request. The
            // CrosshairLength property exposes the static default instead.
            _modeRequestedCrosshairLength = new PrimaryState<CrosshairLength?>();
            _toolRequestedCrosshairLength = new PrimaryState<CrosshairLength?>();
           
            // Gantry-tilt enable flag and angle limits are read once and are not refreshed later.
            _enableGantryTilt = new PrimaryState<bool>(settings.VTripEnableGantryTilt);
            _minGantryTiltAngle = new PrimaryState<double>(settings.VTripMinGantryTiltAngle);
            _maxGantryTiltAngle = new PrimaryState<double>(settings.VTripMaxGantryTiltAngle);
            _maxGantryTiltSpreadAngle = new PrimaryState<double>(settings.VTripMaxGantryTiltSpreadAngle);

            _imagePan = new PrimaryState<Vector3>(new Vector3(0, 0, 0));
            // Zoom factor 1 relative to the view, with no pan and no rotation.
            _zoom = new PrimaryState<Zoom>(new Zoom(1,ZoomMode.RelativeToView));
            _imageRotation = new PrimaryState<double>(0);

            // Created empty here and filled by InitAnnotationContext below.
            _contextAnnotationStyle = new ContextAnnotationStyle();
			
			_contextSpineLabel = new ContextSpineLabel();
            // Id is already available because the base constructor has run, and the spine label
            // records which context it belongs to.
            _contextSpineLabel.ViewContextId = Id;
			
            // These six annotation states are placeholders: InitAnnotationContext replaces them
            // with states seeded from the annotation settings. PatientToSecondaryCaptureTransform,
            // VisibleAnnotationIds and AnnotationPermissions keep the objects created here.
            AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy = new ReadWriteState<bool>();
            MeasurementUnits = new ReadWriteState<AnnotationMeasurementUnits>();
            MeasurementPrecision = new ReadWriteState<int>();
            AnnotationHandleRadius = new ReadWriteState<int>();
            DefaultCalloutDistance = new ReadWriteState<int>();
            AnnotationCursor = new ReadWriteState<AnnotationCursorSetting>();
            
            PatientToSecondaryCaptureTransform = new PrimaryState<Matrix44>();
            VisibleAnnotationIds = new PrimaryState<ImmutableCollection<Guid>>();
            // AnnotationPermissions stays None until IsTemporaryForced sets a concrete mode.
            AnnotationPermissions = new ReadWriteState<AnnotationMode>(AnnotationMode.None);

			// Must run after _contextAnnotationStyle and _contextSpineLabel are assigned, since it
			// writes into both.
			InitAnnotationContext();

		    // The scale indicator sits on the right edge. The overlay flags and fonts come from
		    // OverlaysSettings and are refreshed when that settings property changes.
		    _scaleEdge = new PrimaryState<ScaleEdge>(PresentationModel.ScaleEdge.Right);
            _showScaleIndicatorOverlay = new PrimaryState<bool>(settings.OverlaysSettings.ShowScale);
            _showAnnotationOverlay = new PrimaryState<bool>(settings.OverlaysSettings.ShowAnnotations);
            _textOverlaysMode = new PrimaryState<TextOverlaysMode>(
                settings.TextOverlaysModeSettings.TextMode);
            _fontName = new PrimaryState<string>(settings.OverlaysSettings.FontName);
            _maxFontSize = new PrimaryState<int>(settings.OverlaysSettings.MaxFontSize);
            _minFontSize = new PrimaryState<int>(settings.OverlaysSettings.MinFontSize);
            // The MG navigation indicator starts hidden, and nothing in this class changes it.
            _showMGNavigationIndicator = new PrimaryState<bool>(false);

            // First built from the static eight-position table at the end of the class.
            _textOverlaysFontSizeInfo = 
                new PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>>(defaultFontSizeInfo);

		    _viewportSizeFull = new PrimaryState<int>(settings.OverlaysSettings.ImageViewportSizeFull);
		    _viewportSizeMinimum = new PrimaryState<int>(settings.OverlaysSettings.ImageViewportSizeMinimum);
		    _viewportPercentage = new PrimaryState<double>(settings.OverlaysSettings.ImageViewportPercentage);
			_orientationPercentage = new PrimaryState<double>(settings.OverlaysSettings.OrientationPercentage);

		    _textOverlaysColor = new PrimaryState<Color>(settings.OverlaysSettings.TextOverlaysColor);

		    // Builds a new state from the per-position font sizes stored for the "GENERAL" entry
		    // and assigns it to the same field. UpdateTextOverlaysMode later sets the value for
		    // the sequence's modality. The dictionary is passed as its ICollection of key/value
		    // pairs so the ImmutableCollection constructor can take it.
		    IDictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> textFontSizePerPosition = settings.TextOverlaysModeSettings.GetTextFontSizePerModality("GENERAL");
		    ICollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> textFontSizePerPositionToCollection = textFontSizePerPosition;
		    _textOverlaysFontSizeInfo = new PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>>(new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(textFontSizePerPositionToCollection));
			
                        // The orientation-label font size and name are read once;
                        // Application_PropertyChanged does not touch them.
                        _orientationFontSizeInfo = new PrimaryState<TextOverlaysFontSizeMinMax>(settings.OverlaysSettings.OrientationFontInfo);

		    _orientationFontName = new PrimaryState<string>(settings.OverlaysSettings.OrientationFontName);

		    // The zoom, wheel-zoom and pan sensitivities are stored as read-write states but
		    // exposed only as read-only, and keep their construction-time values.
		    _zoomSensitivity = new ReadWriteState<double>(settings.ZoomSensitivity);
		    _zoomWheelSensitivity = new ReadWriteState<double>(settings.ZoomWheelSensitivity);

		    _panSensitivity = new ReadWriteState<double>(settings.PanSensitivity);

		    // Each of these five scroll states is refreshed by Application_PropertyChanged when
		    // its matching PS* settings property changes.
		    _scrollEnable = new PrimaryState<bool>(settings.PSEnable);
		    _scrollMode = new PrimaryState<ScrollMode>(settings.PSMode);
		    _scrollInteractionMode = new PrimaryState<ScrollInteractionMode>(settings.PSActivation);
		    _scrollInteractionDirection = new PrimaryState<ScrollDirection>(settings.PSOrientation);
		    _scrollSpeedRegion = new PrimaryState<int>(settings.PSSpeedRegion);

		    // Clipped-volume bounds are shown by default. A null mode request means no mode has
		    // asked for a different setting.
		    _showClippedVolumeBounds = new PrimaryState<bool>(true);
		    _modeRequestedShowClippedVolumeBounds = new PrimaryState<bool?>();
		    _clippedVolumeBounds = new PrimaryState<Bounds3>();

            // The handler is kept in a field so the delegate lives as long as this context. It is
            // registered last because it writes into states created above.
            _applicationChangedHandler = Application_PropertyChanged;
            _listeners.AddListener(settings, _applicationChangedHandler);           			
        }       
        /// <summary>
        /// Acts only when the sequence state reports a change of "Value". It detaches the
        /// volume-collection listener from the previous sequence, remembers the new one, attaches
        /// to its Volumes, chooses Volume3d and resets permissions. For example, a new sequence
        /// with 3 volumes leaves Volume3d null, while one with exactly 1 volume selects Volumes[0].
        /// </summary>
        private void SequencePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Value")
            {
                // The previous sequence is held only through a WeakReference. On the first
                // assignment, or if it has been collected, Target is null and removal is skipped.
                var previousSequence = _previousSequence.Target as ISequence;
                if (previousSequence != null)
                {
                    _collectionlisteners.RemoveListener(previousSequence.Volumes, VolumeCollectionChanged);
                    _collectionlisteners = null;
                }

                // Recorded before attaching, so the next change can detach from this sequence.
                _previousSequence.Target = _sequence.Value;

                if (_sequence.Value != null)
                {
                    // Switches the text overlay mode and font sizes to the modality of the new
                    // sequence's first image.
                    UpdateTextOverlaysMode();

                    _collectionlisteners = new WeakCollectionChangedEventListeners();
                    // Stored in a field so the delegate stays reachable alongside the listener
                    // collection.
                    _collectionChangedHandler = VolumeCollectionChanged;
                    _collectionlisteners.AddListener(_sequence.Value.Volumes, _collectionChangedHandler);

                    // Only a single volume is selected automatically; zero or several volumes
                    // leave Volume3d null.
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

                // Reset after every sequence change, so a mode computed for the previous study is
                // not reused. IsTemporaryForced sets it again.
                AnnotationPermissions.Value = AnnotationMode.None;
            }
        }
        /// <summary>
        /// Runs on every change to the current sequence's Volumes. It reads _sequence.Value without
        /// a null check, which holds while the listener is attached because SequencePropertyChanged
        /// attaches only for a non-null sequence and detaches on the next change.
        /// </summary>
        private void VolumeCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            // Exactly one volume remaining or present means it becomes Volume3d, and the overlay
            // mode follows its sequence's modality.
            if (_sequence.Value.Volumes.Count == 1)
            {
                _common.Volume3d.Value = _sequence.Value.Volumes[0];
                UpdateTextOverlaysMode();
            }
            else if ((args.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                || (!args.NewItems.Cast<IVolume3d>().All(volume => volume.UserDefined)))
            {
                _common.Volume3d.Value = null;
            }

            // Permissions are reset after any volume change, whichever branch ran.
            AnnotationPermissions.Value = AnnotationMode.None;
        }
        #endregion

        /// <summary>
        /// Not serialized. OnDeserialized recreates it with no volume, so Volume3d is empty after
        /// loading until a sequence is set.
        /// </summary>
        private IContextCommon _common;       
        /// <summary>
        /// These DataMember names form the stored contract for geometry, projection and LUT.
        /// </summary>
        [DataMember(Name = "Orientation")]
        private PrimaryState<Matrix44> _orientation;
        [DataMember(Name = "Viewpoint")]
        private PrimaryState<Vector3> _viewpoint;
        [DataMember(Name = "PointOfIntersection")]
        private PrimaryState<Vector3> _intersectionPoint;
        [DataMember(Name = "ProjectionMode")]
        private PrimaryState<ProjectionMode> _projectionMode;
        [DataMember(Name = "Lut")]
        private PrimaryState<Lut> _lut;

        [DataMember(Name = "PrimaryOrientation")]
        private PrimaryState<Orientation> _primaryOrientation;
        [DataMember(Name = "SecondaryOrientation")]
        private PrimaryState<Orientation> _secondaryOrientation;
        [DataMember(Name = "TertiaryOrientation")]
        private PrimaryState<Orientation> _tertiaryOrientation;

        [DataMember(Name = "SlabThicknessMm")]
        private PrimaryState<double> _slabThicknessMm;
        /// <summary>
        /// The slab sensitivity and maximum are not serialized and are rebuilt from settings on
        /// deserialization.
        /// </summary>
        private PrimaryState<double> _slabThicknessSensitivity;
        private PrimaryState<double> _maximumSlabThickness;
        /// <summary>
        /// Nullable requests from a mode or a tool, kept apart from the shared default length.
        /// </summary>
        private PrimaryState<CrosshairLength?> _modeRequestedCrosshairLength;
        private PrimaryState<CrosshairLength?> _toolRequestedCrosshairLength;

        private PrimaryState<bool> _enableGantryTilt;
        private PrimaryState<double> _minGantryTiltAngle;
        private PrimaryState<double> _maxGantryTiltAngle;
        private PrimaryState<double> _maxGantryTiltSpreadAngle;

        /// <summary>
        /// Pan, zoom and rotation are serialized with the view.
        /// </summary>
        [DataMember(Name = "ImagePan")]
        private PrimaryState<Vector3> _imagePan;
        [DataMember(Name = "Zoom")]
        private PrimaryState<Zoom> _zoom;
        [DataMember(Name = "Rotation")]
        private PrimaryState<double> _imageRotation;

        /// <summary>
        /// Typed as read-only views although ReadWriteState objects are stored.
        /// </summary>
        private IReadOnlyState<double> _zoomSensitivity;
        private IReadOnlyState<double> _zoomWheelSensitivity;
        private IReadOnlyState<double> _panSensitivity;
         private PrimaryState<ScaleEdge> _scaleEdge;
         private PrimaryState<bool> _showScaleIndicatorOverlay;
         private PrimaryState<bool> _showAnnotationOverlay;
        private PrimaryState<bool> _showMGNavigationIndicator;
        private PrimaryState<TextOverlaysMode> _textOverlaysMode;
        private PrimaryState<string> _fontName;
        private PrimaryState<int> _maxFontSize;
        private PrimaryState<int> _minFontSize;

        private PrimaryState<int> _viewportSizeFull;
        private PrimaryState<int> _viewportSizeMinimum;
        private PrimaryState<double> _viewportPercentage;
        private PrimaryState<double> _orientationPercentage;

        private PrimaryState<Color> _textOverlaysColor;
        private PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> _textOverlaysFontSizeInfo;
        private PrimaryState<TextOverlaysFontSizeMinMax> _orientationFontSizeInfo; 
        private PrimaryState<string> _orientationFontName;

        /// <summary>
        /// Static: shared by every instance and initialised once from settings when the type is
        /// first used. Application_PropertyChanged in any instance writes the new setting into this
        /// shared state.
        /// </summary>
        private static ReadWriteState<CrosshairLength> _defaultCrosshairLength = new ReadWriteState<CrosshairLength>(ApplicationSettings.Instance.CrosshairLength);
        /// <summary>
        /// Static like the crosshair default. InitAnnotationContext assigns a new object here, so
        /// every instance then returns that object, while code that kept the previous object keeps
        /// reading it.
        /// </summary>
        private static ReadWriteState<bool> _automaticallyCreateDerivedImages = new ReadWriteState<bool>(ApplicationSettings.Instance.AutomaticallyCreateDerivedImages);

        private PrimaryState<bool> _scrollEnable;
        private PrimaryState<ScrollMode> _scrollMode;
	    private PrimaryState<ScrollInteractionMode> _scrollInteractionMode;
	    private PrimaryState<ScrollDirection> _scrollInteractionDirection;
	    private PrimaryState<int> _scrollSpeedRegion;

        private PrimaryState<bool> _showClippedVolumeBounds;
        private PrimaryState<bool?> _modeRequestedShowClippedVolumeBounds;
        private PrimaryState<Bounds3> _clippedVolumeBounds;

		private ContextAnnotationStyle _contextAnnotationStyle;

        /// <summary>
        /// Serialized. OnDeserialized recreates it when absent and always re-links its
        /// ViewContextId.
        /// </summary>
        [DataMember(Name = "ContextSpineLabel")]
        private ContextSpineLabel _contextSpineLabel;

        /// <summary>
        /// Field initialisers like this one do not run during deserialization, so OnDeserialized
        /// assigns these fields again.
        /// </summary>
        private WeakPropertyChangedEventListeners _listeners = new WeakPropertyChangedEventListeners();
        /// <summary>
        /// A weak handle to the sequence whose Volumes currently carry the collection listener.
        /// </summary>
        private WeakReference _previousSequence = new WeakReference(null);
        private EventHandler<PropertyChangedEventArgs> _applicationChangedHandler;
        /// <summary>
        /// Null until a non-null sequence is set, and set back to null when detaching from a
        /// sequence.
        /// </summary>
        private WeakCollectionChangedEventListeners _collectionlisteners;
        private EventHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs> _collectionChangedHandler;
        /// <summary>
        /// Not serialized: a new ViewLinkId is created on construction and again on
        /// deserialization.
        /// </summary>
        private ViewLinkId _viewLinkId = new ViewLinkId();
        /// <summary>
        /// Not serialized; after loading, the sequence is re-established by assigning
        /// Sequence.Value.
        /// </summary>
        private IPrimaryState<ISequence> _sequence = new PrimaryState<ISequence>();
        private string _sequenceDescription;
        /// <summary>
        /// Holds members found in stored data that this contract does not know, exposed through
        /// ExtensionData.
        /// </summary>
        private ExtensionDataObject _extensionDataObject; 

        /// <summary>
        /// Both accessors require the dispatcher thread, and the setter raises PropertyChanged for
        /// ViewLinkId.
        /// </summary>
        public ViewLinkId ViewLinkId
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _viewLinkId;
            }
            set
            {
                Dispatcher.VerifyAccess();
                _viewLinkId = value;
                OnPropertyChanged(nameof(ViewLinkId));
            }
        }
        /// <summary>
        /// Builds a new context through the parameterless constructor and copies a subset of state:
        /// sequence, description, orientation matrix, viewpoint, volume, projection mode, LUT,
        /// primary orientation, slab thickness, pan, zoom, rotation and placement description. All
        /// other members keep that constructor's defaults. Values are assigned as they are, and no
        /// clone is made here.
        /// </summary>
        public override IViewContext GetDetachedViewContext()
        {
            IViewContextMpr newMpr = new ViewContextMpr();

            // Sequence is copied first because setting it runs SequencePropertyChanged in the
            // copy. That handler may set or clear Volume3d and resets AnnotationPermissions, and
            // the explicit Volume3d copy below then overrides its choice. Reversing the order
            // would let the handler replace the copied volume.
            newMpr.Sequence.Value = this.Sequence.Value;
            newMpr.SequenceDescription = this.SequenceDescription;
            newMpr.Orientation.Value = this.Orientation.Value;
            newMpr.Viewpoint.Value = this.Viewpoint.Value;
            newMpr.Volume3d.Value = this.Volume3d.Value;
            newMpr.ProjectionMode.Value = this.ProjectionMode.Value;

            newMpr.Lut.Value = this.Lut.Value;
            newMpr.PrimaryOrientation.Value = this.PrimaryOrientation.Value;
            newMpr.SlabThicknessMm.Value = this.SlabThicknessMm.Value;

            newMpr.ImagePan.Value = this.ImagePan.Value;
            newMpr.Zoom.Value = this.Zoom.Value;
            newMpr.ImageRotation.Value = this.ImageRotation.Value;
            newMpr.PlacementDescription = this.PlacementDescription;

            return newMpr;
        }

        /// <summary>
        /// Runs after DataContractSerializer fills the DataMember fields. The serializer calls no
        /// constructor or field initialiser, so every other field is null here and must be rebuilt,
        /// including those with initialisers such as _listeners, _previousSequence and _viewLinkId.
        /// States taken from settings get the current settings, not values from the stored data.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context")]
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _viewLinkId = new ViewLinkId();

            // ContextCommon gets no volume, so Volume3d stays empty until a sequence is set.
            _common = new ContextCommon(null);
            // A new sequence state, with its handler attached before anything can assign it.
            _sequence = new PrimaryState<ISequence>();
            _sequence.PropertyChanged += SequencePropertyChanged;
            _modeRequestedCrosshairLength = new PrimaryState<CrosshairLength?>();
            _toolRequestedCrosshairLength = new PrimaryState<CrosshairLength?>();

            var settings = ApplicationSettings.Instance;
            _zoomSensitivity = new ReadWriteState<double>(settings.ZoomSensitivity);
            _zoomWheelSensitivity = new ReadWriteState<double>(settings.ZoomWheelSensitivity);
            _panSensitivity = new ReadWriteState<double>(settings.PanSensitivity);
            _enableGantryTilt = new PrimaryState<bool>(settings.VTripEnableGantryTilt);
            _minGantryTiltAngle = new PrimaryState<double>(settings.VTripMinGantryTiltAngle);
            _maxGantryTiltAngle = new PrimaryState<double>(settings.VTripMaxGantryTiltAngle);
            _maxGantryTiltSpreadAngle = new PrimaryState<double>(settings.VTripMaxGantryTiltSpreadAngle);
            _contextAnnotationStyle = new ContextAnnotationStyle();
            // Stored data without the ContextSpineLabel member leaves this null, so a fresh one is
            // created; either way it is re-linked to the restored Id.
            if (_contextSpineLabel == null)
            {
                _contextSpineLabel = new ContextSpineLabel();
            }
            _contextSpineLabel.ViewContextId = Id;

            AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy = new ReadWriteState<bool>();
            MeasurementUnits = new ReadWriteState<AnnotationMeasurementUnits>();
            MeasurementPrecision = new ReadWriteState<int>();
            AnnotationHandleRadius = new ReadWriteState<int>();
            DefaultCalloutDistance = new ReadWriteState<int>();
            AnnotationCursor = new ReadWriteState<AnnotationCursorSetting>();
            PatientToSecondaryCaptureTransform = new PrimaryState<Matrix44>();
            VisibleAnnotationIds = new PrimaryState<ImmutableCollection<Guid>>();
            AnnotationPermissions = new ReadWriteState<AnnotationMode>(AnnotationMode.None);

            // Runs only after the style and spine-label objects above exist.
            InitAnnotationContext();
			
			_scaleEdge = new PrimaryState<ScaleEdge>(PresentationModel.ScaleEdge.Right);
            _showScaleIndicatorOverlay = new PrimaryState<bool>(settings.OverlaysSettings.ShowScale);
            _showAnnotationOverlay = new PrimaryState<bool>(settings.OverlaysSettings.ShowAnnotations);
            _showMGNavigationIndicator = new PrimaryState<bool>(false);
            _textOverlaysMode = new PrimaryState<TextOverlaysMode>(
                settings.TextOverlaysModeSettings.TextMode);
            _fontName = new PrimaryState<string>(settings.OverlaysSettings.FontName);
            _maxFontSize = new PrimaryState<int>(settings.OverlaysSettings.MaxFontSize);
            _minFontSize = new PrimaryState<int>(settings.OverlaysSettings.MinFontSize);
            
            // As at construction, the per-position font sizes start from the "GENERAL" entry.
            IDictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> textFontSizePerPosition = settings.TextOverlaysModeSettings.GetTextFontSizePerModality("GENERAL");
            ICollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> textFontSizePositionToCollection = textFontSizePerPosition;
            _textOverlaysFontSizeInfo = new PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>>(new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(textFontSizePositionToCollection));
            _viewportSizeFull = new PrimaryState<int>(settings.OverlaysSettings.ImageViewportSizeFull);
            _viewportSizeMinimum = new PrimaryState<int>(settings.OverlaysSettings.ImageViewportSizeMinimum);
            _viewportPercentage = new PrimaryState<double>(settings.OverlaysSettings.ImageViewportPercentage);
			_orientationPercentage = new PrimaryState<double>(settings.OverlaysSettings.OrientationPercentage);
            _textOverlaysColor = new PrimaryState<Color>(settings.OverlaysSettings.TextOverlaysColor);
            _orientationFontSizeInfo = new PrimaryState<TextOverlaysFontSizeMinMax>(settings.OverlaysSettings.OrientationFontInfo);
            _orientationFontName = new PrimaryState<string>(settings.OverlaysSettings.OrientationFontName);

            _slabThicknessSensitivity = new PrimaryState<double>(settings.SlabThicknessSensitivity);
            _maximumSlabThickness = new PrimaryState<double>(settings.SlabThicknessMaximum);
            _scrollEnable = new PrimaryState<bool>(settings.PSEnable);
            _scrollMode = new PrimaryState<ScrollMode>(settings.PSMode);
            _scrollInteractionMode = new PrimaryState<ScrollInteractionMode>(settings.PSActivation);
            _scrollInteractionDirection = new PrimaryState<ScrollDirection>(settings.PSOrientation);
            _scrollSpeedRegion = new PrimaryState<int>(settings.PSSpeedRegion);

            _showClippedVolumeBounds = new PrimaryState<bool>(true);
            _modeRequestedShowClippedVolumeBounds = new PrimaryState<bool?>();
            _clippedVolumeBounds = new PrimaryState<Bounds3>();

            // A new listener collection is created, then the handler is registered; the handler
            // field keeps the delegate reachable.
            _listeners = new WeakPropertyChangedEventListeners();
            _applicationChangedHandler = Application_PropertyChanged;
            _listeners.AddListener(settings, _applicationChangedHandler);

            _previousSequence = new WeakReference(null);

            // The LUT member may be missing from stored data or carry no value. In either case a
            // linear interactive LUT is substituted so Lut.Value is never null after loading.
            if (_lut == null)
            {
                _lut = new PrimaryState<Lut>();
            }
            if (_lut.Value == null)
            {
                _lut.Value = new Lut(4000.0, 1000, LutType.Interactive.ToString(), new LutShapeLinear(), LutType.Interactive);   
            }
        } 
        /// <summary>
        /// Supports IExtensibleDataObject round-tripping: members unknown to this contract that are
        /// read on deserialization are written back on serialization.
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }
        /// <summary>
        /// Identity is the Id alone: null gives false, and two contexts with equal Ids are equal
        /// whatever their other state.
        /// </summary>
        public bool Equals(IViewContext other)
        {
            if (other == null)
            {
                return false;
            }
            else
            {
                return this.Id.Equals(other.Id);
            }
        }

        /// <summary>
        /// Maps a settings property name to the states it refreshes, and names not listed are
        /// ignored. States such as the sensitivities, gantry tilt, slab limits, orientation fonts
        /// and per-position sizes therefore keep their earlier values.
        /// </summary>
        private void Application_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CrosshairLength))
            {
                // nameof yields "CrosshairLength", which matches the settings property name. The
                // write goes to the static state, so every instance sees it.
                _defaultCrosshairLength.Value = ApplicationSettings.Instance.CrosshairLength;
            }
            else if (e.PropertyName == nameof(AutomaticallyCreateDerivedImages))
            {
                _automaticallyCreateDerivedImages.Value = ApplicationSettings.Instance.AutomaticallyCreateDerivedImages;
            }
            else if (e.PropertyName == "AnnnotationsSettings")
            {
                // The string literal must match the settings property name exactly. Rerunning
                // rewrites the styles and spine-label defaults in place and replaces the
                // measurement, cursor and autosave states.
                InitAnnotationContext();
            }
            else if (e.PropertyName == nameof(ApplicationSettings.PSEnable))
            {
                this._scrollEnable.Value = ApplicationSettings.Instance.PSEnable;
            }
            else if (e.PropertyName == nameof(ApplicationSettings.PSMode))
            {
                this._scrollMode.Value = ApplicationSettings.Instance.PSMode;
            }
            else if (e.PropertyName == nameof(ApplicationSettings.PSActivation))
            {
                this._scrollInteractionMode.Value = ApplicationSettings.Instance.PSActivation;
            }
            else if (e.PropertyName == nameof(ApplicationSettings.PSOrientation))
            {
                this._scrollInteractionDirection.Value = ApplicationSettings.Instance.PSOrientation;
            }
            else if (e.PropertyName == nameof(ApplicationSettings.PSSpeedRegion))
            {
                this._scrollSpeedRegion.Value = ApplicationSettings.Instance.PSSpeedRegion;
            }
            else if (e.PropertyName == nameof(ApplicationSettings.OverlaysSettings))
            {
                // Refreshes the fonts, show flags, viewport sizes, percentages and color, but not
                // the orientation font info, its font name or the per-position font sizes.
                this._fontName.Value = ApplicationSettings.Instance.OverlaysSettings.FontName;
                this._maxFontSize.Value = ApplicationSettings.Instance.OverlaysSettings.MaxFontSize;
                this._minFontSize.Value = ApplicationSettings.Instance.OverlaysSettings.MinFontSize;
                this._showScaleIndicatorOverlay.Value = ApplicationSettings.Instance.OverlaysSettings.ShowScale;
                this._showAnnotationOverlay.Value = ApplicationSettings.Instance.OverlaysSettings.ShowAnnotations;
                this._viewportSizeFull.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportSizeFull;
                this._viewportSizeMinimum.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportSizeMinimum;
                this._viewportPercentage.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportPercentage;
                this._orientationPercentage.Value = ApplicationSettings.Instance.OverlaysSettings.OrientationPercentage;
                this._textOverlaysColor.Value = ApplicationSettings.Instance.OverlaysSettings.TextOverlaysColor;           
            }
            else if (e.PropertyName == nameof(ApplicationSettings.TextOverlaysModeSettings))
            {
                // Sets the global text mode, which replaces any per-modality mode set by
                // UpdateTextOverlaysMode until the next sequence or volume change applies it
                // again.
                this._textOverlaysMode.Value = ApplicationSettings.Instance.TextOverlaysModeSettings.TextMode;
            }
        }

        /// <summary>
        /// Copies the annotation settings into this context. Style values are written into the
        /// states of the existing ContextAnnotationStyle, so holders of that object see the new
        /// styles; the temporary style built from the settings serves only as a source. Spine-label
        /// defaults are written the same way, with settings values cast to the label, direction and
        /// region enums. The measurement, handle, callout, cursor, autosave and derived-image
        /// states are instead replaced by new objects.
        /// </summary>
        private void InitAnnotationContext()
        {
            var settings = ApplicationSettings.Instance;	   
            // Built only to turn the style settings and thickness sensitivity into per-type style
            // values, which are then copied field by field.
            ContextAnnotationStyle localContextAnnotationStyle = new ContextAnnotationStyle(settings.AnnnotationsSettings.StyleSettings, settings.AnnnotationsSettings.ThicknessSensitivity);
            _contextAnnotationStyle.DistanceStyle.Value = localContextAnnotationStyle.DistanceStyle.Value;
            _contextAnnotationStyle.AngleStyle.Value = localContextAnnotationStyle.AngleStyle.Value;
            _contextAnnotationStyle.CobbAngleStyle.Value = localContextAnnotationStyle.CobbAngleStyle.Value;
            _contextAnnotationStyle.EllipseRoiStyle.Value = localContextAnnotationStyle.EllipseRoiStyle.Value;
            _contextAnnotationStyle.PointAnalysisStyle.Value = localContextAnnotationStyle.PointAnalysisStyle.Value;
            _contextAnnotationStyle.ArrowStyle.Value = localContextAnnotationStyle.ArrowStyle.Value;
            _contextAnnotationStyle.TextStyle.Value = localContextAnnotationStyle.TextStyle.Value;
            _contextAnnotationStyle.VertebraLabelStyle.Value = localContextAnnotationStyle.VertebraLabelStyle.Value;
            _contextAnnotationStyle.DiscLabelStyle.Value = localContextAnnotationStyle.DiscLabelStyle.Value;
            _contextAnnotationStyle.EllipseWithTextStyle.Value = localContextAnnotationStyle.EllipseWithTextStyle.Value;

			// Reset behaviour, next label, direction and default region used when labels are reset
			// for vertebrae and discs.
			_contextSpineLabel.ContextSpineLabelDefaults.VertebraResetLabelOnViewportChange.Value = 
			 settings.AnnnotationsSettings.SpineLabelSettings.VertebraeResetLabelOnViewportChange;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraNextLabelForReset.Value = 
			 (VertebraLabel)settings.AnnnotationsSettings.SpineLabelSettings.VertebraNextLabelForReset; 
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraDirectionForReset.Value = 
			 (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeDirectionForReset; 
            _contextSpineLabel.ContextSpineLabelDefaults.DiscResetLabelOnViewportChange.Value = 
			 settings.AnnnotationsSettings.SpineLabelSettings.DiscResetLabelOnViewportChange;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscNextLabelForReset.Value = 
			 (DiscLabel)settings.AnnnotationsSettings.SpineLabelSettings.DiscNextLabelForReset; 
            _contextSpineLabel.ContextSpineLabelDefaults.DiscDirectionForReset.Value = 
			 (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.DiscDirectionForReset;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraDefaultRegion.Value = 
			 (SpineLabelRegion)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeDefaultRegion; 
            _contextSpineLabel.ContextSpineLabelDefaults.DiscDefaultRegion.Value = 
			 (SpineLabelRegion)settings.AnnnotationsSettings.SpineLabelSettings.DiscDefaultRegion;
            // Per-region label directions for the cervical, thoracic and lumbar spine.
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraCervicalDirection.Value = 
			 (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeCervicalDirection; 
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraThoracicDirection.Value = 
			 (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeThoracicDirection; 
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraLumbarDirection.Value = 
			 (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeLumbarDirection; 
            _contextSpineLabel.ContextSpineLabelDefaults.DiscCervicalDirection.Value = 
			 (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.DiscCervicalDirection; 
            _contextSpineLabel.ContextSpineLabelDefaults.DiscThoracicDirection.Value = 
			 (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.DiscThoracicDirection; 
            _contextSpineLabel.ContextSpineLabelDefaults.DiscLumbarDirection.Value = 
			 (SpineLabelDirection)settings.AnnnotationsSettings.SpineLabelSettings.DiscLumbarDirection; 
            // The next label for each region and each direction, foot-to-head and head-to-foot,
            // for vertebrae first and then discs.
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraCervicalFootToHeadNextLabel.Value = 
                                                          (VertebraLabel)settings.AnnnotationsSettings.SpineLabelSettings.VertebraCervicalFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraCervicalHeadToFootNextLabel.Value = 
                                                          (VertebraLabel)settings.AnnnotationsSettings.SpineLabelSettings.VertebraCervicalHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraThoracicFootToHeadNextLabel.Value = 
                                                          (VertebraLabel)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeThoracicFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraThoracicHeadToFootNextLabel.Value = 
                                                          (VertebraLabel)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeThoracicHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraLumbarFootToHeadNextLabel.Value = 
                                                          (VertebraLabel)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeLumbarFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraLumbarHeadToFootNextLabel.Value = 
                                                          (VertebraLabel)settings.AnnnotationsSettings.SpineLabelSettings.VertebraeLumbarHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscCervicalFootToHeadNextLabel.Value = 
                                                          (DiscLabel)settings.AnnnotationsSettings.SpineLabelSettings.DiscCervicalFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscCervicalHeadToFootNextLabel.Value = 
                                                          (DiscLabel)settings.AnnnotationsSettings.SpineLabelSettings.DiscCervicalHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscThoracicFootToHeadNextLabel.Value = 
                                                          (DiscLabel)settings.AnnnotationsSettings.SpineLabelSettings.DiscThoracicFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscThoracicHeadToFootNextLabel.Value = 
                                                          (DiscLabel)settings.AnnnotationsSettings.SpineLabelSettings.DiscThoracicHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscLumbarFootToHeadNextLabel.Value = 
                                                          (DiscLabel)settings.AnnnotationsSettings.SpineLabelSettings.DiscLumbarFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscLumbarHeadToFootNextLabel.Value = 
                                                          (DiscLabel)settings.AnnnotationsSettings.SpineLabelSettings.DiscLumbarHeadToFootNextLabel; 
            // Controls whether labels cycle, copied as is.
            _contextSpineLabel.ContextSpineLabelDefaults.DoCycleLabels.Value = 
                                                          settings.AnnnotationsSettings.SpineLabelSettings.DoCycleLabels; 
            
            // New objects on every run, so code that read these properties earlier keeps the
            // previous objects.
            MeasurementUnits = new ReadWriteState<AnnotationMeasurementUnits>(settings.AnnnotationsSettings.MeasurementUnits);
            MeasurementPrecision = new ReadWriteState<int>(settings.AnnnotationsSettings.MeasurementPrecision);
            AnnotationHandleRadius = new ReadWriteState<int>(settings.AnnnotationsSettings.HandleRadius);
            DefaultCalloutDistance = new ReadWriteState<int>(settings.AnnnotationsSettings.TextLabelDistance);
            AnnotationCursor = new ReadWriteState<AnnotationCursorSetting>(settings.AnnnotationsSettings.CursorSetting);
            AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy =
                new ReadWriteState<bool>(settings.AnnnotationsSettings.AutosaveAnnotationForAlreadyReportedStudies);
            // Re-reads the setting into a new static state that every instance shares.
            _automaticallyCreateDerivedImages = new ReadWriteState<bool>(ApplicationSettings.Instance.AutomaticallyCreateDerivedImages);
        }

        /// <summary>
        /// Checks the "ModPermAnnot" activity against the current sequence's study, so
        /// Sequence.Value and its Study must be non-null.
        /// </summary>
        private bool IsUserAllowedToEditPersistentAnnotations()
        {
            return ContextApplication.Instance.CurrentUser.IsActivityAllowed(Sequence.Value.Study, "ModPermAnnot");
        }

        /// <summary>
        /// Returns false only in a web session with automatic derived-image creation turned off,
        /// and true for every other combination. The "IsWebSession" application property must hold
        /// a bool, since unboxing a missing entry throws.
        /// </summary>
        private bool IsUserAllowedToUsePersistentAnnotationsInHRSD()
        {
            bool isWebSession = (bool)System.Windows.Application.Current.Properties["IsWebSession"];
            bool createDerivedImages = AutomaticallyCreateDerivedImages.Value;
            bool notAllowed = isWebSession && !createDerivedImages;
            return !notAllowed;
        }

        /// <summary>
        /// Same pattern: returns false only in a web session where the SaveKeyViewInHRSD feature is
        /// unavailable, and reads the same "IsWebSession" entry.
        /// </summary>
        private bool IsSaveKeyViewAvailableInHRSD()
        {
            bool isWebSession = (bool)System.Windows.Application.Current.Properties["IsWebSession"];
            bool featureAvailable = ContextApplication.Instance.IsFeatureAvailable(AvailableFeatures.SaveKeyViewInHRSD);
            bool notAvailable = isWebSession && !featureAvailable;
            return !notAvailable;
        }

        /// <summary>
        /// Checks the "SaveDerivImg" activity for the current study and has the same non-null
        /// precondition.
        /// </summary>
        private bool IsUserAllowedToSaveDerivedImage()
        {
            return ContextApplication.Instance.CurrentUser.IsActivityAllowed(Sequence.Value.Study, "SaveDerivImg");
        }

        /// <summary>
        /// Reports availability of the MprOblique feature.
        /// </summary>
        private bool IsZeusTier2LicenceValid()
        {
            return ContextApplication.Instance.IsFeatureAvailable(AvailableFeatures.MprOblique);
        }

        /// <summary>
        /// Tries to lock the current study and returns only whether that succeeded.
        /// </summary>
        private bool TryToLockStudyForWriting()
        {
            return Sequence.Value.Study.TryLockStudy();
        }

        /// <summary>
        /// Unlike the checks above, this one guards every step against null and returns false when
        /// the sequence or study is missing.
        /// </summary>
        private bool IsStudyPgp()
        {
            bool isPgp = false;
            if (Sequence != null && Sequence.Value != null && Sequence.Value.Study != null)
            {
                isPgp = Sequence.Value.Study.IsPgpOrMaster;
            }
            return isPgp;
        }

        /// <summary>
        /// Takes the modality of the sequence's first image for both the text mode and the
        /// per-position font sizes. It does nothing when there is no sequence or no image, leaving
        /// the previous values.
        /// </summary>
        private void UpdateTextOverlaysMode()
        {
            if (_sequence != null && _sequence.Value != null && _sequence.Value.Images != null && _sequence.Value.Images.Count > 0)
            {
                var modality = _sequence.Value.Images[0].ImageModality;
                _textOverlaysMode.Value = ApplicationSettings.Instance.TextOverlaysModeSettings.GetTextModePerModality(modality);
                IDictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> fontSizePerPosition = ApplicationSettings.Instance.TextOverlaysModeSettings.GetTextFontSizePerModality(modality);
                ICollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> fontSizePerPositionToCollection = fontSizePerPosition;
                // Sets the Value of the existing state object, so listeners attached to
                // TextOverlaysFontSizeInfo are notified.
                _textOverlaysFontSizeInfo.Value = new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(fontSizePerPositionToCollection);
            }
        }

        /// <summary>
        /// Returns the ContextCommon volume state, or null only when _common is null.
        /// </summary>
        public IPrimaryState<IVolume3d> Volume3d
        {
            get
            {
                Dispatcher.VerifyAccess();
                IPrimaryState<IVolume3d> result = null;
                if (this._common != null)
                {
                    result = this._common.Volume3d;
                }
                return result;
            }
        }
        /// <summary>
        /// Same pattern as Volume3d for the focused-annotation state.
        /// </summary>
        public IPrimaryState<Guid> FocusedAnnotationId
        {
            get
            {
                Dispatcher.VerifyAccess();
                IPrimaryState<Guid> result = null;
                if (this._common != null)
                {
                    result = this._common.FocusedAnnotationId;
                }
                return result;
            }
        }
        /// <summary>
        /// Assigning Value on the returned state runs SequencePropertyChanged.
        /// </summary>
        public IPrimaryState<ISequence> Sequence
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return _sequence;
            }
        }
        /// <summary>
        /// A plain string value; the setter raises PropertyChanged.
        /// </summary>
        public string SequenceDescription
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _sequenceDescription;
            }
            set
            {
                Dispatcher.VerifyAccess();
                _sequenceDescription = value;
                OnPropertyChanged("SequenceDescription");
            }
        }
        public IPrimaryState<Orientation> PrimaryOrientation
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _primaryOrientation; 
            }
        }
        public IPrimaryState<double> SlabThicknessMm
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _slabThicknessMm;
            }
        }
        /// <summary>
        /// Read-only view of a value fixed at construction or deserialization.
        /// </summary>
        public IReadOnlyState<double> SlabThicknessSensitivity
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _slabThicknessSensitivity;
            }
        }
        public IReadOnlyState<double> MaximumSlabThickness
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _maximumSlabThickness;
            }
        }
        /// <summary>
        /// Returns the static default shared by all instances and updated from settings.
        /// ModeRequestedCrosshairLength and ToolRequestedCrosshairLength are separate per-instance
        /// requests.
        /// </summary>
        public IReadOnlyState<CrosshairLength> CrosshairLength
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _defaultCrosshairLength;
            }
        }
        /// <summary>
        /// Returns whichever static object InitAnnotationContext assigned last.
        /// </summary>
        public IReadOnlyState<bool> AutomaticallyCreateDerivedImages
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _automaticallyCreateDerivedImages;
            }
        }
        public IPrimaryState<CrosshairLength?> ModeRequestedCrosshairLength
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _modeRequestedCrosshairLength;
            }
        }
        public IPrimaryState<CrosshairLength?> ToolRequestedCrosshairLength
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _toolRequestedCrosshairLength;
            }
        }

        public IPrimaryState<ProjectionMode> ProjectionMode 
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return _projectionMode; 
            }
        }
        public IPrimaryState<Lut> Lut
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _lut;
            }
        }
        public IPrimaryState<Matrix44> Orientation { 
            get 
            {
                Dispatcher.VerifyAccess();
                return _orientation; 
            } 
        }
        public IPrimaryState<Vector3> Viewpoint { 
            get 
            {
                Dispatcher.VerifyAccess();
                return _viewpoint; 
            } 
        }
        public IPrimaryState<Vector3> PointOfInterest { 
            get 
            {
                Dispatcher.VerifyAccess();
                return _intersectionPoint; 
            } 
        }
        /// <summary>
        /// ImagePan, Zoom, ImageRotation and the sensitivities do not call Dispatcher.VerifyAccess,
        /// unlike the geometry getters above.
        /// </summary>
        public IPrimaryState<Vector3> ImagePan 
        {
            get
            {
                return _imagePan;
            }
        }
        public IPrimaryState<Zoom> Zoom 
        {
            get 
            {
                return _zoom;
            }
        }
        public IPrimaryState<double> ImageRotation 
        {
            get 
            {
                return _imageRotation; 
            }
        }
        public IReadOnlyState<double> ZoomSensitivity
        {
            get
            {
                return _zoomSensitivity;
            }
        }

        public IReadOnlyState<double> ZoomWheelSensitivity
        {
            get
            {
                return _zoomWheelSensitivity;
            }
        }
        public IReadOnlyState<double> PanSensitivity
        {
            get
            {
                return _panSensitivity;
            }
        }
        /// <summary>
        /// Decides whether an annotation operation must stay temporary and records the reason in
        /// AnnotationPermissions. Checks run in order; the first that fails sets Temporary plus its
        /// reason flag and returns true, and if all pass the mode becomes Persistent and it returns
        /// false. Volume3d.Value, its Sequence and Study, and Sequence.Value.Study must be
        /// non-null.
        /// </summary>
        public bool IsTemporaryForced(AnnotationOperations temporaryAllowedOperation)
        {
            // A user-defined volume forces temporary mode before any other check is made.
            if (this.Volume3d.Value.UserDefined == true)
            {
                this.AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.UserDefinedVolume;
                return true;
            }

            // Flags left in the mode by an earlier call steer the checks below, and (mode & flag)
            // > 0 tests whether that flag's bit is set.
            var mode = this.AnnotationPermissions.Value;
            bool deletePermNotAvailable = ((mode & AnnotationMode.UserCanTemporaryDeletePersistentAnnotations) > 0)
                                          || ((mode & AnnotationMode.UserCanDeletePersistentAnnotations) > 0);

            // Any of these five reason flags from an earlier result counts here.
            bool createEditPermNotAvailable = ((mode & AnnotationMode.ZeusLicenceUnavailable) > 0)
                                              || ((mode & AnnotationMode.FeatureNotAvailableSavedDerivedView) > 0)
                                              || ((mode & AnnotationMode.UserCannotLockStudy) > 0)
                                              || ((mode & AnnotationMode.AllowedToUsePersistentAnnotationsInHRSD) > 0)
                                              || ((mode & AnnotationMode.UserCannotSaveDerivedView) > 0);

            if (deletePermNotAvailable)
            {
                // When a delete flag, a create/edit reason flag and the temporary-delete flag are
                // all present, the call returns true without changing the permissions.
                if (createEditPermNotAvailable && (this.AnnotationPermissions.Value & AnnotationMode.UserCanTemporaryDeletePersistentAnnotations) > 0)
                {
                    return true;
                }
            }

            // This check and the next three run only when neither delete flag is set. In order
            // they cover the MprOblique feature, the SavedDerivedView feature, HRSD key-view
            // availability and a PGP or master study.
            if (!deletePermNotAvailable && !IsZeusTier2LicenceValid())
            {
                this.AnnotationPermissions.Value = AnnotationMode.ZeusLicenceUnavailable
                                                    | AnnotationMode.Temporary;
                return true;
            }

            var contextApplication = PresentationModel.ContextApplication.Instance;
            if (!deletePermNotAvailable && !contextApplication.IsFeatureAvailable(AvailableFeatures.SavedDerivedView))
            {
                this.AnnotationPermissions.Value = AnnotationMode.Temporary 
                    | AnnotationMode.FeatureNotAvailableSavedDerivedView;
                return true;
            }

            if (!deletePermNotAvailable && !IsSaveKeyViewAvailableInHRSD())
            {
                this.AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.FeatureNotAvailableSavedKeyViewsInHRSD;
                return true;
            }

            if (!deletePermNotAvailable && IsStudyPgp())
            {
                this.AnnotationPermissions.Value = AnnotationMode.StudyIsPgp | AnnotationMode.Temporary;
                return true;
            }

            // This check and those after it run whatever flags were set before.
            if (!IsUserAllowedToEditPersistentAnnotations())
            {
                this.AnnotationPermissions.Value = AnnotationMode.UserCannotEditPersistentAnnotations | AnnotationMode.Temporary;
                return true;
            }

            if (!IsUserAllowedToUsePersistentAnnotationsInHRSD())
            {
                this.AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.AllowedToUsePersistentAnnotationsInHRSD;
                return true;
            }

            // Example: a Reported study with autosave off gives Temporary plus
            // UserCanTemporaryDeletePersistentAnnotations. Delete and DeleteAll then return false,
            // and any other operation returns true. On the next call that delete flag is in the
            // mode, so the feature and PGP checks above are skipped.
            var studyStatus = this.Volume3d.Value.Sequence.Study.StudyStatus;
            if(studyStatus == StudyStatus.Dictated || studyStatus == StudyStatus.Reported)
            {
                if(AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy.Value == false)
                {
                    this.AnnotationPermissions.Value = AnnotationMode.Temporary 
                                                        | AnnotationMode.UserCanTemporaryDeletePersistentAnnotations;

                    if (temporaryAllowedOperation == AnnotationOperations.AnnotationDelete
                        || temporaryAllowedOperation == AnnotationOperations.AnnotationDeleteAll)
                    {
                        return false;
                    }

                    return true;
                }
            }

            if (!IsUserAllowedToSaveDerivedImage())
            {
                this.AnnotationPermissions.Value = AnnotationMode.UserCannotSaveDerivedView
                                                   | AnnotationMode.Temporary;
                return true;
            }

            // The lock is the last check, so it is attempted only after every earlier check has
            // passed, and again on each later call that gets this far.
            if (!TryToLockStudyForWriting())
            {
                this.AnnotationPermissions.Value = AnnotationMode.UserCannotLockStudy
                                                   | AnnotationMode.Temporary;
                return true;
            }
	        
            // Writes only when the current value differs from Persistent.
            if(this.AnnotationPermissions.Value != AnnotationMode.Persistent)
            {
                this.AnnotationPermissions.Value = AnnotationMode.Persistent;
            }

            return false;
        }
        /// <summary>
        /// The same object for the life of the context; InitAnnotationContext updates its contents.
        /// </summary>
        public IContextAnnotationStyle ContextAnnotationStyle
        {
            get
            {
                return _contextAnnotationStyle;
            }
        }
        /// <summary>
        /// Private setters: these states are replaced by InitAnnotationContext and set in
        /// OnDeserialized.
        /// </summary>
        public IReadOnlyState<AnnotationMeasurementUnits> MeasurementUnits
        {
            get;
            private set;
        }
        public IReadOnlyState<int> MeasurementPrecision 
        {
            get;
            private set;
        }
        /// <summary>
        /// Read-write; this class resets it to None on sequence and volume changes and sets it in
        /// IsTemporaryForced.
        /// </summary>
        public IReadWriteState<AnnotationMode> AnnotationPermissions
        {
            get;
            private set;
        }
        public IReadOnlyState<bool> AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy
        {
            get;
            private set;
        }
        public IReadOnlyState<int> AnnotationHandleRadius
        {
            get;
            private set;
        }
        public IReadOnlyState<int> DefaultCalloutDistance
        {
            get;
            private set;
        }
        public IReadOnlyState<AnnotationCursorSetting> AnnotationCursor
        {
            get;
            private set;
        }

        /// <summary>
        /// Always reports the MPR placement context.
        /// </summary>
        public AnnotationPlacementContext AnnotationPlacementContext
        {
            get { return AnnotationPlacementContext.MPR; }
        }

        public IPrimaryState<Matrix44> PatientToSecondaryCaptureTransform
        {
            get;
            private set;
        }
        public IPrimaryState<ImmutableCollection<Guid>> VisibleAnnotationIds
        {
            get;
            private set;
        }
        /// <summary>
        /// Serialized, and its ViewContextId is tied to this context's Id.
        /// </summary>
        public IContextSpineLabel ContextSpineLabel
        {
            get
            {
                return this._contextSpineLabel;
            }
        }

        /// <summary>
        /// The overlay getters return states fixed at construction or deserialization, except those
        /// that Application_PropertyChanged refreshes.
        /// </summary>
        public IReadOnlyState<ScaleEdge> ScaleEdge
        {
            get
            {
                return _scaleEdge;
            }
        }
        public IReadOnlyState<bool> ShowScaleIndicatorOverlay
        {
            get
            {
                return _showScaleIndicatorOverlay;
            }
        }
        public IReadOnlyState<bool> ShowMGNavigationIndicator
        {
            get
            {
                return _showMGNavigationIndicator;
            }
        }
        public IReadOnlyState<bool> ShowAnnotationOverlay
        {
            get
            {
                return _showAnnotationOverlay;
            }
        }
        /// <summary>
        /// Holds whichever was applied last: the per-modality mode set on sequence or volume
        /// changes, or the global mode from a TextOverlaysModeSettings change.
        /// </summary>
        public IReadOnlyState<TextOverlaysMode> TextMode
        {
            get
            {
                return _textOverlaysMode;
            }
        }
        public IReadOnlyState<string> FontName
        {
            get
            {
                return _fontName;
            }
        }
        public IReadOnlyState<int> MaxFontSize
        {
            get
            {
                return _maxFontSize;
            }
        }
        public IReadOnlyState<int> MinFontSize
        {
            get
            {
                return _minFontSize;
            }
        }
        public IReadOnlyState<int> ViewportSizeFull
        {
            get
            {
                return _viewportSizeFull;
            }
        }
        public IReadOnlyState<int> ViewportSizeMinimum
        {
            get
            {
                return _viewportSizeMinimum;
            }
        }
        public IReadOnlyState<double> ViewportPercentage
        {
            get
            {
              return _viewportPercentage;
            }
        }
        public IReadOnlyState<double> OrientationPercentage
        {
            get
            {
             return _orientationPercentage;
            }
        }
        public IReadOnlyState<Color> TextOverlaysColor
        {
            get
            {
                return _textOverlaysColor;
            }
        }
        /// <summary>
        /// Starts from the "GENERAL" sizes and takes the sizes for the first image's modality once
        /// a sequence with images is set.
        /// </summary>
        public IReadOnlyState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> TextOverlaysFontSizeInfo
        {
            get 
            {
                return _textOverlaysFontSizeInfo; 
            }
        }
        public IReadOnlyState<TextOverlaysFontSizeMinMax> OrientationFontSizeInfo
        {
            get
            {
                return _orientationFontSizeInfo;
            }
        }
        public IReadOnlyState<string> OrientationFontName
        {
            get { return _orientationFontName; }
        }
        /// <summary>
        /// The scroll states require the dispatcher thread and follow the PS* settings.
        /// </summary>
        public IReadOnlyState<bool> ScrollEnable
        {
            get
            {
                Dispatcher.VerifyAccess();
                return this._scrollEnable;
            }
        }
        public IReadOnlyState<ScrollMode> ScrollMode
        {
            get
            {
                Dispatcher.VerifyAccess();
                return this._scrollMode;
            }
        }
        public IReadOnlyState<ScrollInteractionMode> ScrollInteractionMode
        {
            get
            {
                Dispatcher.VerifyAccess();
                return this._scrollInteractionMode;
            }
        }
        public IReadOnlyState<ScrollDirection> ScrollInteractionDirection
        {
            get
            {
                Dispatcher.VerifyAccess();
                return this._scrollInteractionDirection;
            }
        }
        public IReadOnlyState<int> ScrollSpeedRegion
        {
            get
            {
                Dispatcher.VerifyAccess();
                return this._scrollSpeedRegion;
            }
        }

        /// <summary>
        /// The clipped-bounds states are per instance and are not serialized.
        /// </summary>
        public IPrimaryState<bool> ShowClippedVolumeBounds
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _showClippedVolumeBounds;
            }
        }
        public IPrimaryState<bool?> ModeRequestedShowClippedVolumeBounds
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _modeRequestedShowClippedVolumeBounds;
            }
        }
        public IPrimaryState<Bounds3> ClippedVolumeBoundsInVolume
        {
            get 
            {
                Dispatcher.VerifyAccess();
                return this._clippedVolumeBounds;
            }
        }

        /// <summary>
        /// A static default that gives the same size values to all eight text positions and serves
        /// as the first value of the font-size state in InitializeMpr. Static initialisers complete
        /// before any instance constructor runs, so it is already set when read there.
        /// </summary>
        private static ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> defaultFontSizeInfo = new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(new[] 
            { 
                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Top_Left, new TextOverlaysFontSizeMinMax(10, 10, 0)), new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Top_Center, new TextOverlaysFontSizeMinMax(10,10, 0)),
                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Top_Right, new TextOverlaysFontSizeMinMax(10,10, 0)), new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Center_Left, new TextOverlaysFontSizeMinMax(10, 10, 0)),
                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Center_Right, new TextOverlaysFontSizeMinMax(10, 10, 0)), new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Bottom_Left, new TextOverlaysFontSizeMinMax(10,10, 0)),
                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Bottom_Center, new TextOverlaysFontSizeMinMax(10,10, 0)), new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Bottom_Right, new TextOverlaysFontSizeMinMax(10,10, 0))
            });
    }
}
