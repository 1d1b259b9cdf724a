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
    /// target of the annotation editing messages, which go to the widget of their annotation.
    /// </summary>
    public abstract class AnnotationsOverlay : Overlay, ICommonAnnotationState
    {
        private static readonly Tool[] _Tools =
        {
            CommonTools.EditAnnotation,
            CommonTools.EditAnnotationSelectAll
        };

        private readonly Dictionary<Guid, IAnnotationOverlayWidget> _widgets = new Dictionary<Guid, IAnnotationOverlayWidget>();
        private readonly IPrimaryState<Annotation> _annotationUnderConstruction = new PrimaryState<Annotation>();
        private readonly IPrimaryState<long> _widgetsChanged = new PrimaryState<long>(0);
        private readonly IReadOnlyState<bool> _showAnnotationOverlay;
        private readonly IReadOnlyState<AnnotationPlane?> _annotationPlane;
        private readonly AnnotationPlacementContext _placementContext;
        private readonly WeakCollectionChangedEventListeners _collectionChangedListeners = new WeakCollectionChangedEventListeners();
        private readonly WeakPropertyChangedEventListeners _widgetListeners = new WeakPropertyChangedEventListeners();
        private readonly EventHandler<NotifyCollectionChangedEventArgs> _annotationsChangedHandler;
        private readonly EventHandler<PropertyChangedEventArgs> _widgetChangedHandler;
        private bool _widgetsSynchronized;
        private bool _keyboardCaptured;
        private IAnnotationOverlayWidget _activeWidget;
        private ITool _activeTool;
        private bool _disposed;
        private readonly ViewOutline _viewOutline;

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
            IVolume3d volume3D,
            IReadOnlyState<double> pixelsPerMM,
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
            // A view without a volume outline of its own (the volume-rendered one) keeps its
            // annotations within the whole view.
            VolumeBoundsInView = volumeBoundsInView ?? (_viewOutline = new ViewOutline());
            FocusedAnnotationId = PreconditionHelper.CheckNotNull(focusedAnnotationId, "focusedAnnotationId");
            ContextAnnotationStyle = PreconditionHelper.CheckNotNull(contextAnnotationStyle, "contextAnnotationStyle");
            Volume3D = PreconditionHelper.CheckNotNull(volume3D, "volume3D");
            PixelsPerMM = PreconditionHelper.CheckNotNull(pixelsPerMM, "pixelsPerMM");
            _showAnnotationOverlay = PreconditionHelper.CheckNotNull(showAnnotationOverlay, "showAnnotationOverlay");
            TextExtents = PreconditionHelper.CheckNotNull(textExtents, "textExtents");

            _annotationsChangedHandler = (sender, e) => SynchronizeWidgets();
            _collectionChangedListeners.AddListener(Annotations, _annotationsChangedHandler);
            _widgetChangedHandler = (sender, e) => _widgetsChanged.Value++;

            AcceptInput("ShowAnnotationOverlay", _showAnnotationOverlay);
            AcceptInput("WidgetsChanged", _widgetsChanged);
        }

        #region Properties

        public override IReadOnlyState<Ok.Primitives.IntegerSize2> ViewSize
        {
            get { return base.ViewSize; }
            set
            {
                base.ViewSize = value;
                if (_viewOutline != null && value != null)
                {
                    _viewOutline.SetViewSize(value);
                }
            }
        }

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

            _annotationUnderConstruction.Value = null;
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

            foreach (var id in _widgets.Keys.Where(id => !Annotations.ContainsKey(id)).ToList())
            {
                _widgetListeners.RemoveListener(_widgets[id], _widgetChangedHandler);
                _widgets.Remove(id);
            }

            foreach (var annotation in Annotations.Values.Where(a => !_widgets.ContainsKey(a.Id)).ToList())
            {
                var widget = CreateWidgetForAnnotation(annotation, false);
                if (widget != null)
                {
                    widget.MessageSourceCreator = MessageSourceCreator;
                    _widgets.Add(annotation.Id, widget);
                    _widgetListeners.AddListener(widget, _widgetChangedHandler);
                }
            }

            _widgetsChanged.Value++;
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

            foreach (var widget in WidgetsInHitTestOrder())
            {
                var widgetTool = widget.OnHitTest(inputEvent, tool);
                if (widgetTool != null)
                {
                    SetCursor(widget.GetCursorName(inputEvent, tool));
                    HitTestCookie = new KeyValuePair<IAnnotationOverlayWidget, ITool>(widget, widgetTool);
                    return true;
                }
            }

            return false;
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            if (HitTestCookie is KeyValuePair<IAnnotationOverlayWidget, ITool>)
            {
                var hit = (KeyValuePair<IAnnotationOverlayWidget, ITool>)HitTestCookie;
                _activeWidget = hit.Key;
                _activeTool = hit.Value;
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
            }

            // A text tool keeps the keyboard after the click; the others are done.
            if (!_keyboardCaptured)
            {
                _activeTool = null;
                _activeWidget = null;
            }
        }

        /// <summary>While the keyboard is held, its keys go to the tool that took it.</summary>
        public override Feedback OnKeyEvent(InputEvent inputEvent)
        {
            if (!_keyboardCaptured || _activeTool == null)
            {
                return null;
            }

            bool handled;
            switch (inputEvent.EventType)
            {
                case EventType.KeyboardDown:
                    handled = _activeTool.OnKeyDown(inputEvent, inputEvent.KeyCode);
                    break;
                case EventType.KeyboardUp:
                    handled = _activeTool.OnKeyUp(inputEvent, inputEvent.KeyCode);
                    break;
                case EventType.KeyboardChar:
                    handled = _activeTool.OnChar(inputEvent, inputEvent.KeyValue);
                    break;
                default:
                    handled = false;
                    break;
            }

            if (!_keyboardCaptured)
            {
                // The tool let the keyboard go while handling the key.
                return new Feedback(Feedback.KeyboardFocus | Feedback.ForceLoseKeyboardFocus);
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

        /// <summary>The outline of the whole view, once the view control gives the view size.</summary>
        private sealed class ViewOutline : SimpleDerivedStateCache<Polygon>
        {
            private IReadOnlyState<Ok.Primitives.IntegerSize2> _viewSize;

            public void SetViewSize(IReadOnlyState<Ok.Primitives.IntegerSize2> viewSize)
            {
                if (_viewSize != null)
                {
                    RemoveInput("ViewSize");
                }

                _viewSize = viewSize;
                AcceptInput("ViewSize", _viewSize);
            }

            protected override Polygon DoComputation()
            {
                if (_viewSize == null)
                {
                    return default(Polygon);
                }

                var bounds = new Bounds2(_viewSize.Value);
                return new Polygon(new[] { bounds.LeftTop, bounds.RightTop, bounds.RightBottom, bounds.LeftBottom });
            }
        }
    }
}
