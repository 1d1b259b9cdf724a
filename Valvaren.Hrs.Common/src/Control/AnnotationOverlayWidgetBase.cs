/*
 * Serves as the base for an annotation overlay widget that is also a derived-state cache of draw
 * lists. The constructor registers the view transforms, handle radius, text extents, focus,
 * editing, highlight, emphasized-handle and visibility states as named inputs of that cache. Hit
 * testing looks at the active tool id and at what lies under the pointer, checking a handle first
 * and then the annotation body. It returns a tool and also writes the emphasized handle and
 * highlight states. Move and delete tools are built lazily and then reused, while the handle-move
 * tool comes from the subclass factory on every call.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using IDrawList = Valvaren.Hrs.Framework.Primitives.Presentation.IDrawList;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// TGraphic supplies the annotation hit test. The cached value is a collection of draw lists,
    /// but this class does not compute that value itself.
    /// </summary>
    public abstract class AnnotationOverlayWidgetBase<TGraphic> : SimpleDerivedStateCache<ImmutableCollection<IDrawList>>, IAnnotationOverlayWidget
        where TGraphic : IAnnotationGraphic
    {
        /// <summary>
        /// Backing field for AnnotationIsInTheView. When it is false, hit tests return null before
        /// touching any other state.
        /// </summary>
        private IReadOnlyState<bool> _annotationIsInTheView;
        private IReadOnlyState<bool> _focused;
        private IReadWriteState<bool> _editing;
        private IReadWriteState<bool> _annotationHighlighted;
        /// <summary>
        /// Lazily created tool instances. Each is built on the first access of its property and
        /// then reused, so the states and the creator passed at that moment stay with it.
        /// </summary>
        private ConstrainedMoveAnnotationTool _constrainedMoveAnnotationTool;
        private MoveAnnotationTool _moveAnnotationTool;
        private MockMoveAnnotationHandlesTool _mockMoveAnnotationHandlesTool;
        private DeleteCompletedAnnotationTool _deleteCompletedAnnotationTool;
        private DeleteIncompleteAnnotationTool _deleteIncompleteAnnotationTool;

        public abstract IAnnotationTransaction Transaction { get; }
        /// <summary>
        /// Called on every OnHitTest, OnPreviewHitTest and DefaultTool call, so a fresh instance is
        /// requested even when it ends up unused. Callers set its HandleId, Widget and
        /// HandlesInView afterwards.
        /// </summary>
        protected abstract IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool();

        /// <summary>
        /// Graphic and HandlesInView are not assigned here, so a subclass must set them before any
        /// hit test or DefaultTool call. The lazily built tools also capture HandlesInView and
        /// MessageSourceCreator as they are at first use.
        /// </summary>
        protected AnnotationOverlayWidgetBase(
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
        {
            AnnotationId = annotationId;
            Annotation = annotation;

            AnnotationHandleRadius = annotationHandleRadius;
            PixelsPerMM = pixelsPerMM;
            TextExtents = textExtents;

            Parent = parent;
            AcceptInput("HandleRadius", AnnotationHandleRadius);
            AcceptInput("TextExtents", TextExtents);

            PatientToView = patientToView;
            AcceptInput("PatientToView", PatientToView);

            ViewToPatient = viewToPatient;
            AcceptInput("ViewToPatient", ViewToPatient);

            // Focus is derived from this widget's id together with the shared focused-annotation
            // id state.
            _focused = new IsAnnotationFocused(annotationId, focusedAnnotationId);
            AcceptInput("Focused", _focused);

            _editing = new ReadWriteState<bool>(false);
            AcceptInput("Editing", _editing);

            _annotationHighlighted = new ReadWriteState<bool>(false);
            AcceptInput("AnnotationHighlighted", _annotationHighlighted);

            // -1 means no handle is emphasized, which is the same value the hit test treats as a
            // handle miss.
            EmphasizedHandleId = new ReadWriteState<int>(-1);
            AcceptInput("EmphasizedHandleId", EmphasizedHandleId);

            // Assigned through the property setter, which registers the input itself.
            AnnotationIsInTheView = annotationIsViewable;
        }

        public virtual void OnBeginActive() { }

        public virtual void OnEndActive() { }

        public virtual ITool OnPreviewHitTest(InputEvent inputEvent, Tool tool)
        {
            return OnPreviewHitTest(
                CreateMoveAnnotationHandleTool(),
                MoveAnnotationTool,
                DeleteCompletedAnnotationTool,
                inputEvent,
                tool);
        }

        public virtual ITool OnHitTest(InputEvent inputEvent, Tool tool)
        {
            return OnHitTest(
                CreateMoveAnnotationHandleTool(),
                MoveAnnotationTool,
                DeleteCompletedAnnotationTool,
                inputEvent,
                tool);
        }

        public virtual ITool DefaultTool()
        {
            // HandleId is the handle count minus one. For example, 3 handles in view gives handle
            // 2, and an empty dictionary gives -1.
            IMoveAnnotationHandleTool moveHandleTool = CreateMoveAnnotationHandleTool();
            moveHandleTool.Widget = this;
            moveHandleTool.HandleId = (HandlesInView.Value.Count - 1); // default is last handle
            moveHandleTool.HandlesInView = HandlesInView;
            return moveHandleTool;
        }

        /// <summary>
        /// No special cursor by default, so an empty name is returned.
        /// </summary>
        public virtual string GetCursorName(InputEvent inputEvent, Tool tool)
        {
            return string.Empty;
        }

        public bool Focused
        {
            get { return _focused.Value; }
        }

        public bool BeingEdited
        {
            get { return _editing.Value; }
            set { _editing.Value = value; }
        }

        public virtual bool TextBeingEdited
        {
            get { return false; }
        }

        public bool AnnotationHighlighted
        {
            get { return _annotationHighlighted.Value; }
            set { _annotationHighlighted.Value = value; }
        }

        public IReadOnlyState<Annotation> Annotation { get; private set; }
        public Guid AnnotationId { get; private set; }

        public virtual bool Valid
        {
            get { return true; }
        }

        public ICommonAnnotationState Parent { get; private set; }

        public Func<MessageSource> MessageSourceCreator { get; set; }

        /// <summary>
        /// The preview runs exactly the same test as OnHitTest, including its side effects on
        /// EmphasizedHandleId and AnnotationHighlighted.
        /// </summary>
        protected ITool OnPreviewHitTest(
            IMoveAnnotationHandleTool onHitHandleTool,
            ITool onHitAnnotationTool,
            ITool onDeleteAnnotationTool,
            InputEvent inputEvent,
            Tool tool)
        {
            return OnHitTest(onHitHandleTool, onHitAnnotationTool, onDeleteAnnotationTool, inputEvent, tool);
        }

        /// <summary>
        /// Only the edit, delete and erase tool ids can get a tool back. Any other id gets null
        /// after nothing more than the emphasis reset. Because this writes emphasis and highlight,
        /// calling it changes the state the drawing step reads.
        /// </summary>
        protected ITool OnHitTest(
            IMoveAnnotationHandleTool onHitHandleTool,
            ITool onHitAnnotationTool,
            ITool onDeleteAnnotationTool,
            InputEvent inputEvent,
            Tool tool)
        {
            // When the annotation is out of view, this returns null without resetting emphasis or
            // highlight.
            if (!AnnotationIsInTheView.Value)
            {
                return null;
            }

            EmphasizedHandleId.Value = -1; // Reset value being sure that no handle is emphasized

            // Only the annotation editing and deleting tools hit test here.
            if (tool.Id == ToolIds.EditAnnotation || tool.Id == ToolIds.DeleteAnnotation || tool.Id == ToolIds.EraseAnnotations)
            {
                ITool hitTool;

                // If there is a handle in the mouse position, returns the correct tool.
                int handleId = AnnotationHandlesGraphicHelper.HitTestHandles(HandlesInView, AnnotationHandleRadius, PixelsPerMM, inputEvent.Point);

                // Erase on a handle emphasizes that handle and highlights the annotation only when
                // it is not the focused one, then returns the delete tool.
                if (tool.Id == ToolIds.EraseAnnotations)
                {
                    if (handleId != -1)
                    {
                        EmphasizedHandleId.Value = handleId;
                        AnnotationHighlighted = !Focused;
                        return onDeleteAnnotationTool;
                    }

                    hitTool = onDeleteAnnotationTool;
                }
                else if (tool.Id == ToolIds.DeleteAnnotation) // DeleteAnnotation Tool
                {
                    // Delete on a handle returns at once, leaving emphasis at -1 and the highlight
                    // as it was.
                    if (handleId != -1)
                    {
                        return onDeleteAnnotationTool;
                    }

                    hitTool = onDeleteAnnotationTool;
                }
                else //ToolIds.EditAnnotation Tool
                {
                    // Emphasize the handle (if it is hit).
                    EmphasizedHandleId.Value = handleId;

                    // If there is a handle in the mouse position, returns the correct tool.
                    if (handleId != -1)
                    {
                        // The handle tool is configured here because each call receives a fresh
                        // instance from CreateMoveAnnotationHandleTool.
                        AnnotationHighlighted = !Focused;
                        onHitHandleTool.HandleId = handleId;
                        onHitHandleTool.Widget = this;
                        onHitHandleTool.HandlesInView = HandlesInView;
                        return onHitHandleTool;
                    }

                    hitTool = onHitAnnotationTool;
                }

                // Test the hit inside the annotation (if not hit the handle). Emphasize it or not, depending if it was hit.
                bool annotationHit = Graphic.HitTestAnnotation(TextExtents.Value, PatientToView.Value, inputEvent.Point);
                // A body miss clears the highlight, so moving off the annotation in edit mode
                // turns AnnotationHighlighted false. A focused annotation is never highlighted by
                // this line.
                AnnotationHighlighted = annotationHit && !Focused;

                if (annotationHit)
                {
                    return hitTool;
                }
            }

            return null;
        }

        protected IReadOnlyState<int> AnnotationHandleRadius { get; private set; }
        protected IReadOnlyState<double> PixelsPerMM { get; private set; }
        protected IReadOnlyState<ITextExtents> TextExtents { get; private set; }
        protected IReadOnlyState<Matrix44> PatientToView { get; private set; }
        protected IReadOnlyState<Matrix44> ViewToPatient { get; private set; }
        protected TGraphic Graphic { get; set; }
        protected IReadOnlyState<Dictionary<int, Vector3>> HandlesInView { get; set; }
        /// <summary>
        /// Reset by every in-view hit test and set to the id of the hit handle. The drawing step
        /// reads it.
        /// </summary>
        protected IReadWriteState<int> EmphasizedHandleId { private set; get; }

        public IReadOnlyState<bool> AnnotationIsInTheView
        {
            get { return _annotationIsInTheView; }
            // The previously registered input is removed before the new one is added, so the name
            // is never registered twice. The first assignment, from the constructor, skips the
            // removal because the field is still null.
            private set
            {
                if (_annotationIsInTheView != null)
                {
                    RemoveInput("AnnotationIsInTheView");
                }
                _annotationIsInTheView = value;
                AcceptInput("AnnotationIsInTheView", _annotationIsInTheView);
            }
        }

        /// <summary>
        /// Built on first access with ViewToPatient, HandlesInView and MessageSourceCreator as they
        /// are at that moment.
        /// </summary>
        protected ConstrainedMoveAnnotationTool ConstrainedMoveAnnotationTool
        {
            get
            {
                if (_constrainedMoveAnnotationTool == null)
                {
                    _constrainedMoveAnnotationTool = new ConstrainedMoveAnnotationTool(
                        this,
                        ViewToPatient,
                        HandlesInView,
                        MessageSourceCreator);
                }

                return _constrainedMoveAnnotationTool;
            }
        }

        protected MoveAnnotationTool UnconstrainedMoveAnnotationTool
        {
            get
            {
                if (_moveAnnotationTool == null)
                {
                    _moveAnnotationTool = new MoveAnnotationTool(
                        this,
                        ViewToPatient,
                        HandlesInView,
                        MessageSourceCreator);
                }

                return _moveAnnotationTool;
            }
        }

        /// <summary>
        /// This is the tool returned for a body hit in edit mode. It is the constrained variant
        /// unless a subclass overrides this property.
        /// </summary>
        protected virtual ITool MoveAnnotationTool
        {
            get { return ConstrainedMoveAnnotationTool; }
        }

        protected virtual MockMoveAnnotationHandlesTool MockMoveAnnotationHandlesTool
        {
            get
            {
                if (_mockMoveAnnotationHandlesTool == null)
                {
                    _mockMoveAnnotationHandlesTool = new MockMoveAnnotationHandlesTool(
                        this,
                        ViewToPatient,
                        HandlesInView,
                        MessageSourceCreator,
                        0);
                }

                return _mockMoveAnnotationHandlesTool;
            }
        }

        /// <summary>
        /// Returned for both delete and erase hits. It is built once with this widget and the
        /// message source creator.
        /// </summary>
        protected virtual DeleteCompletedAnnotationTool DeleteCompletedAnnotationTool
        {
            get
            {
                if (_deleteCompletedAnnotationTool == null)
                {
                    _deleteCompletedAnnotationTool = new DeleteCompletedAnnotationTool(
                        this,
                        MessageSourceCreator);
                }

                return _deleteCompletedAnnotationTool;
            }
        }

        protected virtual DeleteIncompleteAnnotationTool DeleteIncompleteAnnotationTool
        {
            get
            {
                if (_deleteIncompleteAnnotationTool == null)
                {
                    _deleteIncompleteAnnotationTool = new DeleteIncompleteAnnotationTool(
                        this,
                        MessageSourceCreator);
                }

                return _deleteIncompleteAnnotationTool;
            }
        }
    }
}
