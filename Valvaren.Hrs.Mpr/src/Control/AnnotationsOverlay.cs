/*
 * Draws and edits annotations on a slice view of the volume. It extends the shared annotation
 * overlay with this view's annotation plane, which comes from the view-to-patient transform and
 * the volume's outline in the view. It builds one widget per annotation kind, each on its own
 * proxy, and adds extra editing message handlers. Click-creation is allowed only inside slightly
 * inflated volume bounds, except for text. When a context style of one kind changes, the new style
 * is pushed onto the focused annotation. The constructor subscribes those style listeners and
 * Dispose removes the same delegate instances, so the two must stay paired.
 */
namespace Valvaren.Hrs.Mpr.Control
{
    using System;
    using System.Collections.Immutable;
    using System.ComponentModel;
    using System.ServiceModel;
    using Framework.Cache;
    using Framework.Control;
    using Common.Control;
    using Framework.Primitives;
    using Logging;
    using Framework.Message;
    using Framework.Services;
    using Common.Model;
    using PresentationModel.Messages;
    using Common.Message;
    using Valvaren.Hrs.DomainObjects.Annotations;
    using Common.Dictionary.Control;

    /// <summary>
    /// This control presentation handles
    /// drawing of annotations in the main 3D Viewport
    /// </summary>
    public class AnnotationsOverlay : Common.Control.AnnotationsOverlay
    {
        #region Private Fields

        // This class will implement the IDisposable pattern.
        private bool _disposed;

        // A click just on the volume's surface still counts as inside it.
        private const double _VolumeBoundsInflation = 1.0;

        /// <summary>
        /// Slab sampling, projection mode and rescale values are only stored here; they are handed
        /// to the ROI and point-analysis widgets, which read voxels through the render client.
        /// </summary>
        private readonly IReadOnlyState<SlabSampling> _slabSampling;
        private readonly IReadOnlyState<ProjectionMode> _projectionMode;
        private readonly IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;
        /// <summary>
        /// Render client passed to the measuring widgets and to the ROI transaction proxy.
        /// </summary>
        private readonly IRenderMprClient _volumeServices;
        private readonly IReadOnlyState<Configuration.AnnotationMeasurementUnits> _measurementUnits;
        /// <summary>
        /// Handle radius shared by every widget created in CreateWidgetForAnnotation.
        /// </summary>
        private readonly IReadOnlyState<int> _annotationHandleRadius;
        private readonly IReadOnlyState<int> _measurementPrecision;
        /// <summary>
        /// Volume data cookie handed to the widgets and proxies that read voxels, alongside the
        /// render client.
        /// </summary>
        private readonly IReadOnlyState<int> _volumeDataCookie;
        /// <summary>
        /// Ids of point analyses that are counted as new even when they were not created by the
        /// user; a null value counts as an empty list.
        /// </summary>
        private readonly IReadOnlyState<ImmutableCollection<Guid>> _validPointAnalyses;
        /// <summary>
        /// Volume bounds grown by _VolumeBoundsInflation; read on each creation check in
        /// CanCreateAnnotationForToolIdAtVolumePoint.
        /// </summary>
        private readonly IReadOnlyState<Bounds3> _slightlyInflatedVolumeBounds;
        /// <summary>
        /// Axis-aligned bounds of the volume outline in view space; given to the ellipse, arrow and
        /// text widgets as the constraint for their editable callouts.
        /// </summary>
        private readonly IReadOnlyState<Bounds2> _editableTextCalloutConstraintInView;
        /// <summary>
        /// Holds the ten style subscriptions made in the constructor; Dispose removes each one from
        /// it.
        /// </summary>
        private readonly WeakPropertyChangedEventListeners _propertyChangedListeners;

        /// <summary>
        /// One handler per style kind, kept in fields because Dispose must pass the very same
        /// delegate instance to RemoveListener that was added; a fresh lambda there would match
        /// nothing.
        /// </summary>
        private readonly EventHandler<PropertyChangedEventArgs> _angleStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _arrowStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _cobbAngleStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _distanceStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _ellipseRoiStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _ellipseStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _pointAnalysisStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _discSpineLabelStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _vertebraSpineLabelStyleHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _textStyleHandler;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Annotations of a slice view lie in the plane the view cuts through the volume, within
        /// the volume's outline in the view; the measuring ones read the voxels through the render
        /// client. The focused annotation takes the context's style of its kind.
        /// </summary>
        public AnnotationsOverlay(IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> patientToVolume, IReadOnlyState<Matrix44> volumeToPatient, IReadOnlyState<Matrix44> viewToVolume,
            IReadOnlyState<Matrix44> imageToView, IReadOnlyState<Bounds3> volumeBounds, IReadOnlyState<Polygon> volumeBoundsInView,
            IReadOnlyState<Guid> focusedAnnotationId, PresentationModel.IContextAnnotationStyle contextAnnotationStyle,
            PresentationModel.IContextSpineLabel contextSpineLabel, IReadOnlyState<int> measurementPrecision,
            PresentationModel.IViewContext viewContext, IReadOnlyState<SlabSampling> slabSampling,
            IReadOnlyState<ProjectionMode> projectionMode, IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept,
            IRenderMprClient volumeServices, DomainObjects.IVolume3d volume3D, IReadOnlyState<int> volumeDataCookie,
            IReadOnlyState<Configuration.AnnotationMeasurementUnits> measurementUnits, IReadOnlyState<bool> annotationsAreHistorical,
            IReadOnlyState<string> annotationsLastSavedBy, IReadOnlyState<string> annotationsLastSavedOn,
            IReadOnlyState<Configuration.AnnotationCursorSetting> annotationCursor, IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM, IReadOnlyState<int> defaultCalloutDistance, IReadOnlyState<bool> showAnnotationOverlay,
            IReadOnlyState<Framework.Presentation.ITextExtents> textExtents, IReadOnlyState<ImmutableCollection<Guid>> validPointAnalyses)
            : base(viewToPatient, patientToView, patientToVolume, volumeToPatient, imageToView,
                new Common.Cache.DerivedAnnotationPlane(viewToPatient, volumeBoundsInView), AnnotationPlacementContext.MPR,
                volumeBoundsInView, focusedAnnotationId, contextAnnotationStyle, contextSpineLabel, volume3D, pixelsPerMM,
                defaultCalloutDistance, showAnnotationOverlay, textExtents)
        {
            _slabSampling = slabSampling;
            _projectionMode = projectionMode;
            _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            _volumeServices = volumeServices;
            _measurementUnits = measurementUnits;
            _annotationHandleRadius = annotationHandleRadius;
            _measurementPrecision = measurementPrecision;
            _volumeDataCookie = volumeDataCookie;
            _validPointAnalyses = validPointAnalyses;
            // A derived state, so it follows later changes to volumeBounds rather than freezing
            // the bounds known at construction.
            _slightlyInflatedVolumeBounds = volumeBounds.Derived(bounds => bounds.Inflated(_VolumeBoundsInflation));
            // An invalid outline polygon gives an empty default Bounds2 instead of bounds built
            // from its points, so callouts get no usable area until the outline becomes valid.
            _editableTextCalloutConstraintInView = volumeBoundsInView.Derived(bounds => bounds.Valid ? new Bounds2(bounds.Points) : new Bounds2());

            // The style context is captured once. Each handler reads .Value only when its event
            // fires, so the focused annotation always receives the current style, not the one seen
            // at construction.
            var styles = ContextAnnotationStyle;
            _angleStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<Angle>(a => a.WithAngleStyle(styles.AngleStyle.Value));
            _arrowStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<Arrow>(a => a.WithArrowStyle(styles.ArrowStyle.Value));
            // Cobb angles, both spine label kinds and text take their style through
            // WithCommonStyle. The other kinds have dedicated With...Style methods.
            _cobbAngleStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<CobbAngle>(a => a.WithCommonStyle(styles.CobbAngleStyle.Value));
            _distanceStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<Distance>(a => a.WithDistanceStyle(styles.DistanceStyle.Value));
            _ellipseRoiStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<EllipseROI>(a => a.WithEllipseRoiStyle(styles.EllipseRoiStyle.Value));
            // Plain ellipses take the EllipseWithTextStyle property, not a property named for
            // Ellipse alone.
            _ellipseStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<Ellipse>(a => a.WithEllipseStyle(styles.EllipseWithTextStyle.Value));
            _pointAnalysisStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<PointAnalysis>(a => a.WithPointAnalysisStyle(styles.PointAnalysisStyle.Value));
            _discSpineLabelStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<DiscSpineLabel>(a => a.WithCommonStyle(styles.DiscLabelStyle.Value));
            _vertebraSpineLabelStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<VertebraSpineLabel>(a => a.WithCommonStyle(styles.VertebraLabelStyle.Value));
            _textStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<Text>(a => a.WithCommonStyle(styles.TextStyle.Value));

            // Each style property gets exactly one handler, and each handler touches only a
            // focused annotation of its own type. For example, changing ArrowStyle leaves a
            // focused Distance unchanged.
            _propertyChangedListeners = new WeakPropertyChangedEventListeners();
            _propertyChangedListeners.AddListener(styles.AngleStyle, _angleStyleHandler);
            _propertyChangedListeners.AddListener(styles.ArrowStyle, _arrowStyleHandler);
            _propertyChangedListeners.AddListener(styles.CobbAngleStyle, _cobbAngleStyleHandler);
            _propertyChangedListeners.AddListener(styles.DistanceStyle, _distanceStyleHandler);
            _propertyChangedListeners.AddListener(styles.EllipseRoiStyle, _ellipseRoiStyleHandler);
            _propertyChangedListeners.AddListener(styles.EllipseWithTextStyle, _ellipseStyleHandler);
            _propertyChangedListeners.AddListener(styles.PointAnalysisStyle, _pointAnalysisStyleHandler);
            _propertyChangedListeners.AddListener(styles.DiscLabelStyle, _discSpineLabelStyleHandler);
            _propertyChangedListeners.AddListener(styles.VertebraLabelStyle, _vertebraSpineLabelStyleHandler);
            _propertyChangedListeners.AddListener(styles.TextStyle, _textStyleHandler);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Attaches the annotation editing tool message handlers.
        /// </summary>
        public override void AttachAnnotationEditingMessageHandlers(MessageReceiver messageReceiver, IMessageFilter messageFilter)
        {
            // The base handlers are registered first. Only the MPR-specific messages are added
            // after them.
            base.AttachAnnotationEditingMessageHandlers(messageReceiver, messageFilter);
            messageReceiver.AddMessageHandler<SetAngleAnnotationVertexMessage>(messageFilter, SetAngleAnnotationVertexHandler);
            messageReceiver.AddMessageHandler<SetCobbAngleAnnotationHandleMessage>(messageFilter, SetCobbAngleAnnotationHandleHandler);
            messageReceiver.AddMessageHandler<SetEllipseAnnotationMessage>(messageFilter, SetEllipseAnnotationHandler);
            messageReceiver.AddMessageHandler<SetEllipseRoiAnnotationMessage>(messageFilter, SetEllipseRoiAnnotationHandler);
            // Start of a scroll goes to the inherited implied-end handler, so an annotation being
            // edited is treated as finished when the user begins scrolling.
            messageReceiver.AddMessageHandler<ScrollInitiatedMessage>(messageFilter, ImpliedEndAnnotationEditingMessageHandler);
        }

        #endregion Public Methods

        #region Public Handlers

        /// <summary>
        /// Hands the message to the base AnnotationMessageHandler with the angle widget type. The
        /// lambda only runs on a widget of that type, and then moves the given vertex.
        /// </summary>
        public void SetAngleAnnotationVertexHandler(SetAngleAnnotationVertexMessage message)
        {
            AnnotationMessageHandler<SetAngleAnnotationVertexMessage, AngleAnnotationOverlayWidget>(message, (widget, msg) =>
            {
                widget.OnSetAngleAnnotationVertex(msg.Vertex);
            });
        }

        /// <summary>
        /// Same routing as the angle handler, but for Cobb angle widgets. The message's point and
        /// location are passed through to the widget.
        /// </summary>
        public void SetCobbAngleAnnotationHandleHandler(SetCobbAngleAnnotationHandleMessage message)
        {
            AnnotationMessageHandler<SetCobbAngleAnnotationHandleMessage, CobbAngleAnnotationOverlayWidget>(message, (widget, msg) =>
            {
                widget.OnSetCobbAngleAnnotationHandle(message.Point, message.Location);
            });
        }

        /// <summary>
        /// Routes a whole replacement ellipse from the message to an ellipse widget.
        /// </summary>
        public void SetEllipseAnnotationHandler(SetEllipseAnnotationMessage message)
        {
            AnnotationMessageHandler<SetEllipseAnnotationMessage, EllipseAnnotationOverlayWidget>(message, (widget, msg) =>
            {
                widget.OnSetEllipseAnnotation(message.EllipseAnnotation);
            });
        }

        /// <summary>
        /// Routes a whole replacement ellipse ROI from the message to an ROI widget, whose proxy
        /// then works with the voxel data.
        /// </summary>
        public void SetEllipseRoiAnnotationHandler(SetEllipseRoiAnnotationMessage message)
        {
            AnnotationMessageHandler<SetEllipseRoiAnnotationMessage, EllipseRoiAnnotationOverlayWidget>(message, (widget, msg) =>
            {
                widget.OnSetEllipseRoiAnnotation(message.EllipseRoiAnnotation);
            });
        }

        #endregion Public Handlers

        #region Protected Methods

        /// <summary>
        /// Picks a widget by runtime type, testing kinds in a fixed order; the first match wins.
        /// Distance, ellipse ROI, angle and Cobb angle wrap the base CreateAnnotationProxy in a
        /// kind-specific transaction proxy. The other kinds use CreateTransactionalAnnotationProxy
        /// directly. Ellipse, arrow and text widgets also take SetTextFocus and grab the keyboard
        /// as soon as they are made.
        /// </summary>
        protected override IAnnotationOverlayWidget CreateWidgetForAnnotation(Annotation annotation, bool userCreated)
        {
            IAnnotationOverlayWidget widget = null;

            // Distance is tested with as and a null check; the later branches use is followed by a
            // cast, with the same result.
            var distance = annotation as Distance;
            if (distance != null)
            {
                // The distance widget also gets the measurement units and precision states for its
                // readout.
                var annotationProxy = new Common.Control.Helpers.DistanceAnnotationTransactionProxy(CreateAnnotationProxy(distance));
                widget = new DistanceAnnotationOverlayWidget(distance.Id, annotationProxy, _annotationHandleRadius,
                    PixelsPerMM, PatientToView, ViewToPatient, CreateAnnotationIsViewable(annotationProxy),
                    FocusedAnnotationId, TextExtents, _measurementUnits, _measurementPrecision, this, MessageSourceCreator);
            }
            else if (annotation is Ellipse)
            {
                var annotationProxy = CreateTransactionalAnnotationProxy((Ellipse)annotation);
                // The wrapper state is derived from the proxy, so the widget's model follows every
                // edit made through the proxy.
                var annotationModel = annotationProxy.Derived(currentAnnotation => new EllipseWrapper(currentAnnotation));

                widget = new EllipseAnnotationOverlayWidget((Guid)annotation.Id, annotationProxy, annotationModel, _annotationHandleRadius,
                    PixelsPerMM, PatientToView, ViewToPatient, CreateAnnotationIsViewable(annotationModel),
                    FocusedAnnotationId, TextExtents, _editableTextCalloutConstraintInView, Volume3D, SetTextFocus, this, MessageSourceCreator);

                // Capturing the keyboard right away lets the user type the ellipse's text without
                // clicking it first.
                SetTextFocus(true);
            }
            else if (annotation is EllipseROI)
            {
                // Unlike the other proxies, the ROI proxy needs both volume transforms, the
                // rescale values, the render client and the data cookie. This lets it reach the
                // voxel data while an edit is in progress.
                var transactionProxy = new Common.Control.Helpers.EllipseRoiAnnotationTransactionProxy(CreateAnnotationProxy(((EllipseROI)annotation)), VolumeToPatient, PatientToVolume,
                    _rescaleSlopeAndIntercept, _volumeServices, _volumeDataCookie);
                var annotationModel = transactionProxy.Derived(currentAnnotation => new EllipseRoiWrapper(currentAnnotation));
                widget = new EllipseRoiAnnotationOverlayWidget((Guid)annotation.Id, transactionProxy, annotationModel, _annotationHandleRadius,
                    PixelsPerMM, PatientToView, ViewToPatient, VolumeToPatient, PatientToVolume, CreateAnnotationIsViewable(annotationModel),
                    _slabSampling, _projectionMode, _rescaleSlopeAndIntercept, _volumeServices, _volumeDataCookie,
                    FocusedAnnotationId, TextExtents, _measurementUnits, this, MessageSourceCreator);
            }
            else if (annotation is Arrow)
            {
                var annotationProxy = CreateTransactionalAnnotationProxy((Arrow)annotation);
                // The arrow widget is the only one that also gets ImageToView. It is a constrained
                // variant, and its callout is limited by _editableTextCalloutConstraintInView.
                widget = new ConstrainedArrowAnnotationOverlayWidget((Guid)annotation.Id, annotationProxy, _annotationHandleRadius,
                    PixelsPerMM, PatientToView, ViewToPatient, ImageToView, CreateAnnotationIsViewable(annotationProxy),
                    FocusedAnnotationId, TextExtents, _editableTextCalloutConstraintInView, Volume3D, SetTextFocus, this, MessageSourceCreator);
                SetTextFocus(true);
            }
            else if (annotation is Text)
            {
                // The editable text is built from the annotation's current text, with userCreated
                // passed through to SelectAllText.
                EditableText editableText = EditableText.SelectAllText(((Text)annotation).Text, userCreated);
                var annotationProxy = CreateTransactionalAnnotationProxy((Text)annotation);
                widget = new TextAnnotationOverlayWidget((Guid)annotation.Id, annotationProxy, _annotationHandleRadius, PixelsPerMM, PatientToView, ViewToPatient,
                    CreateAnnotationIsViewable(annotationProxy), editableText, FocusedAnnotationId, TextExtents, _editableTextCalloutConstraintInView, Volume3D, SetTextFocus, this, MessageSourceCreator);
                SetTextFocus(true);
            }
            else if (annotation is Angle)
            {
                var annotationProxy = new Common.Control.Helpers.AngleAnnotationTransactionProxy(CreateAnnotationProxy(annotation as Angle));
                // The angle widget gets the volume outline in view and the full Annotations
                // collection. The Cobb angle widget gets the outline and Volume3D instead.
                widget = new AngleAnnotationOverlayWidget((Guid)annotation.Id, annotationProxy, _annotationHandleRadius, PixelsPerMM, PatientToView, ViewToPatient,
                    CreateAnnotationIsViewable(annotationProxy), VolumeBoundsInView, FocusedAnnotationId, TextExtents, _measurementPrecision, Annotations, this, MessageSourceCreator);
            }
            else if (annotation is CobbAngle)
            {
                var annotationProxy = new Common.Control.Helpers.CobbAngleAnnotationTransactionProxy(CreateAnnotationProxy(annotation as CobbAngle));
                widget = new CobbAngleAnnotationOverlayWidget((Guid)annotation.Id, annotationProxy, _annotationHandleRadius, PixelsPerMM, PatientToView, ViewToPatient,
                    CreateAnnotationIsViewable(annotationProxy), VolumeBoundsInView, FocusedAnnotationId, TextExtents, _measurementPrecision, Volume3D, this, MessageSourceCreator);
            }
            else if (annotation is PointAnalysis)
            {
                // A point analysis counts as new if the user just made it, or if its id is in the
                // valid list. For example, a loaded analysis whose id is in the list gives true.
                // The same analysis with a null list gives false.
                var isNewAnnotation = userCreated || (null != _validPointAnalyses.Value && _validPointAnalyses.Value.Contains((Guid)annotation.Id));
                var annotationProxy = CreateTransactionalAnnotationProxy((PointAnalysis)annotation);
                // The point widget gets the three volume-related transforms plus ImageToView, and
                // the full set of voxel-reading inputs.
                widget = new PointAnnotationOverlayWidget((Guid)annotation.Id, annotationProxy, _annotationHandleRadius,
                    PixelsPerMM, PatientToView, ViewToPatient, PatientToVolume, ImageToView, VolumeToPatient, CreateAnnotationIsViewable(annotationProxy),
                    _slabSampling, _projectionMode, _rescaleSlopeAndIntercept, _volumeServices, _volumeDataCookie,
                    FocusedAnnotationId, TextExtents, isNewAnnotation, this, MessageSourceCreator);
            }
            else if (annotation is VertebraSpineLabel)
            {
                // The cast through object lets the compiler accept the conversion to the generic
                // spine label type. It is checked at run time and throws InvalidCastException if
                // the object is not a SpineLabel<VertebraLabel>.
                var annotationProxy = CreateTransactionalAnnotationProxy<SpineLabel<VertebraLabel>>((SpineLabel<VertebraLabel>)(object)annotation);
                widget = new VertebraSpineLabelAnnotationOverlayWidget(((VertebraSpineLabel)annotation).Id, annotationProxy, _annotationHandleRadius,
                    PixelsPerMM, PatientToView, ViewToPatient, CreateAnnotationIsViewable(annotationProxy),
                    FocusedAnnotationId, TextExtents, this, MessageSourceCreator);
            }
            else if (annotation is DiscSpineLabel)
            {
                // Same pattern as the vertebra branch, with DiscLabel as the type argument.
                var annotationProxy = CreateTransactionalAnnotationProxy<SpineLabel<DiscLabel>>((SpineLabel<DiscLabel>)(object)annotation);
                widget = new DiscSpineLabelAnnotationOverlayWidget(((DiscSpineLabel)annotation).Id, annotationProxy, _annotationHandleRadius,
                    PixelsPerMM, PatientToView, ViewToPatient, CreateAnnotationIsViewable(annotationProxy),
                    FocusedAnnotationId, TextExtents, this, MessageSourceCreator);
            }

            // Null when no branch matched, so an annotation of any other kind gets no widget here.
            return widget;
        }

        /// <summary>
        /// Indicates whether this tool can click to create an annotation at the specified point in volume space.
        /// </summary>
        /// <remarks>A tool can create an annotation if any part of the marker would function at that insertion
        /// point.</remarks>
        /// <param name="tool">The tool.</param>
        /// <param name="pointInVolume">The point in volume coordinates.</param>
        /// <returns>True if the tool can be used in the specified volume point.</returns>
        protected override bool CanCreateAnnotationForToolIdAtVolumePoint(ToolId tool, Vector3 pointInVolume)
        {
            if (tool == ToolIds.CreateTextAnnotation)
            {
                return true;   // text markers do not show a marker, so creation is OK anywhere
            }
            else
            {
                // Every tool other than text needs the point inside the inflated bounds. The
                // bounds are read at call time, so they match the volume currently loaded.
                return _slightlyInflatedVolumeBounds.Value.Contains(pointInVolume);
            }
        }

        /// <summary>
        /// This method is called when the control needs to be disposed of.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes the listener removal run at most once. A finalizer-style call with
            // disposing false only sets the flag.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Each removal uses the same property and delegate pair that the constructor
                    // added.
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.AngleStyle, _angleStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.ArrowStyle, _arrowStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.CobbAngleStyle, _cobbAngleStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.DistanceStyle, _distanceStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.EllipseRoiStyle, _ellipseRoiStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.EllipseWithTextStyle, _ellipseStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.PointAnalysisStyle, _pointAnalysisStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.DiscLabelStyle, _discSpineLabelStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.VertebraLabelStyle, _vertebraSpineLabelStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.TextStyle, _textStyleHandler);
                }

                // Indicate that the instance has been disposed.
                _disposed = true;
            }

            // The base is disposed on every call, including repeated ones after _disposed is
            // already set.
            base.Dispose(disposing);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Every widget in this class gets its visibility state from the base overload, with false
        /// as the second argument.
        /// </summary>
        private IReadOnlyState<bool> CreateAnnotationIsViewable<T>(IReadOnlyState<T> annotation) where T : Annotation
        {
            return CreateAnnotationIsViewable(annotation, false);
        }

        /// <summary>
        /// Sets whether we have a need to keyboard focus.
        /// </summary>
        /// <param name="focus">if set to <c>true</c> [focus].</param>
        private void SetTextFocus(bool focus)
        {
            // Widgets call this with true to take keyboard input for text entry, and with false to
            // hand it back. CreateWidgetForAnnotation also calls it with true for ellipse, arrow
            // and text.
            if (focus)
            {
                SetCapture(Framework.Control.Overlay.InputDevices.Keyboard);
            }
            else
            {
                ReleaseCapture(Framework.Control.Overlay.InputDevices.Keyboard);
            }
        }
        #endregion Private Methods
    }
}
