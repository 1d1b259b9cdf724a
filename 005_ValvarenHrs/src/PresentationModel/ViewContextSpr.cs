/*
 * Holds the per-view state of a volume view: orientation, viewpoint, projection mode, LUT, slab
 * thickness, pan, zoom, rotation, overlay and scroll settings, and annotation settings. Each value
 * sits in a state object that callers read, write or observe. Initial values come from
 * ApplicationSettings, and a weak listener on the settings copies later changes into the matching
 * states. Setting Sequence.Value drives the rest: the handler listens to that sequence's volume
 * collection, picks Volume3d when exactly one volume is present, refreshes text overlays by
 * modality and resets the annotation permissions, which IsTemporaryForced later recomputes. Only
 * the DataMember fields are serialized, and OnDeserialized rebuilds the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.License;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// Not internal, since it needs to be serialized.
    /// </summary>
    [DataContract(Name = "ViewContextSpr", Namespace = "http://imaging.example/Valvaren.Hrs/2009/08")] //$NON-NLS-1$
    public class ViewContextSpr : ViewContext, IViewContextSpr
    {
        /// <summary>
        /// Holds the Volume3d and FocusedAnnotationId states. InitializeSpr builds it from the
        /// constructor's volume, and OnDeserialized builds it with a null volume, so a restored
        /// context has no volume until Sequence or Volume3d is assigned.
        /// </summary>
        IContextCommon _common;
        /// <summary>
        /// This is not a data member, so after deserialization it is null until SequenceDescription
        /// is set again.
        /// </summary>
        string _sequenceDescription;

        /// <summary>
        /// The DataMember fields are the view state that gets serialized. Their Name values form
        /// the contract, so renaming a C# field is harmless, but changing a Name stops existing
        /// serialized data from mapping onto that field.
        /// </summary>
        [DataMember(Name = "ImageOrientation")] //$NON-NLS-1$
        IPrimaryState<Matrix44> _imageOrientation;

        /// <summary>
        /// This field is serialized, yet OnDeserialized resets it to the identity matrix, so a
        /// restored context does not keep the stored orientation.
        /// </summary>
        [DataMember(Name = "Orientation")] //$NON-NLS-1$
        PrimaryState<Matrix44> _orientation;

        [DataMember(Name = "Viewpoint")] //$NON-NLS-1$
        PrimaryState<Vector3> _viewpoint;

        [DataMember(Name = "PointOfIntersection")] //$NON-NLS-1$
        PrimaryState<Vector3> _intersectionPoint;
        
        [DataMember(Name = "ProjectionMode")] //$NON-NLS-1$
        PrimaryState<ProjectionMode> _projectionMode;

        [DataMember(Name = "Lut")] //$NON-NLS-1$
        PrimaryState<Lut> _lut;

        [DataMember(Name = "SlabThicknessMm")] //$NON-NLS-1$
        PrimaryState<double> _slabThicknessMm;
        /// <summary>
        /// The sensitivity and the maximum come from ApplicationSettings at construction and
        /// deserialization and are exposed read-only. Application_PropertyChanged does not refresh
        /// them.
        /// </summary>
        PrimaryState<double> _slabThicknessSensitivity;
        PrimaryState<double> _maximumSlabThickness;

        /// <summary>
        /// Null means no request. Both start null on construction and after deserialization, while
        /// CrosshairLength supplies the shared default separately.
        /// </summary>
        PrimaryState<CrosshairLength?> _modeRequestedCrosshairLength;
        PrimaryState<CrosshairLength?> _toolRequestedCrosshairLength;

        [DataMember(Name = "ImagePan")] //$NON-NLS-1$
        PrimaryState<Vector3> _imagePan;

        [DataMember(Name = "Zoom")] //$NON-NLS-1$
        PrimaryState<Zoom> _zoom;

        [DataMember(Name = "Rotation")] //$NON-NLS-1$
        PrimaryState<double> _imageRotation;
        /// <summary>
        /// These are exposed through read-only interfaces. They are taken from ApplicationSettings
        /// on construction and on deserialization, and the settings handler does not update them
        /// afterwards.
        /// </summary>
        IReadOnlyState<double> _zoomSensitivity;
        IReadOnlyState<double> _zoomWheelSensitivity;
        IReadOnlyState<double> _panSensitivity;

        /// <summary>
        /// These overlay states are copied from ApplicationSettings. Application_PropertyChanged
        /// updates most of them in place when OverlaysSettings or TextOverlaysModeSettings changes.
        /// _scaleEdge and the orientation font settings are set only at construction and
        /// deserialization. _textOverlaysMode and _textOverlaysFontSizeInfo also change per
        /// modality in UpdateTextOverlaysMode.
        /// </summary>
        PrimaryState<ScaleEdge> _scaleEdge;
        PrimaryState<bool> _showScaleIndicatorOverlay;
        PrimaryState<bool> _showMGNavigationIndicator;
        PrimaryState<bool> _showAnnotationOverlay;
        PrimaryState<TextOverlaysMode> _textOverlaysMode;
        PrimaryState<string> _fontName;
        PrimaryState<int> _maxFontSize;
        PrimaryState<int> _minFontSize;
        PrimaryState<int> _viewportSizeFull;
        PrimaryState<int> _viewportSizeMinimum;
        PrimaryState<double> _viewportPercentage;
        PrimaryState<double> _orientationPercentage;
        PrimaryState<Color> _textOverlaysColor;
        PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> _textOverlaysFontSizeInfo;
        PrimaryState<TextOverlaysFontSizeMinMax> _orientationFontSizeInfo;
        PrimaryState<string> _orientationFontName;

        /// <summary>
        /// _showClippedVolumeBounds starts true. The nullable mode request and the bounds are
        /// created without an initial value.
        /// </summary>
        PrimaryState<bool> _showClippedVolumeBounds;
        PrimaryState<bool?> _modeRequestedShowClippedVolumeBounds;
        PrimaryState<Bounds3> _clippedVolumeBounds;

        /// <summary>
        /// Each scroll state mirrors one PS property of ApplicationSettings.
        /// Application_PropertyChanged updates each one separately when that property's name is
        /// raised.
        /// </summary>
        PrimaryState<bool> _scrollEnable;
        PrimaryState<ScrollMode> _scrollMode;
        PrimaryState<ScrollInteractionMode> _scrollInteractionMode;
        PrimaryState<ScrollDirection> _scrollInteractionDirection;
        PrimaryState<int> _scrollSpeedRegion;

        /// <summary>
        /// This field is not serialized. OnDeserialized recreates it, and InitAnnotationContext
        /// copies style values into this same instance, so its inner states keep their identity
        /// across settings changes.
        /// </summary>
        ContextAnnotationStyle _contextAnnotationStyle;

        /// <summary>
        /// The spine label is serialized. After deserialization a restored label is kept, a missing
        /// one is created, and in both cases its ViewContextId is set to this context's Id.
        /// </summary>
        [DataMember(Name = "ContextSpineLabel")]
        ContextSpineLabel _contextSpineLabel;

        /// <summary>
        /// Default parameter-less constructor for deserialization.  
        /// </summary>
        public ViewContextSpr() : this(null)
        {
            InitializeSpr(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewContextSpr"/> class.
        /// </summary>
        /// <param name="volume3d">The volume3d.</param>
        /// <param name="id">The id.</param>
        public ViewContextSpr(IVolume3d volume3d, Guid id) : base(id)
        {
            // InitializeSpr builds the states before the Sequence handler is attached, because
            // SequencePropertyChanged writes into _common, _textOverlaysMode and
            // AnnotationPermissions.
            InitializeSpr(volume3d);

            _sequence.PropertyChanged += SequencePropertyChanged;
            if (_lut == null) _lut = new PrimaryState<Lut>();
        }

        /// <summary>
        /// These initializers run in the public constructors before their bodies, but not when the
        /// data contract serializer creates an instance without a constructor. That is why
        /// OnDeserialized assigns each of these four fields again.
        /// </summary>
        ViewLinkId _viewLinkId = new ViewLinkId();
        IPrimaryState<ISequence> _sequence = new PrimaryState<ISequence>();
        /// <summary>
        /// The reference is weak, so remembering the last sequence for unsubscription does not keep
        /// that sequence alive.
        /// </summary>
        WeakReference _previousSequence = new WeakReference(null);
        /// <summary>
        /// Holds this context's subscription to ApplicationSettings property changes.
        /// </summary>
        WeakPropertyChangedEventListeners _listeners = new WeakPropertyChangedEventListeners();

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewContextSpr"/> class.
        /// </summary>
        /// <param name="volume3d">The volume3d.</param>
        public ViewContextSpr(IVolume3d volume3d)
        {
            InitializeSpr(volume3d);

            _sequence.PropertyChanged += SequencePropertyChanged;
            if (_lut == null) _lut = new PrimaryState<Lut>();
        }

        /// <summary>
        /// Initializes the spr.
        /// </summary>
        /// <param name="volume3d">The volume3d.</param>
        void InitializeSpr(IVolume3d volume3d)
        {
            // The volume passed here is null when the parameterless constructor is used.
            _common = new ContextCommon(volume3d);
            _imageOrientation = new PrimaryState<Matrix44>(Matrix44.Identity);
            _orientation = new PrimaryState<Matrix44>(Matrix44.Identity);
            _viewpoint = new PrimaryState<Vector3>(new Vector3(0, 0, 0));
            _intersectionPoint = new PrimaryState<Vector3>(new Vector3(0, 0, 0));
            _projectionMode = new PrimaryState<ProjectionMode>(Valvaren.Hrs.ProjectionMode.Maximum);
            _lut = new PrimaryState<Lut>();
            // Gives the empty LUT state a linear interactive LUT. OnDeserialized creates one only
            // when the restored LUT state or value is missing.
            _lut.Value = new Lut(4000, 2000, LutType.Interactive.ToString(), new LutShapeLinear(), LutType.Interactive);

            ApplicationSettings appSettings = ApplicationSettings.Instance;

            _slabThicknessMm = new PrimaryState<double>();
            _slabThicknessMm.Value = 0;
            _slabThicknessSensitivity = new PrimaryState<double>(appSettings.SlabThicknessSensitivity);
            _maximumSlabThickness = new PrimaryState<double>(appSettings.SlabThicknessMaximum);
            _modeRequestedCrosshairLength = new PrimaryState<CrosshairLength?>(null);
            _toolRequestedCrosshairLength = new PrimaryState<CrosshairLength?>(null);
            _imagePan = new PrimaryState<Vector3>(new Vector3(0, 0, 0));
            _zoom = new PrimaryState<Zoom>(new Zoom(1, ZoomMode.RelativeToView));
            _imageRotation = new PrimaryState<double>(0.0);

            _contextAnnotationStyle = new ContextAnnotationStyle();

            _contextSpineLabel = new ContextSpineLabel();
            // Id is already set here, because the base constructor runs before this method. The
            // spine label records it.
            _contextSpineLabel.ViewContextId = Id;

            // These placeholders are replaced by InitAnnotationContext, called below, with states
            // built from the annotation settings. AnnotationPermissions starts at None, so the
            // first IsTemporaryForced call runs its checks from the top with no carried-over
            // flags.
            AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy = new ReadWriteState<bool>();
            MeasurementUnits = new ReadWriteState<AnnotationMeasurementUnits>();
            MeasurementPrecision = new ReadWriteState<int>();
            AnnotationHandleRadius = new ReadWriteState<int>();
            DefaultCalloutDistance = new ReadWriteState<int>();
            AnnotationCursor = new ReadWriteState<AnnotationCursorSetting>();
            PatientToSecondaryCaptureTransform = new PrimaryState<Matrix44>();
            VisibleAnnotationIds = new PrimaryState<ImmutableCollection<Guid>>();
            AnnotationPermissions = new ReadWriteState<AnnotationMode>(AnnotationMode.None);
            // This call must come after _contextAnnotationStyle and _contextSpineLabel are
            // created, since it writes values into both.
            InitAnnotationContext();

            _scaleEdge = new PrimaryState<ScaleEdge>(PresentationModel.ScaleEdge.Right);
            _showScaleIndicatorOverlay = new PrimaryState<bool>(appSettings.OverlaysSettings.ShowScale);
            _showMGNavigationIndicator = new PrimaryState<bool>(appSettings.OverlaysSettings.ShowMGNavigationIndicator);
            _showAnnotationOverlay = new PrimaryState<bool>(appSettings.OverlaysSettings.ShowAnnotations);
            _textOverlaysMode = new PrimaryState<TextOverlaysMode>(appSettings.TextOverlaysModeSettings.TextMode);
            _fontName = new PrimaryState<string>(appSettings.OverlaysSettings.FontName);
            _maxFontSize = new PrimaryState<int>(appSettings.OverlaysSettings.MaxFontSize);
            _minFontSize = new PrimaryState<int>(appSettings.OverlaysSettings.MinFontSize);
            // This state starts from the static default, and a new state built from the GENERAL
            // font sizes replaces it a few lines below.
            _textOverlaysFontSizeInfo = new PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>>(defaultFontSizeInfo);
            _viewportSizeFull = new PrimaryState<int>(appSettings.OverlaysSettings.ImageViewportSizeFull);
            _viewportSizeMinimum = new PrimaryState<int>(appSettings.OverlaysSettings.ImageViewportSizeMinimum);
            _viewportPercentage = new PrimaryState<double>(appSettings.OverlaysSettings.ImageViewportPercentage);
            _orientationPercentage = new PrimaryState<double>(appSettings.OverlaysSettings.OrientationPercentage);
            _textOverlaysColor = new PrimaryState<Color>(appSettings.OverlaysSettings.TextOverlaysColor);

            // GENERAL is the modality key used until a sequence with images is assigned;
            // UpdateTextOverlaysMode then switches to the first image's modality. The dictionary
            // is passed through its key-value collection view to build the immutable collection.
            IDictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> textOverlaysFontSize = appSettings.TextOverlaysModeSettings.GetTextFontSizePerModality("GENERAL");
            ICollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> keyvalueredictionary = textOverlaysFontSize;
            _textOverlaysFontSizeInfo = new PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>>(
                                            new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(keyvalueredictionary));
            _orientationFontSizeInfo = new PrimaryState<TextOverlaysFontSizeMinMax>(appSettings.OverlaysSettings.OrientationFontInfo);
            _orientationFontName = new PrimaryState<string>(appSettings.OverlaysSettings.OrientationFontName);

            _zoomSensitivity = new ReadWriteState<double>(appSettings.ZoomSensitivity);
            _zoomWheelSensitivity = new ReadWriteState<double>(appSettings.ZoomWheelSensitivity);
            _panSensitivity = new ReadWriteState<double>(appSettings.PanSensitivity);

            _scrollEnable = new PrimaryState<bool>(appSettings.PSEnable);
            _scrollMode = new PrimaryState<ScrollMode>(appSettings.PSMode);
            _scrollInteractionMode = new PrimaryState<ScrollInteractionMode>(appSettings.PSActivation);
            _scrollInteractionDirection = new PrimaryState<ScrollDirection>(appSettings.PSOrientation);
            _scrollSpeedRegion = new PrimaryState<int>(appSettings.PSSpeedRegion);

            _showClippedVolumeBounds = new PrimaryState<bool>(true);
            _modeRequestedShowClippedVolumeBounds = new PrimaryState<bool?>();
            _clippedVolumeBounds = new PrimaryState<Bounds3>();

            // The delegate is kept in a field, so it stays reachable for as long as this context
            // is.
            _applicationChangedHandler = Application_PropertyChanged;
            _listeners.AddListener(appSettings, _applicationChangedHandler);
        }

        /// <summary>
        /// Handles only changes to the sequence state's Value and ignores other property names. It
        /// detaches the volume listener from the previous sequence and remembers the new sequence
        /// weakly. For a non-null sequence it refreshes text overlays, listens to the sequence's
        /// volumes and picks Volume3d: the single volume when the sequence holds exactly one,
        /// otherwise null. For example, a sequence with three volumes leaves Volume3d null until
        /// its collection shrinks to one.
        /// </summary>
        void SequencePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Value") //$NON-NLS-1$
            {
                ISequence prevSeq = _previousSequence.Target as ISequence;
                if (prevSeq != null)
                {
                    _collectionlisteners.RemoveListener(prevSeq.Volumes, VolumeCollectionChanged);
                    _collectionlisteners = null;
                }

                _previousSequence.Target = _sequence.Value;
                if (_sequence.Value != null)
                {
                    // This runs for every non-null sequence, so overlays follow the new modality
                    // even when no single volume gets selected.
                    UpdateTextOverlaysMode();
                    _collectionlisteners = new WeakCollectionChangedEventListeners();
                    _collectionChangedHandler = VolumeCollectionChanged;
                    // Subscribing to the new sequence's Volumes routes later additions and
                    // removals to VolumeCollectionChanged.
                    _collectionlisteners.AddListener(_sequence.Value.Volumes, _collectionChangedHandler);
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
                // Clearing the mode means the next IsTemporaryForced call starts without flags
                // from the previous sequence.
                AnnotationPermissions.Value = AnnotationMode.None;
            }
        }

        /// <summary>
        /// Reacts to changes in the current sequence's volume list. With exactly one volume left,
        /// it selects that volume and refreshes the overlays. Otherwise it clears Volume3d unless
        /// the change only added volumes that are all UserDefined. With volume A selected, adding a
        /// user-defined volume B keeps A selected (count 2, action Add). Adding a non-user-defined
        /// volume, or a removal that leaves two volumes, clears the selection. Permissions are
        /// reset to None in every case.
        /// </summary>
        void VolumeCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (_sequence.Value.Volumes.Count == 1)
            {
                _common.Volume3d.Value = _sequence.Value.Volumes[0];
                UpdateTextOverlaysMode();
            }
            else if (args.Action != NotifyCollectionChangedAction.Add ||
                     !args.NewItems.Cast<IVolume3d>().All(volume => volume.UserDefined))
            {
                _common.Volume3d.Value = null;
            }
            AnnotationPermissions.Value = AnnotationMode.None;
        }

        /// <summary>
        /// This field is static, so all instances share one crosshair default, and each instance's
        /// settings handler writes to the same object. Its value is read from ApplicationSettings
        /// when the type is first initialized.
        /// </summary>
        static ReadWriteState<CrosshairLength> _defaultCrosshairLength = new ReadWriteState<CrosshairLength>(ApplicationSettings.Instance.CrosshairLength);
        /// <summary>
        /// The link id is not serialized, and OnDeserialized assigns a fresh ViewLinkId. The setter
        /// raises PropertyChanged for ViewLinkId.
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
                OnPropertyChanged("ViewLinkId"); //$NON-NLS-1$
            }
        }

        /// <summary>
        /// Gets the detached view context.
        /// </summary>
        /// <returns> </returns>
        public override IViewContext GetDetachedViewContext()
        {
            // Builds a separate context through the parameterless constructor and copies a subset
            // of the view state into it. Orientation, viewpoint, point of interest, crosshair
            // requests and the overlay states keep the new context's defaults.
            IViewContextSpr detachedVc = new ViewContextSpr();

            // Sequence is copied first because setting it runs the copy's SequencePropertyChanged,
            // which overwrites Volume3d (with null for a multi-volume sequence). Assigning
            // Volume3d afterwards restores the source's selection.
            detachedVc.Sequence.Value = Sequence.Value;
            detachedVc.SequenceDescription = SequenceDescription;
            detachedVc.Volume3d.Value = Volume3d.Value;
            detachedVc.ProjectionMode.Value = ProjectionMode.Value;
            detachedVc.Lut.Value = Lut.Value;
            detachedVc.SlabThicknessMm.Value = SlabThicknessMm.Value;
            detachedVc.ImagePan.Value = ImagePan.Value;
            detachedVc.Zoom.Value = Zoom.Value;
            detachedVc.ImageRotation.Value = ImageRotation.Value;
            detachedVc.PlacementDescription = PlacementDescription;
            
            return detachedVc;
        }

        #region IExtensibleDataObject
        /// <summary>
        /// Implements IExtensibleDataObject: the serializer stores data members it does not
        /// recognise here and writes them back on the next serialization.
        /// </summary>
        ExtensionDataObject _extensionDataObject;
        public override ExtensionDataObject ExtensionData
        {
            get => _extensionDataObject;
            set => _extensionDataObject = value;
        }
        #endregion

        /// <summary>
        /// Identity rests on Id alone: two contexts with equal Id are equal whatever their view
        /// state.
        /// </summary>
        public bool Equals(IViewContext other)
        {
            // If 'this' is null, then Equals() will generate an NullReferenceException.
            //  To avoid that we return false if 'this' is null.
            // Also, if 'other' is null then 'false' is the correct answer.
            if (other == null)
            {
                return false;
            }
            return Id.Equals(other.Id);
        }

        /// <summary>
        /// Gets the common 3D state.
        /// </summary>
        /// <value>The common 3D state.</value>
        public IPrimaryState<IVolume3d> Volume3d
        {
            get
            {
                // Dispatcher.VerifyAccess throws when the caller is not on the dispatcher's
                // thread. Most getters in this class start with this check.
                Dispatcher.VerifyAccess();

                IPrimaryState<IVolume3d> result = null;

                // Returns null when no common state exists.
                if (_common != null)
                {
                    result = _common.Volume3d;
                }

                return result;
            }
        }

        public IPrimaryState<Guid> FocusedAnnotationId
        {
            get
            {
                Dispatcher.VerifyAccess();

                IPrimaryState<Guid> result = null;

                if (_common != null)
                {
                    result = _common.FocusedAnnotationId;
                }

                return result;
            }
        }


        /// <summary>
        /// Gets the sequence of the volume3d.
        /// This is the "Current Sequence".
        /// </summary>
        /// <value>The sequence.</value>
        public IPrimaryState<ISequence> Sequence
        {
            get
            {
                Dispatcher.VerifyAccess();
                // Callers get the one sequence state that SequencePropertyChanged is attached to.
                // Only OnDeserialized replaces it, and it re-attaches the handler when it does.
                return _sequence;
            }
        }

        /// <summary>
        /// Gets or sets the sequence description.
        /// </summary>
        /// <value>The sequence description.</value>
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
                OnPropertyChanged("SequenceDescription"); //$NON-NLS-1$
            }
        }

        #region Transient state

        #region Slabbing

        /// <summary>
        /// Gets the slab thickness in mm.
        /// </summary>
        /// <value>The slab thickness.</value>
        public IPrimaryState<double> SlabThicknessMm
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _slabThicknessMm;
            }
        }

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
        /// Gets the crosshair length percentage.
        /// </summary>
        /// <value>The crosshair length percentage.</value>
        public IReadOnlyState<CrosshairLength> CrosshairLength
        {
            get
            {
                Dispatcher.VerifyAccess();
                // Returns the static default shared by all instances, which is separate from the
                // mode and tool request states.
                return _defaultCrosshairLength;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [automatically create derived images].
        /// </summary>
        /// <value> <c>true</c> if [automatically create derived images]; otherwise, <c>false</c>. </value>
        static ReadWriteState<bool> _automaticallyCreateDerivedImages = new ReadWriteState<bool>(ApplicationSettings.Instance.SprAutomaticallyCreateDerivedImages);
        /// <summary>
        /// IsUserAllowedToUsePersistentAnnotationsInHRSD reads this value when deciding whether
        /// persistent annotations are allowed.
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

        #endregion

        #region Projection

        /// <summary>
        /// Gets the projection mode.
        /// </summary>
        /// <value>The projection mode.</value>
        public IPrimaryState<ProjectionMode> ProjectionMode
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _projectionMode;
            }
        }

        #endregion

        #region Lut

        /// <summary>
        /// Gets the LUT.
        /// </summary>
        /// <value>The LUT.</value>
        public IPrimaryState<Lut> Lut
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _lut;
            }
        }

        #endregion

        #region Orientation

        /// <summary>
        /// Gets the image orientation.
        /// </summary>
        /// <value>The image orientation.</value>
        public IPrimaryState<Matrix44> ImageOrientation
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _imageOrientation;
            }
        }


        /// <summary>
        /// Gets the orientation.
        /// </summary>
        /// <value>The orientation.</value>
        public IPrimaryState<Matrix44> Orientation
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _orientation;
            }
        }

        /// <summary>
        /// Gets the viewpoint.
        /// </summary>
        /// <value> The viewpoint. </value>
        public IPrimaryState<Vector3> Viewpoint
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _viewpoint;
            }
        }

        /// <summary>
        /// Gets the point of intersection.
        /// </summary>
        /// <value> The point of intersection. </value>
        public IPrimaryState<Vector3> PointOfInterest
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _intersectionPoint;
            }
        }


        /// <summary>
        /// Gets the image pan.
        /// </summary>
        /// <value>The image pan.</value>
        public IPrimaryState<Vector3> ImagePan
        {
            // These three getters and the three sensitivity getters return without the dispatcher
            // check used by the others.
            get { return _imagePan; }
        }

        /// <summary>
        /// Gets the zoom.
        /// </summary>
        /// <value>The zoom.</value>
        public IPrimaryState<Zoom> Zoom
        {
            get { return _zoom; }
        }

        /// <summary>
        /// Gets the image rotation.
        /// </summary>
        /// <value>The image rotation.</value>
        public IPrimaryState<double> ImageRotation
        {
            get { return _imageRotation; }
        }

        /// <summary>
        /// Gets the sensitivity for zoom.
        /// </summary>
        /// <value>The zoom sensitivity.</value>
        /// <remarks>
        /// If not specified, the default value in <c>ApplicationSettings</c> is used.</remarks>
        public IReadOnlyState<double> ZoomSensitivity
        {
            get { return _zoomSensitivity; }
        }

        /// <summary>
        /// Gets the sensitivity for zoom using mouse wheel.
        /// </summary>
        /// <value> The wheel sensitivity for zoom. </value>
        /// <remarks>
        /// If not specified, the default value in <c>ApplicationSettings</c> is used.</remarks>
        public IReadOnlyState<double> ZoomWheelSensitivity
        {
            get { return _zoomWheelSensitivity; }
        }

        /// <summary>
        /// Gets the sensitivity for pan.
        /// </summary>
        /// <value>The pan sensitivity.</value>
        /// <remarks>
        /// If not specified, the default value in <c>ApplicationSettings</c> is used.</remarks>
        public IReadOnlyState<double> PanSensitivity
        {
            get { return _panSensitivity; }
        }

        #endregion

        #endregion
        #region Annotation

        /// <summary>
        /// Decides whether annotations must be temporary. It returns true when they must, and
        /// records the reason as flags in AnnotationPermissions. False means persistent annotations
        /// are allowed, and the mode becomes Persistent. The checks run in a fixed order and the
        /// first one that fails decides, so reordering changes which reason is stored. Flags stored
        /// by the previous call are read back and can skip some of the later checks.
        /// </summary>
        public bool IsTemporaryForced(AnnotationOperations temporaryAllowedOperation)
        {
            // A user-defined volume forces temporary mode before any stored flag is read.
            // Volume3d.Value must be set when this runs.
            if (Volume3d.Value.UserDefined)
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.UserDefinedVolume;
                return true;
            }

            AnnotationMode mode = AnnotationPermissions.Value;
            // Example: a previous call stored UserCannotEditPersistentAnnotations | Temporary.
            // Then onlyTemporary is true and allowedTemporaryReasons is false, so the licence,
            // feature and PGP checks are skipped. Evaluation continues at the edit-permission
            // check, which stores the same flags again if the user still lacks the right.
            bool onlyTemporary = (mode & AnnotationMode.StudyIsDeleted) > 0 || (mode & AnnotationMode.UserCannotEditPersistentAnnotations) > 0;
            bool allowedTemporaryReasons = (mode & AnnotationMode.UserCanTemporaryDeletePersistentAnnotations) > 0 ||
                (mode & AnnotationMode.AllowedToUsePersistentAnnotationsInHRSD) > 0 || (mode & AnnotationMode.UserCannotSaveDerivedView) > 0 ||
                (mode & AnnotationMode.FeatureNotAvailableSavedDerivedView) > 0;

            if (onlyTemporary)
            {
                // A deleted study with one of the listed reasons returns here and leaves the
                // stored flags as they are.
                if (allowedTemporaryReasons && (AnnotationPermissions.Value & AnnotationMode.StudyIsDeleted) > 0)
                {
                    return true;
                }
            }

            // The checks guarded by !onlyTemporary run only when the stored flags carry neither
            // the deleted-study nor the cannot-edit restriction.
            if (!onlyTemporary && !IsDBTSlabbingLicenceValid())
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary;
                return true;
            }

            var viewerApplication = ContextApplication.Instance;

            if (!onlyTemporary && !IsSaveDerivedViewAvailableInHRSD())
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.FeatureNotAvailableSavedDerivedView;
                return true;
            }

            if (!onlyTemporary && !IsSaveKeyViewAvailableInHRSD())
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.FeatureNotAvailableSavedKeyViewsInHRSD;
                return true;
            }

            if (!onlyTemporary && IsStudyPgp())
            {
                AnnotationPermissions.Value = AnnotationMode.StudyIsPgp | AnnotationMode.Temporary;
                return true;
            }

            // From here on the checks run whatever the stored flags were.
            if (!IsUserAllowedToEditPersistentAnnotations())
            {
                AnnotationPermissions.Value = AnnotationMode.UserCannotEditPersistentAnnotations | AnnotationMode.Temporary;
                return true;
            }

            if (!IsUserAllowedToUsePersistentAnnotationsInHRSD())
            {
                AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.AllowedToUsePersistentAnnotationsInHRSD;
                return true;
            }

            var studyStatus = Volume3d.Value.Sequence.Study.StudyStatus;

            // For Dictated or Reported studies without autosave, the mode allows temporary
            // deletion. The result is false for AnnotationDelete and AnnotationDeleteAll and true
            // for any other operation, and the later checks are skipped. With autosave on,
            // evaluation falls through to the save and lock checks.
            if (studyStatus == StudyStatus.Dictated || studyStatus == StudyStatus.Reported)
            {
                if (!AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy.Value)
                {
                    AnnotationPermissions.Value = AnnotationMode.Temporary | AnnotationMode.UserCanTemporaryDeletePersistentAnnotations;
                    return temporaryAllowedOperation != AnnotationOperations.AnnotationDelete && temporaryAllowedOperation != AnnotationOperations.AnnotationDeleteAll;
                }
            }

            if (!IsUserAllowedToSaveDerivedImage())
            {
                AnnotationPermissions.Value = AnnotationMode.UserCannotSaveDerivedView | AnnotationMode.Temporary;
                return true;
            }

            // Locking is the last gate, so a lock is attempted only after the checks above have
            // passed. A failed lock stores UserCannotLockStudy.
            if (!TryToLockStudyForWriting())
            {
                AnnotationPermissions.Value = AnnotationMode.UserCannotLockStudy | AnnotationMode.Temporary;
                return true;
            }

            // The guard skips the write when the mode is already Persistent, so this line raises
            // no change in that case.
            if (AnnotationPermissions.Value != AnnotationMode.Persistent)
            {
                AnnotationPermissions.Value = AnnotationMode.Persistent;
            }

            return false;
        }

        /// <summary>
        /// Stays the same instance apart from deserialization; InitAnnotationContext updates its
        /// inner states in place.
        /// </summary>
        public IContextAnnotationStyle ContextAnnotationStyle => _contextAnnotationStyle;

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
        /// Holds the flags computed by IsTemporaryForced. The sequence and volume handlers reset it
        /// to None.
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
        /// This context always reports MPR placement.
        /// </summary>
        public AnnotationPlacementContext AnnotationPlacementContext => AnnotationPlacementContext.MPR;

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

        public IContextSpineLabel ContextSpineLabel => _contextSpineLabel;

        #endregion

        #region OverlaysModes
        public IReadOnlyState<ScaleEdge> ScaleEdge => _scaleEdge;

        public IReadOnlyState<bool> ShowScaleIndicatorOverlay => _showScaleIndicatorOverlay;

        public IReadOnlyState<bool> ShowMGNavigationIndicator => _showMGNavigationIndicator;

        public IReadOnlyState<bool> ShowAnnotationOverlay => _showAnnotationOverlay;

        public IReadOnlyState<TextOverlaysMode> TextMode => _textOverlaysMode;

        public IReadOnlyState<string> FontName => _fontName;

        public IReadOnlyState<int> MaxFontSize => _maxFontSize;

        public IReadOnlyState<int> MinFontSize => _minFontSize;

        public IReadOnlyState<int> ViewportSizeFull => _viewportSizeFull;

        public IReadOnlyState<int> ViewportSizeMinimum => _viewportSizeMinimum;

        public IReadOnlyState<double> ViewportPercentage => _viewportPercentage;

        public IReadOnlyState<double> OrientationPercentage => _orientationPercentage;

        public IReadOnlyState<Color> TextOverlaysColor => _textOverlaysColor;

        public IReadOnlyState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>> TextOverlaysFontSizeInfo => _textOverlaysFontSizeInfo;

        public IReadOnlyState<TextOverlaysFontSizeMinMax> OrientationFontSizeInfo => _orientationFontSizeInfo;

        public IReadOnlyState<string> OrientationFontName => _orientationFontName;

        public IReadOnlyState<bool> ScrollEnable
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _scrollEnable;
            }
        }

        public IReadOnlyState<ScrollMode> ScrollMode
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _scrollMode;
            }
        }

        public IReadOnlyState<ScrollInteractionMode> ScrollInteractionMode
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _scrollInteractionMode;
            }
        }

        public IReadOnlyState<ScrollDirection> ScrollInteractionDirection
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _scrollInteractionDirection;
            }
        }

        public IReadOnlyState<int> ScrollSpeedRegion
        {
            get
            {
                Dispatcher.VerifyAccess();
                return _scrollSpeedRegion;
            }
        }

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
                return _clippedVolumeBounds;
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Initialization after loading from serialized state.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserialized, System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context")]
        void OnDeserialized(StreamingContext context)
        {
            // Runs after the data contract serializer has filled the data members. The serializer
            // runs no constructor or field initializer, so each field that is not a data member is
            // null or default here and is rebuilt, mostly from ApplicationSettings. The serialized
            // view state is kept, except orientation. As in InitializeSpr, the annotation style
            // and spine label must exist before InitAnnotationContext writes into them.
            _viewLinkId = new ViewLinkId();

            // Volume3d starts null until Sequence or Volume3d is assigned.
            _common = new ContextCommon(null);

            _sequence = new PrimaryState<ISequence>();
            // The sequence state is new, so the handler must be attached to it here.
            _sequence.PropertyChanged += SequencePropertyChanged;

            _modeRequestedCrosshairLength = new PrimaryState<CrosshairLength?>(null);
            _toolRequestedCrosshairLength = new PrimaryState<CrosshairLength?>(null);

            ApplicationSettings appSettings = ApplicationSettings.Instance;

            _zoomSensitivity = new ReadWriteState<double>(appSettings.ZoomSensitivity);
            _zoomWheelSensitivity = new ReadWriteState<double>(appSettings.ZoomWheelSensitivity);
            _panSensitivity = new ReadWriteState<double>(appSettings.PanSensitivity);

            _contextAnnotationStyle = new ContextAnnotationStyle();

            // Keeps a deserialized spine label when one exists, then tags it with this context's
            // Id.
            _contextSpineLabel = _contextSpineLabel ?? new ContextSpineLabel();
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
            InitAnnotationContext();

            _scaleEdge = new PrimaryState<ScaleEdge>(PresentationModel.ScaleEdge.Right);
            _showScaleIndicatorOverlay = new PrimaryState<bool>(appSettings.OverlaysSettings.ShowScale);
            _showMGNavigationIndicator = new PrimaryState<bool>(appSettings.OverlaysSettings.ShowMGNavigationIndicator);
            _showAnnotationOverlay = new PrimaryState<bool>(appSettings.OverlaysSettings.ShowAnnotations);
            _textOverlaysMode = new PrimaryState<TextOverlaysMode>(appSettings.TextOverlaysModeSettings.TextMode);
            _fontName = new PrimaryState<string>(appSettings.OverlaysSettings.FontName);
            _maxFontSize = new PrimaryState<int>(appSettings.OverlaysSettings.MaxFontSize);
            _minFontSize = new PrimaryState<int>(appSettings.OverlaysSettings.MinFontSize);

            IDictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> textOverlaysFontSize = appSettings.TextOverlaysModeSettings.GetTextFontSizePerModality("GENERAL");
            ICollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> keyvalueredictionary = textOverlaysFontSize;
            _textOverlaysFontSizeInfo = new PrimaryState<ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>>(new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(keyvalueredictionary));

            _viewportSizeFull = new PrimaryState<int>(appSettings.OverlaysSettings.ImageViewportSizeFull);
            _viewportSizeMinimum = new PrimaryState<int>(appSettings.OverlaysSettings.ImageViewportSizeMinimum);
            _viewportPercentage = new PrimaryState<double>(appSettings.OverlaysSettings.ImageViewportPercentage);
            _orientationPercentage = new PrimaryState<double>(appSettings.OverlaysSettings.OrientationPercentage);
            _textOverlaysColor = new PrimaryState<Color>(appSettings.OverlaysSettings.TextOverlaysColor);
            _orientationFontSizeInfo = new PrimaryState<TextOverlaysFontSizeMinMax>(appSettings.OverlaysSettings.OrientationFontInfo);
            _orientationFontName = new PrimaryState<string>(appSettings.OverlaysSettings.OrientationFontName);

            _orientation = new PrimaryState<Matrix44>(Matrix44.Identity);
            _slabThicknessSensitivity = new PrimaryState<double>(appSettings.SlabThicknessSensitivity);
            _maximumSlabThickness = new PrimaryState<double>(appSettings.SlabThicknessMaximum);

            _scrollEnable = new PrimaryState<bool>(appSettings.PSEnable);
            _scrollMode = new PrimaryState<ScrollMode>(appSettings.PSMode);
            _scrollInteractionMode = new PrimaryState<ScrollInteractionMode>(appSettings.PSActivation);
            _scrollInteractionDirection = new PrimaryState<ScrollDirection>(appSettings.PSOrientation);
            _scrollSpeedRegion = new PrimaryState<int>(appSettings.PSSpeedRegion);

            _showClippedVolumeBounds = new PrimaryState<bool>(true);
            _modeRequestedShowClippedVolumeBounds = new PrimaryState<bool?>();
            _clippedVolumeBounds = new PrimaryState<Bounds3>();

            // A new listener collection and handler delegate reconnect this instance to settings
            // changes, since a deserialized instance starts with neither.
            _listeners = new WeakPropertyChangedEventListeners();
            _applicationChangedHandler = Application_PropertyChanged;
            _listeners.AddListener(appSettings, _applicationChangedHandler);

            _previousSequence = new WeakReference(null);

            // The LUT is a data member, so a stored LUT is kept; a missing state or value is
            // replaced with a linear interactive LUT.
            if (_lut == null) _lut = new PrimaryState<Lut>();
            if (_lut.Value == null) _lut.Value = new Lut(4000, 1000, LutType.Interactive.ToString(), new LutShapeLinear(), LutType.Interactive);
        }
        #endregion
        /// <summary>
        /// Created for each non-null sequence in SequencePropertyChanged and set to null when the
        /// previous sequence is unhooked.
        /// </summary>
        WeakCollectionChangedEventListeners _collectionlisteners;
        EventHandler<PropertyChangedEventArgs> _applicationChangedHandler;
        /// <summary>
        /// These delegates are kept in fields, so they stay reachable for the lifetime of this
        /// context.
        /// </summary>
        EventHandler<NotifyCollectionChangedEventArgs> _collectionChangedHandler;

        /// <summary>
        /// Copies ApplicationSettings changes into this context by property name and ignores names
        /// not listed here. Each branch reads the current value from ApplicationSettings.Instance
        /// rather than from the sender. The CrosshairLength and SprAutomaticallyCreateDerivedImages
        /// branches write static states shared by all instances.
        /// </summary>
        void Application_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CrosshairLength") //$NON-NLS-1$
            {
                _defaultCrosshairLength.Value = ApplicationSettings.Instance.CrosshairLength;
            }
            else if (e.PropertyName == "SprAutomaticallyCreateDerivedImages") //$NON-NLS-1$
            {
                _automaticallyCreateDerivedImages.Value = ApplicationSettings.Instance.SprAutomaticallyCreateDerivedImages;
            }
            else if (e.PropertyName == "AnnnotationsSettings") //$NON-NLS-1$
            {
                // The settings property is named AnnnotationsSettings in the code, and the
                // compared string must match that spelling exactly for annotation changes to be
                // picked up.
                InitAnnotationContext();
            }
            else if (e.PropertyName == "PSEnable") //$NON-NLS-1$
            {
                _scrollEnable.Value = ApplicationSettings.Instance.PSEnable;
            }
            else if (e.PropertyName == "PSMode") //$NON-NLS-1$
            {
                _scrollMode.Value = ApplicationSettings.Instance.PSMode;
            }
            else if (e.PropertyName == "PSActivation") //$NON-NLS-1$
            {
                _scrollInteractionMode.Value = ApplicationSettings.Instance.PSActivation;
            }
            else if (e.PropertyName == "PSOrientation") //$NON-NLS-1$
            {
                _scrollInteractionDirection.Value = ApplicationSettings.Instance.PSOrientation;
            }
            else if (e.PropertyName == "PSSpeedRegion") //$NON-NLS-1$
            {
                _scrollSpeedRegion.Value = ApplicationSettings.Instance.PSSpeedRegion;
            }
            else if (e.PropertyName == "OverlaysSettings") //$NON-NLS-1$
            {
                // Setting Value on the existing states lets current observers see the change. The
                // orientation font name, orientation font size info and scale edge are not
                // refreshed here.
                _fontName.Value = ApplicationSettings.Instance.OverlaysSettings.FontName;
                _maxFontSize.Value = ApplicationSettings.Instance.OverlaysSettings.MaxFontSize;
                _minFontSize.Value = ApplicationSettings.Instance.OverlaysSettings.MinFontSize;
                _showScaleIndicatorOverlay.Value = ApplicationSettings.Instance.OverlaysSettings.ShowScale;
                _showMGNavigationIndicator.Value = ApplicationSettings.Instance.OverlaysSettings.ShowMGNavigationIndicator;
                _showAnnotationOverlay.Value = ApplicationSettings.Instance.OverlaysSettings.ShowAnnotations;
                _viewportSizeFull.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportSizeFull;
                _viewportSizeMinimum.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportSizeMinimum;
                _viewportPercentage.Value = ApplicationSettings.Instance.OverlaysSettings.ImageViewportPercentage;
                _orientationPercentage.Value = ApplicationSettings.Instance.OverlaysSettings.OrientationPercentage;
                _textOverlaysColor.Value = ApplicationSettings.Instance.OverlaysSettings.TextOverlaysColor;
            }
            else if (e.PropertyName == "TextOverlaysModeSettings") //$NON-NLS-1$
            {
                // Sets the general text mode, replacing any per-modality mode until
                // UpdateTextOverlaysMode runs again.
                _textOverlaysMode.Value = ApplicationSettings.Instance.TextOverlaysModeSettings.TextMode;
            }
        }

        /// <summary>
        /// Loads annotation settings into this context. Style values are copied into the existing
        /// style object, and spine label defaults are cast into the label enums, so both objects
        /// keep their identity. The measurement, cursor and autosave properties, and the shared
        /// static for derived images, get new state objects instead, so a reference taken before a
        /// settings change is a different object afterwards.
        /// </summary>
        void InitAnnotationContext()
        {
            ApplicationSettings appSettings = ApplicationSettings.Instance;

            // This object is built only to derive the styles from the style settings and thickness
            // sensitivity; its values are copied below.
            var contextAnnotationStyle = new ContextAnnotationStyle(
                appSettings.AnnnotationsSettings.StyleSettings,
                appSettings.AnnnotationsSettings.ThicknessSensitivity);

            _contextAnnotationStyle.DistanceStyle.Value = contextAnnotationStyle.DistanceStyle.Value;
            _contextAnnotationStyle.AngleStyle.Value = contextAnnotationStyle.AngleStyle.Value;
            _contextAnnotationStyle.CobbAngleStyle.Value = contextAnnotationStyle.CobbAngleStyle.Value;
            _contextAnnotationStyle.EllipseRoiStyle.Value = contextAnnotationStyle.EllipseRoiStyle.Value;
            _contextAnnotationStyle.PointAnalysisStyle.Value = contextAnnotationStyle.PointAnalysisStyle.Value;
            _contextAnnotationStyle.ArrowStyle.Value = contextAnnotationStyle.ArrowStyle.Value;
            _contextAnnotationStyle.TextStyle.Value = contextAnnotationStyle.TextStyle.Value;
            _contextAnnotationStyle.VertebraLabelStyle.Value = contextAnnotationStyle.VertebraLabelStyle.Value;
            _contextAnnotationStyle.DiscLabelStyle.Value = contextAnnotationStyle.DiscLabelStyle.Value;
            _contextAnnotationStyle.EllipseWithTextStyle.Value = contextAnnotationStyle.EllipseWithTextStyle.Value;

            _contextSpineLabel.ContextSpineLabelDefaults.VertebraResetLabelOnViewportChange.Value = appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeResetLabelOnViewportChange;
            // The settings values are cast to VertebraLabel, DiscLabel, SpineLabelDirection and
            // SpineLabelRegion. An enum cast does not check that the number names a defined
            // member.
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraNextLabelForReset.Value = (VertebraLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraNextLabelForReset;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraDirectionForReset.Value = (SpineLabelDirection)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeDirectionForReset;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscResetLabelOnViewportChange.Value = appSettings.AnnnotationsSettings.SpineLabelSettings.DiscResetLabelOnViewportChange;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscNextLabelForReset.Value = (DiscLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscNextLabelForReset;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscDirectionForReset.Value = (SpineLabelDirection)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscDirectionForReset;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraDefaultRegion.Value = (SpineLabelRegion)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeDefaultRegion;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscDefaultRegion.Value = (SpineLabelRegion)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscDefaultRegion;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraCervicalDirection.Value = (SpineLabelDirection)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeCervicalDirection;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraThoracicDirection.Value = (SpineLabelDirection)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeThoracicDirection;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraLumbarDirection.Value = (SpineLabelDirection)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeLumbarDirection;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscCervicalDirection.Value = (SpineLabelDirection)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscCervicalDirection;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscThoracicDirection.Value = (SpineLabelDirection)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscThoracicDirection;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscLumbarDirection.Value = (SpineLabelDirection)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscLumbarDirection;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraCervicalFootToHeadNextLabel.Value = (VertebraLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraCervicalFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraCervicalHeadToFootNextLabel.Value = (VertebraLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraCervicalHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraThoracicFootToHeadNextLabel.Value = (VertebraLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeThoracicFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraThoracicHeadToFootNextLabel.Value = (VertebraLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeThoracicHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraLumbarFootToHeadNextLabel.Value = (VertebraLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeLumbarFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.VertebraLumbarHeadToFootNextLabel.Value = (VertebraLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.VertebraeLumbarHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscCervicalFootToHeadNextLabel.Value = (DiscLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscCervicalFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscCervicalHeadToFootNextLabel.Value = (DiscLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscCervicalHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscThoracicFootToHeadNextLabel.Value = (DiscLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscThoracicFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscThoracicHeadToFootNextLabel.Value = (DiscLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscThoracicHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscLumbarFootToHeadNextLabel.Value = (DiscLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscLumbarFootToHeadNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DiscLumbarHeadToFootNextLabel.Value = (DiscLabel)appSettings.AnnnotationsSettings.SpineLabelSettings.DiscLumbarHeadToFootNextLabel;
            _contextSpineLabel.ContextSpineLabelDefaults.DoCycleLabels.Value = appSettings.AnnnotationsSettings.SpineLabelSettings.DoCycleLabels;

            MeasurementUnits = new ReadWriteState<AnnotationMeasurementUnits>(appSettings.AnnnotationsSettings.MeasurementUnits);
            MeasurementPrecision = new ReadWriteState<int>(appSettings.AnnnotationsSettings.MeasurementPrecision);
            AnnotationHandleRadius = new ReadWriteState<int>(appSettings.AnnnotationsSettings.HandleRadius);
            DefaultCalloutDistance = new ReadWriteState<int>(appSettings.AnnnotationsSettings.TextLabelDistance);
            AnnotationCursor = new ReadWriteState<AnnotationCursorSetting>(appSettings.AnnnotationsSettings.CursorSetting);
            AutosaveAnnotationForAlreadyReportedStudiesOnCloseStudy =
                new ReadWriteState<bool>(appSettings.AnnnotationsSettings.AutosaveAnnotationForAlreadyReportedStudies);

            // This replaces the static state shared by all instances, so a call on any context
            // changes what AutomaticallyCreateDerivedImages returns on every context.
            _automaticallyCreateDerivedImages = new ReadWriteState<bool>(ApplicationSettings.Instance.SprAutomaticallyCreateDerivedImages);
        }

        /// <summary>
        /// Asks the current user whether the ModPermAnnot activity is allowed for the sequence's
        /// study. Sequence.Value must be set.
        /// </summary>
        bool IsUserAllowedToEditPersistentAnnotations()
        {
            IUser currentUser = ContextApplication.Instance.CurrentUser;
            return currentUser.IsActivityAllowed(Sequence.Value.Study, "ModPermAnnot");
        }

        /// <summary>
        /// Persistent annotations are prohibited only in a web session with automatic derived
        /// images off: web true with derived false gives false, while web true with derived true,
        /// or web false, gives true. The IsWebSession application property must hold a bool,
        /// because unboxing a missing or null value throws.
        /// </summary>
        bool IsUserAllowedToUsePersistentAnnotationsInHRSD()
        {
            bool isWebSession = (bool)Application.Current.Properties["IsWebSession"];
            bool currentSettingSaveDerived = AutomaticallyCreateDerivedImages.Value;
            bool prohibitsSavingAnnotations = isWebSession && !currentSettingSaveDerived;
            return !prohibitsSavingAnnotations;
        }

        bool IsSaveKeyViewAvailableInHRSD()
        {
            return true;
        }

        bool IsSaveDerivedViewAvailableInHRSD()
        {
            return true;
        }

        /// <summary>
        /// The same permission query for the SaveDerivImg activity.
        /// </summary>
        bool IsUserAllowedToSaveDerivedImage()
        {
            IUser currentUser = ContextApplication.Instance.CurrentUser;
            return currentUser.IsActivityAllowed(Sequence.Value.Study, "SaveDerivImg");
        }

        /// <summary>
        /// True when the DBT_SLABBING feature is available to the application.
        /// </summary>
        bool IsDBTSlabbingLicenceValid()
        {
            return ContextApplication.Instance.IsFeatureAvailable(AvailableFeatures.DBT_SLABBING);
        }

        /// <summary>
        /// Calling this attempts a lock on the study, which is why IsTemporaryForced calls it last.
        /// </summary>
        bool TryToLockStudyForWriting()
        {
            return Sequence.Value.Study.TryLockStudy();
        }

        /// <summary>
        /// Missing sequence state, sequence or study counts as false.
        /// </summary>
        bool IsStudyPgp()
        {
            bool isPgp = false;
            if (Sequence != null && Sequence.Value != null && Sequence.Value.Study != null)
            {
                isPgp = Sequence.Value.Study.IsPgpOrMaster;
            }
            return isPgp;
        }

        /// <summary>
        /// Chooses the text mode and the per-position font sizes from the modality of the
        /// sequence's first image. With no sequence or no images nothing changes, so the GENERAL
        /// values or the previous sequence's values remain.
        /// </summary>
        void UpdateTextOverlaysMode()
        {
            if (_sequence != null && _sequence.Value != null && _sequence.Value.Images != null && _sequence.Value.Images.Count > 0)
            {
                _textOverlaysMode.Value = ApplicationSettings.Instance.TextOverlaysModeSettings.GetTextModePerModality(_sequence.Value.Images[0].ImageModality);

                IDictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> textOverlaysFontSize;
                textOverlaysFontSize = ApplicationSettings.Instance.TextOverlaysModeSettings.GetTextFontSizePerModality(_sequence.Value.Images[0].ImageModality);
                ICollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> keyvalueredictionary = textOverlaysFontSize;
                // Sets the Value of the existing state object, so listeners attached to
                // TextOverlaysFontSizeInfo are notified.
                _textOverlaysFontSizeInfo.Value = new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(keyvalueredictionary);
            }
        }

        /// <summary>
        /// Eight positions, each given the same size values. This is used only as the initial font
        /// size state in InitializeSpr, before the GENERAL settings replace it. Static initializers
        /// finish before any instance is constructed, so the field's place at the end of the class
        /// does not matter.
        /// </summary>
        static ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>> defaultFontSizeInfo =
                     new ImmutableCollection<KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>>(
                     new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>[] 
                            {
                                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Top_Left, new TextOverlaysFontSizeMinMax(10, 10, 0)),
                                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Top_Center, new TextOverlaysFontSizeMinMax(10, 10, 0)),
                                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Top_Right, new TextOverlaysFontSizeMinMax(10, 10, 0)),
                                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Center_Left, new TextOverlaysFontSizeMinMax(10, 10, 0)),
                                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Center_Right, new TextOverlaysFontSizeMinMax(10, 10, 0)),
                                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Bottom_Left, new TextOverlaysFontSizeMinMax(10, 10, 0)),
                                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Bottom_Center, new TextOverlaysFontSizeMinMax(10, 10, 0)),
                                new KeyValuePair<TextOverlaysPosition, TextOverlaysFontSizeMinMax>(TextOverlaysPosition.Bottom_Right, new TextOverlaysFontSizeMinMax(10, 10, 0))
                            }
                     );
    }
}
