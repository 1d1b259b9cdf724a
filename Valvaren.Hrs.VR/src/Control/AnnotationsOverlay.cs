/*
 * Specializes the common annotation overlay for the volume-rendered view by creating arrow and
 * text widgets and taking keyboard capture so a new annotation goes straight into text editing.
 * The constructor gives the base an outline built from the view size. It also builds a callout
 * constraint from the base's volume bounds in view. Weak listeners on the context's arrow and text
 * style states push each style change to the focused annotation. Starting a rotation is added as
 * another way to end editing, and Dispose removes the style listeners before deferring to the
 * base.
 */
namespace Valvaren.Hrs.VR.Control
{
    using System;

    using Valvaren.Hrs.Common.Control;
    using Valvaren.Hrs.Common.Message;
    using Valvaren.Hrs.Common.Windowing;
    using Valvaren.Hrs.Common.Dictionary.Control;
    using Valvaren.Hrs.Common.Dictionary.DomainObjects;
    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Common.VolumeManagement.Messages;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.DomainObjects.Annotations;
    using Valvaren.Hrs.DomainObjects.WindowView;
    using Valvaren.Hrs.Framework;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Control;
    using Valvaren.Hrs.Framework.Geometry;
    using Valvaren.Hrs.Framework.Message;
    using Valvaren.Hrs.PresentationModel;
    using Valvaren.Hrs.VR.Model;
    using Valvaren.Hrs.Common.State;

    /// <summary>
    /// Manages annotations that are associated with a viewer.
    /// </summary>
    public class AnnotationsOverlay : Common.Control.AnnotationsOverlay
    {
        /// <summary>
        /// Makes listener removal in Dispose happen at most once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Passed unchanged to every widget this overlay creates.
        /// </summary>
        private readonly IReadOnlyState<int> _annotationHandleRadius;

        /// <summary>
        /// Holds the style subscriptions weakly; the two handlers below are kept in fields so that
        /// the same delegate instances can be removed in Dispose.
        /// </summary>
        private readonly WeakPropertyChangedEventListeners _propertyChangedListeners;

        private readonly System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> _arrowStyleHandler;

        private readonly System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> _textStyleHandler;

        /// <summary>
        /// Limits where editable text callouts may go: the volume's projected bounds, or an empty
        /// Bounds2 when those bounds are invalid.
        /// </summary>
        private readonly IReadOnlyState<Bounds2> _editableTextCalloutConstraintInView;

        /// <summary>
        /// Annotations of the volume-rendered view lie in the plane through the volume's centre
        /// facing the viewer; arrows and text take the context's styles while focused. The view
        /// has no volume outline of its own, so its annotations are kept within the whole view
        /// (viewSize is the view control's view size, the one it gives its overlays).
        /// </summary>
        public AnnotationsOverlay(IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> patientToVolume, IReadOnlyState<Matrix44> volumeToPatient, IReadOnlyState<Matrix44> imageToView,
            IReadOnlyState<Ok.Primitives.IntegerSize2> viewSize, IReadOnlyState<AnnotationPlane?> annotationPlane, IReadOnlyState<Guid> focusedAnnotationId,
            IContextAnnotationStyle contextAnnotationStyle, IViewContext viewContext, IVolume3d volume3D,
            IReadOnlyState<Valvaren.Hrs.Configuration.AnnotationCursorSetting> annotationCursor, IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM, IReadOnlyState<int> defaultCalloutDistance,
            IReadOnlyState<bool> showAnnotationOverlay, IReadOnlyState<Valvaren.Hrs.Framework.Presentation.ITextExtents> textExtents)
            : base(viewToPatient, patientToView, patientToVolume, volumeToPatient, imageToView, annotationPlane,
                AnnotationPlacementContext.VR, viewSize.Derived(ViewOutline), focusedAnnotationId, contextAnnotationStyle, null, volume3D, pixelsPerMM,
                defaultCalloutDistance, showAnnotationOverlay, textExtents)
        {
            _annotationHandleRadius = annotationHandleRadius;
            // When VolumeBoundsInView is not valid, widgets get a default Bounds2 instead of
            // points from invalid bounds.
            _editableTextCalloutConstraintInView = VolumeBoundsInView.Derived(bounds => bounds.Valid ? new Bounds2(bounds.Points) : new Bounds2());

            _propertyChangedListeners = new WeakPropertyChangedEventListeners();
            // The handlers ignore the event arguments and read the style value at the moment they
            // fire, so the newest style is always the one applied.
            _arrowStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<Arrow>(arrow => arrow.WithArrowStyle(ContextAnnotationStyle.ArrowStyle.Value));
            _textStyleHandler = (sender, e) => ApplyStyleToFocusedAnnotation<Text>(text => text.WithCommonStyle(ContextAnnotationStyle.TextStyle.Value));
            // Subscriptions are made only after both handlers exist, so no change notification can
            // arrive for an unassigned handler.
            _propertyChangedListeners.AddListener(ContextAnnotationStyle.ArrowStyle, _arrowStyleHandler);
            _propertyChangedListeners.AddListener(ContextAnnotationStyle.TextStyle, _textStyleHandler);
        }

        /// <summary>The outline of the whole view.</summary>
        private static Polygon ViewOutline(Ok.Primitives.IntegerSize2 viewSize)
        {
            // Rectangle covering the full view size given to the overlays.
            var bounds = new Bounds2(viewSize);
            // The corners run left-top, right-top, right-bottom, left-bottom, tracing the
            // rectangle's edge without crossing itself.
            return new Polygon(new[] { bounds.LeftTop, bounds.RightTop, bounds.RightBottom, bounds.LeftBottom });
        }

        /// <summary>
        /// Attaches the handler that implies the end of annotation editing.
        /// </summary>
        /// <param name="messageReceiver">Message receiver.</param>
        /// <param name="messageFilter">Message filter.</param>
        public override void AttachAnnotationEditingMessageHandlers(MessageReceiver messageReceiver, IMessageFilter messageFilter)
        {
            // The base handlers are attached first; this override only adds one more trigger for
            // ending an edit.
            base.AttachAnnotationEditingMessageHandlers(messageReceiver, messageFilter);

            // Starting a rotation is treated as an implied end of editing and uses the base's own
            // handler.
            messageReceiver.AddMessageHandler<RotationInitiatedMessage>(messageFilter, ImpliedEndAnnotationEditingMessageHandler);
        }


        /// <summary>
        /// Create widget for the annotation that can be viewed/interacted.
        /// </summary>
        /// <param name="annotation">Annotation object.</param>
        /// <param name="userCreated">Indicates if the annotation was created by the user.</param>
        /// <returns>Annotation overlay widget.</returns>
        protected override IAnnotationOverlayWidget CreateWidgetForAnnotation(Annotation annotation, bool userCreated)
        {
            // Stays null for any annotation that is neither Arrow nor Text, so those annotations
            // get no widget.
            IAnnotationOverlayWidget newWidget = null;

            if (annotation is Arrow)
            {
                // The widget works on a transactional proxy from the base, not directly on the
                // annotation.
                IReadWriteState<Arrow> proxyAnnotation = CreateTransactionalAnnotationProxy<Arrow>(annotation as Arrow);

                // Only the arrow widget also receives ImageToView; both widgets get SetTextFocus
                // as a callback to grab or release the keyboard.
                newWidget = new ArrowAnnotationOverlayWidget(
                    annotation.Id,
                    proxyAnnotation,
                    _annotationHandleRadius,
                    PixelsPerMM,
                    PatientToView,
                    ViewToPatient,
                    ImageToView,
                    CreateAnnotationIsViewable<Arrow>(proxyAnnotation, true),
                    FocusedAnnotationId,
                    TextExtents,
                    _editableTextCalloutConstraintInView,
                    Volume3D,
                    this.SetTextFocus,
                    this,
                    MessageSourceCreator);

                // Now edit the text.
                this.SetTextFocus(true);
            }
            else if (annotation is Text)
            {
                // Starts the widget with all of its text selected; userCreated is passed through
                // to SelectAllText.
                var editableText = EditableText.SelectAllText((annotation as Text).Text, userCreated);

                IReadWriteState<Text> proxyAnnotation = CreateTransactionalAnnotationProxy<Text>(annotation as Text);

                newWidget = new TextAnnotationOverlayWidget(
                    annotation.Id,
                    proxyAnnotation,
                    _annotationHandleRadius,
                    PixelsPerMM,
                    PatientToView,
                    ViewToPatient,
                    CreateAnnotationIsViewable<Text>(proxyAnnotation, true),
                    editableText,
                    FocusedAnnotationId,
                    TextExtents,
                    _editableTextCalloutConstraintInView,
                    Volume3D,
                    this.SetTextFocus,
                    this,
                    MessageSourceCreator);

                // Now edit the text.
                this.SetTextFocus(true);
            }

            // Keyboard capture has already been taken for either supported type before the widget
            // is returned.
            return newWidget;
        }

        protected override bool CanCreateAnnotationForToolIdAtVolumePoint(ToolId tool, Vector3 pointInVolume)
        {
            // Only these three tools may create annotations here. The volume point is never
            // checked, so creation is allowed anywhere in the view.
            return tool == ToolIds.CreateTextAnnotation || tool == ToolIds.CreateArrowAnnotation || tool == ToolIds.CreateArrowAnnotationOverlapping;
        }

        /// <summary>
        /// Dispose of resources.
        /// </summary>
        /// <param name="disposing">Are we disposing?</param>
        protected override void Dispose(bool disposing)
        {
            // Listener removal is skipped on repeat calls, and on the finalizer path where
            // disposing is false.
            if (!_disposed)
            {
                if (disposing)
                {
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.ArrowStyle, _arrowStyleHandler);
                    _propertyChangedListeners.RemoveListener(ContextAnnotationStyle.TextStyle, _textStyleHandler);
                }

                // Set whether or not disposing is true, so a later call with disposing true will
                // not remove the listeners.
                _disposed = true;
            }

            // Runs on every call, including repeated ones after the first.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the text focus.
        /// </summary>
        /// <param name="focus">if set to <c>true</c> [focus].</param>
        private void SetTextFocus(bool focus)
        {
            // true captures the keyboard so typing reaches the overlay; false releases it, which
            // widgets can do through the callback when editing ends.
            if (focus)
            {
                this.SetCapture(InputDevices.Keyboard);
            }
            else
            {
                this.ReleaseCapture(InputDevices.Keyboard);
            }
        }
    }
}
