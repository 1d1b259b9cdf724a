using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// The annotations of one view: a widget for each annotation of the volume (the MPR, SPR and
    /// VR overlays say which widget), drawn together, hit-tested for the editing tools, and the
    /// target of the annotation editing messages, which go to the widget of their annotation. A
    /// click of a create tool, where the view allows it, adds an annotation of its kind.
    /// </summary>
    public abstract class AnnotationsOverlay : Overlay, ICommonAnnotationState
    {
        /// <summary>A click of one of these makes a new annotation of its kind.</summary>
        private static readonly Tool[] _CreateTools =
        {
            CommonTools.CreateAngleAnnotation,
            CommonTools.CreateArrowAnnotation,
            CommonTools.CreateArrowAnnotationOverlapping,
            CommonTools.CreateCobbAngleAnnotation,
            CommonTools.CreateDistanceAnnotation,
            CommonTools.CreateEllipseAnnotation,
            CommonTools.CreateEllipseAnnotationOverlapping,
            CommonTools.CreateEllipseRoiAnnotation,
            CommonTools.CreatePointAnnotation,
            CommonTools.CreateVertebraSpineLabelAnnotation,
            CommonTools.CreateDiscSpineLabelAnnotation,
            CommonTools.CreateTextAnnotation
        };

        // The editing tools come first, so they rank above the create tools where a command binds both.
        private static readonly Tool[] _Tools =
            new[] { CommonTools.EditAnnotation, CommonTools.EditAnnotationSelectAll }.Concat(_CreateTools).ToArray();

        private readonly Dictionary<Guid, IAnnotationOverlayWidget> _widgets = new Dictionary<Guid, IAnnotationOverlayWidget>();
        private readonly IPrimaryState<Annotation> _annotationUnderConstruction = new PrimaryState<Annotation>();
        private readonly IPrimaryState<long> _widgetsChanged = new PrimaryState<long>(0);
        private readonly IReadOnlyState<bool> _showAnnotationOverlay;
        private readonly IReadOnlyState<AnnotationPlane?> _annotationPlane;
        private readonly AnnotationPlacementContext _placementContext;
        private readonly IContextSpineLabel _contextSpineLabel;
        private readonly IReadOnlyState<int> _defaultCalloutDistance;
        private readonly WeakCollectionChangedEventListeners _collectionChangedListeners = new WeakCollectionChangedEventListeners();
        private readonly WeakPropertyChangedEventListeners _widgetListeners = new WeakPropertyChangedEventListeners();
        private readonly EventHandler<NotifyCollectionChangedEventArgs> _annotationsChangedHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _widgetChangedHandler;
        private bool _widgetsSynchronized;
        private bool _keyboardCaptured;
        private IAnnotationOverlayWidget _activeWidget;
        private ITool _activeTool;
        private bool _disposed;

        protected AnnotationsOverlay(
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> patientToVolume,
            IReadOnlyState<Matrix44> volumeToPatient,
            IReadOnlyState<Matrix44> imageToView,
            IReadOnlyState<AnnotationPlane?> annotationPlane,
            AnnotationPlacementContext placementContext,
            IReadOnlyState<Polygon> volumeBoundsInView,
            IReadOnlyState<Guid> focusedAnnotationId,
            IContextAnnotationStyle contextAnnotationStyle,
            IContextSpineLabel contextSpineLabel,
            IVolume3d volume3D,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<int> defaultCalloutDistance,
            IReadOnlyState<bool> showAnnotationOverlay,
            IReadOnlyState<ITextExtents> textExtents)
            : base(_Tools)
        {
            ViewToPatient = PreconditionHelper.CheckNotNull(viewToPatient, "viewToPatient");
            PatientToView = PreconditionHelper.CheckNotNull(patientToView, "patientToView");
            PatientToVolume = PreconditionHelper.CheckNotNull(patientToVolume, "patientToVolume");
            VolumeToPatient = PreconditionHelper.CheckNotNull(volumeToPatient, "volumeToPatient");
            ImageToView = PreconditionHelper.CheckNotNull(imageToView, "imageToView");
            _annotationPlane = PreconditionHelper.CheckNotNull(annotationPlane, "annotationPlane");
            _placementContext = placementContext;
            VolumeBoundsInView = PreconditionHelper.CheckNotNull(volumeBoundsInView, "volumeBoundsInView");
            FocusedAnnotationId = PreconditionHelper.CheckNotNull(focusedAnnotationId, "focusedAnnotationId");
            ContextAnnotationStyle = PreconditionHelper.CheckNotNull(contextAnnotationStyle, "contextAnnotationStyle");
            // The volume-rendered view places no spine labels and has none.
            _contextSpineLabel = contextSpineLabel;
            Volume3D = PreconditionHelper.CheckNotNull(volume3D, "volume3D");
            PixelsPerMM = PreconditionHelper.CheckNotNull(pixelsPerMM, "pixelsPerMM");
            _defaultCalloutDistance = PreconditionHelper.CheckNotNull(defaultCalloutDistance, "defaultCalloutDistance");
            _showAnnotationOverlay = PreconditionHelper.CheckNotNull(showAnnotationOverlay, "showAnnotationOverlay");
            TextExtents = PreconditionHelper.CheckNotNull(textExtents, "textExtents");

            _annotationsChangedHandler = (sender, e) => SynchronizeWidgets();
            _collectionChangedListeners.AddListener(Annotations, _annotationsChangedHandler);
            _widgetChangedHandler = (sender, e) => _widgetsChanged.Value++;

            AcceptInput("ShowAnnotationOverlay", _showAnnotationOverlay);
            AcceptInput("WidgetsChanged", _widgetsChanged);
        }

        #region Properties

        public IReadOnlyState<Polygon> VolumeBoundsInView { get; private set; }

        protected IReadOnlyState<Matrix44> ViewToPatient { get; private set; }
        protected IReadOnlyState<Matrix44> PatientToView { get; private set; }
        protected IReadOnlyState<Matrix44> PatientToVolume { get; private set; }
        protected IReadOnlyState<Matrix44> VolumeToPatient { get; private set; }
        protected IReadOnlyState<Matrix44> ImageToView { get; private set; }
        protected IReadOnlyState<Guid> FocusedAnnotationId { get; private set; }
        protected IReadOnlyState<double> PixelsPerMM { get; private set; }
        protected IReadOnlyState<ITextExtents> TextExtents { get; private set; }
        protected IVolume3d Volume3D { get; private set; }

        /// <summary>The styles the context gives each kind of annotation.</summary>
        protected IContextAnnotationStyle ContextAnnotationStyle { get; private set; }

        protected IObservableDictionary<Guid, Annotation> Annotations
        {
            get { return Volume3D.Annotations; }
        }

        #endregion Properties

        #region Message handlers

        /// <summary>
        /// The editing messages of every kind of annotation; each goes to the widget of its
        /// annotation if that widget takes it.
        /// </summary>
        public virtual void AttachAnnotationEditingMessageHandlers(MessageReceiver messageReceiver, IMessageFilter messageFilter)
        {
            messageReceiver.AddMessageHandler<MoveAnnotationMessage>(messageFilter, message =>
                AnnotationMessageHandler<MoveAnnotationMessage, AnnotationWithCalloutOverlayWidgetBase>(message, (widget, msg) => widget.OnMoveAnnotation(msg.LocationDeltaInPatient)));
            messageReceiver.AddMessageHandler<MoveAnnotationCalloutMessage>(messageFilter, message =>
                AnnotationMessageHandler<MoveAnnotationCalloutMessage, AnnotationWithCalloutOverlayWidgetBase>(message, (widget, msg) => widget.OnMoveAnnotationCallout(msg.LocationDeltaInPatient)));
            messageReceiver.AddMessageHandler<SetAnnotationStartMessage>(messageFilter, message =>
                AnnotationMessageHandler<SetAnnotationStartMessage, AnnotationWithCalloutOverlayWidgetBase>(message, (widget, msg) => widget.OnSetAnnotationStart(msg.Start)));
            messageReceiver.AddMessageHandler<SetAnnotationEndMessage>(messageFilter, message =>
                AnnotationMessageHandler<SetAnnotationEndMessage, AnnotationWithCalloutOverlayWidgetBase>(message, (widget, msg) => widget.OnSetAnnotationEnd(msg.End)));
            messageReceiver.AddMessageHandler<SetAnnotationTextMessage>(messageFilter, message =>
                AnnotationMessageHandler<SetAnnotationTextMessage, IEditableAnnotationOverlayWidget>(message, (widget, msg) => widget.OnSetAnnotationText(msg.NewText)));
            messageReceiver.AddMessageHandler<SetInsertionPointMessage>(messageFilter, message =>
                AnnotationMessageHandler<SetInsertionPointMessage, IEditableAnnotationOverlayWidget>(message, (widget, msg) => widget.OnSetInsertionPoint(msg.Point)));
            messageReceiver.AddMessageHandler<SetSelectedTextMessage>(messageFilter, message =>
                AnnotationMessageHandler<SetSelectedTextMessage, IEditableAnnotationOverlayWidget>(message, (widget, msg) => widget.OnSetSelectedText(msg.Range)));
            messageReceiver.AddMessageHandler<CutSelectedTextMessage>(messageFilter, message =>
                AnnotationMessageHandler<CutSelectedTextMessage, IEditableAnnotationOverlayWidget>(message, (widget, msg) => widget.OnCutSelectedText()));
            messageReceiver.AddMessageHandler<PasteSelectedTextMessage>(messageFilter, message =>
                AnnotationMessageHandler<PasteSelectedTextMessage, IEditableAnnotationOverlayWidget>(message, (widget, msg) => widget.OnPasteSelectedText(msg.PasteText)));
            messageReceiver.AddMessageHandler<SetAnnotationBeingEditedMessage>(messageFilter, message =>
                AnnotationMessageHandler<SetAnnotationBeingEditedMessage, IEditableAnnotationOverlayWidget>(message, (widget, msg) => widget.OnBeingEdited(msg.BeingEdited)));
            messageReceiver.AddMessageHandler<DeleteInProgressAnnotationMessage>(messageFilter, DeleteInProgressAnnotationHandler);
        }

        /// <summary>
        /// Another tool starting ends the text edit in progress: the widgets stop editing and the
        /// keyboard is let go.
        /// </summary>
        public void ImpliedEndAnnotationEditingMessageHandler(IMainMessage message)
        {
            foreach (var widget in _widgets.Values.Where(w => w.BeingEdited).OfType<IEditableAnnotationOverlayWidget>().ToList())
            {
                widget.OnBeingEdited(false);
            }

            ReleaseCapture(InputDevices.Keyboard);
        }

        /// <summary>The annotation being drawn is dropped, and its edit with it.</summary>
        public void DeleteInProgressAnnotationHandler(DeleteInProgressAnnotationMessage message)
        {
            if (_activeWidget != null && _activeWidget.Transaction != null && _activeWidget.Transaction.InTransaction)
            {
                _activeWidget.Transaction.CancelTransaction();
            }

            DropAnnotationUnderConstruction();
        }

        /// <summary>
        /// Passes the message to the widget of its annotation when that widget is a TWidget.
        /// </summary>
        protected void AnnotationMessageHandler<TMessage, TWidget>(TMessage message, Action<TWidget, TMessage> handler)
            where TMessage : AnnotationMessage
            where TWidget : class
        {
            SynchronizeWidgetsOnce();

            IAnnotationOverlayWidget widget;
            if (_widgets.TryGetValue(message.AnnotationId, out widget) && widget is TWidget)
            {
                handler((TWidget)widget, message);
            }
        }

        #endregion Message handlers

        #region Widgets

        protected abstract IAnnotationOverlayWidget CreateWidgetForAnnotation(Annotation annotation, bool userCreated);

        protected abstract bool CanCreateAnnotationForToolIdAtVolumePoint(ToolId tool, Vector3 pointInVolume);

        /// <summary>The annotation as it stands in the volume (or while it is drawn).</summary>
        protected IReadWriteState<T> CreateAnnotationProxy<T>(T annotation) where T : Annotation
        {
            return new AnnotationReadWriteStateProxy<T>(annotation.Id, Annotations, _annotationUnderConstruction);
        }

        /// <summary>The annotation's proxy whose edits go to the volume when their transaction completes.</summary>
        protected AnnotationTransactionProxy<T> CreateTransactionalAnnotationProxy<T>(T annotation) where T : Annotation
        {
            return new AnnotationTransactionProxy<T>(CreateAnnotationProxy(annotation));
        }

        /// <summary>
        /// The annotation shows while the overlay shows, it isn't deleted and it lies in this
        /// view's annotation plane (pointing the same way as well when asked).
        /// </summary>
        protected IReadOnlyState<bool> CreateAnnotationIsViewable<T>(IReadOnlyState<T> annotation, bool planesMustPointSameWayAsWellAsBeCoplanar) where T : Annotation
        {
            var inView = new IsAnnotationInView<T>(annotation, _annotationPlane, planesMustPointSameWayAsWellAsBeCoplanar, _placementContext);
            var notDeleted = annotation.Derived(a => a != null && !a.IsMarkedForDeletion);
            return new DerivedAggregator<bool>(_showAnnotationOverlay, inView, notDeleted).Derived(values => values.All(v => v));
        }

        /// <summary>The focused annotation, if it is a T, takes the style the context now gives.</summary>
        protected void ApplyStyleToFocusedAnnotation<T>(Func<T, T> withStyle) where T : Annotation
        {
            Annotation annotation;
            if (Annotations.TryGetValue(FocusedAnnotationId.Value, out annotation) && annotation is T)
            {
                var styled = withStyle((T)annotation);
                if (!styled.Equals<T>((T)annotation, 0.0))
                {
                    Annotations[annotation.Id] = styled;
                }
            }
        }

        private void SynchronizeWidgetsOnce()
        {
            if (!_widgetsSynchronized)
            {
                SynchronizeWidgets();
            }
        }

        /// <summary>
        /// A widget for each annotation of the volume that has none yet; the widgets of annotations
        /// gone from it are dropped.
        /// </summary>
        private void SynchronizeWidgets()
        {
            _widgetsSynchronized = true;

            // The annotation under construction is not in the volume yet and keeps its widget.
            var underConstruction = _annotationUnderConstruction.Value;
            foreach (var id in _widgets.Keys.Where(id => !Annotations.ContainsKey(id) && (underConstruction == null || underConstruction.Id != id)).ToList())
            {
                RemoveWidget(id);
            }

            foreach (var annotation in Annotations.Values.Where(a => !_widgets.ContainsKey(a.Id)).ToList())
            {
                AddWidget(annotation.Id, CreateWidgetForAnnotation(annotation, false));
            }

            _widgetsChanged.Value++;
        }

        private void AddWidget(Guid annotationId, IAnnotationOverlayWidget widget)
        {
            if (widget != null)
            {
                widget.MessageSourceCreator = MessageSourceCreator;
                _widgets.Add(annotationId, widget);
                _widgetListeners.AddListener(widget, _widgetChangedHandler);
            }
        }

        private void RemoveWidget(Guid annotationId)
        {
            _widgetListeners.RemoveListener(_widgets[annotationId], _widgetChangedHandler);
            _widgets.Remove(annotationId);
        }

        /// <summary>
        /// The new annotation is the one under construction (kept out of the volume, so its widget
        /// is made for a fresh annotation) and takes the focus; one still under construction is
        /// first forced to complete, or dropped.
        /// </summary>
        private IAnnotationOverlayWidget CreateAnnotation(Vector3 pointInPatient, ToolId tool)
        {
            var annotation = NewAnnotation(tool, pointInPatient);
            if (annotation == null)
            {
                return null;
            }

            EndConstruction(true);
            _annotationUnderConstruction.Value = annotation;
            var widget = CreateWidgetForAnnotation(annotation, true);
            AddWidget(annotation.Id, widget);
            MessageBroadcaster.Instance.Broadcast(new SetFocusedAnnotationMessage(CreateMessageSource(), annotation.Id));
            return widget;
        }

        /// <summary>
        /// The annotation under construction joins the volume's annotations (which finds its widget
        /// made) once its widget is complete (a widget without stages is, after its first drag);
        /// forced, an incomplete one is asked to ForceComplete. An invalid one, or one forced in
        /// vain, is dropped.
        /// </summary>
        private void EndConstruction(bool force)
        {
            var annotation = _annotationUnderConstruction.Value;
            IAnnotationOverlayWidget widget;
            if (annotation == null || !_widgets.TryGetValue(annotation.Id, out widget))
            {
                return;
            }

            var staged = widget as IStaged;
            var complete = staged == null || staged.IsComplete() || (force && staged.ForceComplete());
            if (!widget.Valid || (force && !complete))
            {
                DropAnnotationUnderConstruction();
            }
            else if (complete)
            {
                Annotations.Add(annotation.Id, annotation);
                _annotationUnderConstruction.Value = null;
            }
        }

        /// <summary>The annotation under construction and its widget are dropped.</summary>
        private void DropAnnotationUnderConstruction()
        {
            var annotation = _annotationUnderConstruction.Value;
            if (annotation != null && _widgets.ContainsKey(annotation.Id))
            {
                RemoveWidget(annotation.Id);
                _widgetsChanged.Value++;
            }

            _annotationUnderConstruction.Value = null;
        }

        /// <summary>
        /// The annotation of the tool's kind with all its points at the clicked point, in this
        /// view's plane and the context's style, its text the default distance away. A spine
        /// label takes the context's next label; with none, nothing is made.
        /// </summary>
        private Annotation NewAnnotation(ToolId tool, Vector3 point)
        {
            var id = Guid.NewGuid();
            var plane = _annotationPlane.Value.Value;
            var viewToPatient = ViewToPatient.Value;
            var calloutDistance = _defaultCalloutDistance.Value;
            var pixelsPerMM = PixelsPerMM.Value;
            var textOffset = TextOffset.GetTextOffset(viewToPatient, calloutDistance, pixelsPerMM);
            var styles = ContextAnnotationStyle;

            if (tool == ToolIds.CreateAngleAnnotation)
            {
                var style = styles.AngleStyle.Value;
                return new Angle(point, point, point, style.MeasurementPosition, 0, id, style.Temporary, plane, point,
                    TextOffset.GetTextOffset(viewToPatient, style.MeasurementPosition, calloutDistance, pixelsPerMM),
                    style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreateArrowAnnotation || tool == ToolIds.CreateArrowAnnotationOverlapping)
            {
                var style = styles.ArrowStyle.Value;
                return new Arrow(point, point, style.ArrowHeadPosition, string.Empty, style.ShowText, id, style.Temporary, plane, point,
                    TextOffset.GetTextOffset(viewToPatient, style.ArrowHeadPosition, calloutDistance, pixelsPerMM),
                    style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreateCobbAngleAnnotation)
            {
                var style = styles.CobbAngleStyle.Value;
                return new CobbAngle(point, point, point, point, 0, id, style.Temporary, plane, point, textOffset,
                    style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreateDistanceAnnotation)
            {
                var style = styles.DistanceStyle.Value;
                return new Distance(point, point, style.MeasurementPosition, style.MeasurementStyle, 0, DistanceCalibration.None, id,
                    style.Temporary, plane, point, TextOffset.GetTextOffset(viewToPatient, style.MeasurementPosition, calloutDistance, pixelsPerMM),
                    style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreateEllipseAnnotation || tool == ToolIds.CreateEllipseAnnotationOverlapping)
            {
                var style = styles.EllipseWithTextStyle.Value;
                return new Ellipse(point, plane.YAxis, plane.XAxis, 0, 0, string.Empty, style.ShowText, id, style.Temporary, plane, point,
                    textOffset, style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreateEllipseRoiAnnotation)
            {
                var style = styles.EllipseRoiStyle.Value;
                return new EllipseROI(style.ShowMinMax, style.ShowAverage, style.ShowStandardDeviation, style.ShowArea, style.ShowPerimeter,
                    point, plane.YAxis, plane.XAxis, 0, 0, 0, 0, 0, 0, 0, 0, RescaleType.HounsfieldUnits, DistanceCalibration.None, id,
                    style.Temporary, plane, point, textOffset, style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreatePointAnnotation)
            {
                var style = styles.PointAnalysisStyle.Value;
                return new PointAnalysis(point, id, plane, point, textOffset, style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreateVertebraSpineLabelAnnotation)
            {
                var label = _contextSpineLabel.NextVertebraLabel();
                var style = styles.VertebraLabelStyle.Value;
                return label == null ? null : new VertebraSpineLabel(label.Value, id, style.Temporary, plane, point, textOffset,
                    style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreateDiscSpineLabelAnnotation)
            {
                var label = _contextSpineLabel.NextDiscLabel();
                var style = styles.DiscLabelStyle.Value;
                return label == null ? null : new DiscSpineLabel(label.Value, id, style.Temporary, plane, point, textOffset,
                    style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }
            if (tool == ToolIds.CreateTextAnnotation)
            {
                // The text stands at the click itself.
                var style = styles.TextStyle.Value;
                return new DomainObjects.Annotations.Text(string.Empty, id, style.Temporary, plane, point, TextOffset.GetTextOffset(),
                    style.Foreground, style.FontSize, style.Thickness, _placementContext);
            }

            return null;
        }

        /// <summary>The widget whose text is edited, while the overlay holds the keyboard.</summary>
        private IAnnotationOverlayWidget WidgetEditingText()
        {
            return _keyboardCaptured ? _widgets.Values.FirstOrDefault(w => w.TextBeingEdited) : null;
        }

        /// <summary>The focused widget is asked first, then the others.</summary>
        private IEnumerable<IAnnotationOverlayWidget> WidgetsInHitTestOrder()
        {
            return _widgets.Values.OrderByDescending(w => w.Focused).ToList();
        }

        #endregion Widgets

        #region Overlay

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            SynchronizeWidgetsOnce();

            var drawLists = new List<IDrawList>();
            if (_showAnnotationOverlay.Value)
            {
                foreach (var widget in _widgets.Values)
                {
                    ImmutableCollection<IDrawList> widgetDrawLists;
                    if (widget.TryGetValue(out widgetDrawLists) && widgetDrawLists != null)
                    {
                        drawLists.AddRange(widgetDrawLists);
                    }
                }
            }

            value = new ImmutableCollection<IDrawList>(drawLists);
            return true;
        }

        protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool)
        {
            SynchronizeWidgetsOnce();

            if (!_showAnnotationOverlay.Value)
            {
                return false;
            }

            // The widgets' preview hit test (a widget placing its points or editing its text takes
            // the input first) comes before their ordinary one.
            var widgets = WidgetsInHitTestOrder();
            foreach (var hitTest in new Func<IAnnotationOverlayWidget, ITool>[] { w => w.OnPreviewHitTest(inputEvent, tool), w => w.OnHitTest(inputEvent, tool) })
            {
                foreach (var widget in widgets)
                {
                    var widgetTool = hitTest(widget);
                    if (widgetTool != null)
                    {
                        SetCursor(widget.GetCursorName(inputEvent, tool));
                        HitTestCookie = new KeyValuePair<IAnnotationOverlayWidget, ITool>(widget, widgetTool);
                        return true;
                    }
                }
            }

            // A create tool takes the click where the view can place an annotation of its kind.
            if (_CreateTools.Contains(tool) && _annotationPlane.Value.HasValue &&
                CanCreateAnnotationForToolIdAtVolumePoint(tool.Id, PatientToVolume.Value.Transform(ViewToPatient.Value.Transform((Vector3)inputEvent.Point))))
            {
                HitTestCookie = tool;
                return true;
            }

            return false;
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            // A new annotation's widget places the points still to come with its default tool,
            // from this press on.
            if (HitTestCookie is Tool)
            {
                var widget = CreateAnnotation(ViewToPatient.Value.Transform((Vector3)inputEvent.Point), tool.Id);
                HitTestCookie = widget == null ? null : (object)new KeyValuePair<IAnnotationOverlayWidget, ITool>(widget, widget.DefaultTool());
            }

            if (HitTestCookie is KeyValuePair<IAnnotationOverlayWidget, ITool>)
            {
                var hit = (KeyValuePair<IAnnotationOverlayWidget, ITool>)HitTestCookie;
                _activeWidget = hit.Key;
                _activeTool = hit.Value;
                // The widget's edits stay in its transaction until the drag ends.
                _activeWidget.Transaction.StartTransaction();
                _activeWidget.OnBeginActive();
                _activeTool.OnBeginActive(inputEvent, tool);
            }
        }

        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            if (_activeTool != null)
            {
                _activeTool.OnActive(inputEvent, tool);
            }
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            if (_activeTool != null)
            {
                _activeTool.OnEndActive(inputEvent, tool);
                _activeWidget.OnEndActive();

                // A valid edit reaches the annotation (its proxy computing the measured values),
                // an invalid one is undone; a delete during the drag has ended it already.
                var transaction = _activeWidget.Transaction;
                if (transaction.InTransaction)
                {
                    if (_activeWidget.Valid)
                    {
                        transaction.CompleteTransaction();
                    }
                    else
                    {
                        transaction.CancelTransaction();
                    }
                }

                if (_annotationUnderConstruction.Value != null && _annotationUnderConstruction.Value.Id == _activeWidget.AnnotationId)
                {
                    EndConstruction(false);
                }
            }

            _activeTool = null;
            _activeWidget = null;
        }

        /// <summary>
        /// While the overlay holds the keyboard and a widget's text is edited, the mouse events it
        /// takes ask the view for the keyboard too.
        /// </summary>
        public override Feedback OnMouseEvent(Tool tool, InputEvent inputEvent)
        {
            var feedback = base.OnMouseEvent(tool, inputEvent);
            if (feedback != null && WidgetEditingText() != null)
            {
                feedback.FocusType |= Feedback.KeyboardFocus;
            }

            return feedback;
        }

        /// <summary>While the keyboard is held, its keys go to the tool of the widget whose text is edited.</summary>
        public override Feedback OnKeyEvent(InputEvent inputEvent)
        {
            var widget = WidgetEditingText();
            var keyTool = widget == null ? null : widget.DefaultTool();
            if (keyTool == null)
            {
                return null;
            }

            bool handled;
            switch (inputEvent.EventType)
            {
                case EventType.KeyboardDown:
                    handled = keyTool.OnKeyDown(inputEvent, inputEvent.KeyCode);
                    break;
                case EventType.KeyboardUp:
                    handled = keyTool.OnKeyUp(inputEvent, inputEvent.KeyCode);
                    break;
                case EventType.KeyboardChar:
                    handled = keyTool.OnChar(inputEvent, inputEvent.KeyValue);
                    break;
                default:
                    handled = false;
                    break;
            }

            if (!_keyboardCaptured)
            {
                // The tool let the keyboard go while handling the key.
                return new Feedback(Feedback.ForceLoseKeyboardFocus);
            }

            return handled ? new Feedback(Feedback.KeyboardFocus) : null;
        }

        public override void OnLostFocus(FocusTypes typeOfFocusLost)
        {
            if ((typeOfFocusLost & FocusTypes.KeyboardFocus) != 0)
            {
                ReleaseCapture(InputDevices.Keyboard);
            }

            base.OnLostFocus(typeOfFocusLost);
        }

        protected void SetCapture(InputDevices device)
        {
            if (device == InputDevices.Keyboard)
            {
                _keyboardCaptured = true;
            }
        }

        protected void ReleaseCapture(InputDevices device)
        {
            if (device == InputDevices.Keyboard)
            {
                _keyboardCaptured = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _collectionChangedListeners.RemoveListener(Annotations, _annotationsChangedHandler);
                    foreach (var widget in _widgets.Values)
                    {
                        _widgetListeners.RemoveListener(widget, _widgetChangedHandler);
                    }

                    _widgets.Clear();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Overlay
    }
}
