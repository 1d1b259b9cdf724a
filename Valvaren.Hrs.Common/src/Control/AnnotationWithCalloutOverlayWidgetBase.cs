/*
 * Extends the overlay widget with a callout by adding a second highlight state, a draw step, and
 * hit testing that falls back to the callout. The callout highlight is registered as a cache input
 * next to the base's states. DoComputation reads all of these states through Graphic.OnDraw.
 * Preview hit testing is switched off, so only OnHitTest picks tools, and the move and endpoint
 * hooks do nothing unless overridden.
 */
using System;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using IDrawList = Valvaren.Hrs.Framework.Primitives.Presentation.IDrawList;

namespace Valvaren.Hrs.Common.Control
{
    public abstract class AnnotationWithCalloutOverlayWidgetBase
        : AnnotationOverlayWidgetBase<IAnnotationWithCalloutGraphic>
    {
        private IReadWriteState<bool> _calloutHighlighted;
        private MoveAnnotationCalloutTool _moveAnnotationCalloutTool;

        public abstract override IAnnotationTransaction Transaction { get; }

        /// <summary>
        /// Always returns null, so this widget chooses no tool at the preview stage.
        /// </summary>
        public override ITool OnPreviewHitTest(InputEvent inputEvent, Tool tool)
        {
            return null;
        }

        public override ITool OnHitTest(InputEvent inputEvent, Tool tool)
        {
            // Passes the lazily built callout move tool in addition to the base's handle, move and
            // delete tools.
            return OnHitTest(CreateMoveAnnotationHandleTool(), 
                MoveAnnotationTool,
                MoveAnnotationCalloutTool,
                DeleteCompletedAnnotationTool,
                inputEvent,
                tool);
        }

        /// <summary>
        /// Empty by default, for subclasses to override.
        /// </summary>
        public virtual void OnMoveAnnotation(Vector3 locationDeltaInpatient) { }

        public virtual void OnMoveAnnotationCallout(Vector3 locationDeltaInpatient) { }

        public virtual void OnSetAnnotationStart(Vector3 annotationStartPoint) { }

        public virtual void OnSetAnnotationEnd(Vector3 annotationEndPoint) { }

        public bool CalloutHighlighted
        {
            get { return _calloutHighlighted.Value; }
            set { _calloutHighlighted.Value = value; }
        }

        protected AnnotationWithCalloutOverlayWidgetBase(
            Guid annotationId,
            IReadOnlyState<Annotation> annotation,

            IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<bool> annotationIsViewable,
            IReadOnlyState<Guid> focusedAnnotationId,
            IReadOnlyState<ITextExtents> textExtents,
            ICommonAnnotationState parent)
            : base(
                annotationId,
                annotation,

                annotationHandleRadius,
                pixelsPerMM,
                patientToView,
                viewToPatient,
                annotationIsViewable,
                focusedAnnotationId,
                textExtents,
                parent)
        {
            // Starts unhighlighted and is registered as a named input, like the base's highlight
            // state.
            _calloutHighlighted = new ReadWriteState<bool>(false);
            AcceptInput("CalloutHighlighted", _calloutHighlighted);
        }

        /// <summary>
        /// Returns an empty collection when the annotation is out of view. Otherwise it wraps what
        /// Graphic.OnDraw returns for the current text extents, focus, edit flag, both highlight
        /// flags and the emphasized handle (-1 when none).
        /// </summary>
        protected override ImmutableCollection<IDrawList> DoComputation()
        {
            if (!AnnotationIsInTheView.Value)
            {
                return ImmutableCollection<IDrawList>.Empty;
            }
            return new ImmutableCollection<IDrawList>(
                Graphic.OnDraw(
                    TextExtents.Value,
                    Focused,
                    BeingEdited,
                    AnnotationHighlighted,
                    CalloutHighlighted,
                    EmphasizedHandleId.Value));
        }

        /// <summary>
        /// OnHitTest method that calls the other overloaded method with additionally the delete hit test for annotation
        /// and the move hit test for the callout.
        /// </summary>
        /// <param name="onHitHandleTool">The tool to be returned when the handle is clicked</param>
        /// <param name="onHitAnnotationTool">The tool to be returned when the annotation (circle/vector) is hit.</param>
        /// <param name="onHitCalloutTool">The tool to be returned in case the callout is hit.</param>
        protected virtual ITool OnHitTest(
            IMoveAnnotationHandleTool onHitHandleTool,
            ITool onHitAnnotationTool,
            ITool onHitCalloutTool,
            ITool onDeleteAnnotationTool,
            InputEvent inputEvent,
            Tool tool)
        {
            if (!AnnotationIsInTheView.Value)
            {
                return null;
            }

            // The base test runs first, so a handle or body hit takes priority over the callout.
            // That test also updates the emphasis and the annotation highlight.
            ITool hitTool = OnHitTest(
                onHitHandleTool,
                onHitAnnotationTool,
                onDeleteAnnotationTool,
                inputEvent,
                tool);
            
            //Tests also if the callout was hit.
            CalloutHighlighted = Graphic.HitTestCallout(TextExtents.Value, PatientToView.Value, inputEvent.Point);

            // The callout highlight has already been set for every in-view call by this point. It
            // therefore reflects the pointer even when another tool wins or the tool id is
            // unrelated.
            if (hitTool != null)
            {
                return hitTool;
            }

            // Example with the edit tool and the pointer on the callout only: the base returns
            // null and clears the annotation highlight. This branch then highlights the annotation
            // again unless it is focused, and returns the callout move tool.
            if (tool.Id == ToolIds.EditAnnotation || tool.Id == ToolIds.DeleteAnnotation || tool.Id == ToolIds.EraseAnnotations)
            {
                if (CalloutHighlighted)
                {
                    AnnotationHighlighted = !Focused;
                    // Compare against delete tools here to avoid calling one of the outer classes MoveAnnotationCalloutTool's overridden properties.
                    if (tool.Id == ToolIds.DeleteAnnotation || tool.Id == ToolIds.EraseAnnotations)
                    {
                        return onDeleteAnnotationTool;
                    }

                    return onHitCalloutTool;
                }
            }

            return null;
        }

        /// <summary>
        /// Built once with ViewToPatient and MessageSourceCreator as they are at first access.
        /// </summary>
        protected virtual MoveAnnotationCalloutTool MoveAnnotationCalloutTool
        {
            get
            {
                if (_moveAnnotationCalloutTool == null)
                {
                    _moveAnnotationCalloutTool = new MoveAnnotationCalloutTool(
                        this,
                        ViewToPatient,
                        MessageSourceCreator);
                }

                return _moveAnnotationCalloutTool;
            }
        }
    }
}
