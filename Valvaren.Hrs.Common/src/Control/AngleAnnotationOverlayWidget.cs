/*
 * Draws and edits an angle annotation made of a start point, a vertex and an end point, which is
 * placed through a staged sequence of interactions. A stage counter runs from 0 to 3 and rises by
 * one each time the widget begins or ends being active. Stages 0–2 choose which move tool, draw
 * lists and validity rule apply, and stage 3 defers to the base callout widget. Point edits
 * replace the whole Angle in the shared read-write state through AngleWithPoints, so the anchor
 * follows the moved points. Callout moves rebuild the Angle with only its text offset shifted.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Core;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Tools;
using System;
using Valvaren.Hrs.Framework.Control;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Control
{
    public class AngleAnnotationOverlayWidget : AnnotationWithCalloutOverlayWidgetBase, IStaged
    {
        private readonly Guid _annotationGuid;
        private readonly IReadWriteState<Angle> _annotation;
        private readonly IReadOnlyState<int> _measurementPrecision;
        /// <summary>
        /// Placement stage, from 0 up to FinalStage (3). It starts at 0 for a new annotation and
        /// changes only through IncrementStage or the constructor setting it to 3.
        /// </summary>
        private int _stage;
        private readonly IReadOnlyState<Polygon> _volumeBoundsInView;
        /// <summary>
        /// Created on first use by CreateMoveAnnotationHandleTool and reused, so every later call
        /// returns this same instance.
        /// </summary>
        private MoveAngleAnnotationHandlesTool _moveAngleAnnotationHandlesTool;

        /// <summary>
        /// Returned during stages 0–1 and stage 2 respectively. Both are built once in the
        /// constructor, with arguments 1 and 2.
        /// </summary>
        private readonly MoveAngleAnnotationHandlesTool _moveAngleAnnotatoinHandlesToolVertex;
        private readonly MoveAngleAnnotationHandlesTool _moveAngleAnnotatoinHandlesToolEnd;


        /// <exception cref="InvalidOperationException">If the annotations is null.</exception>
        public AngleAnnotationOverlayWidget(Guid annotationId, IReadWriteState<Angle> annotation, IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView, IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<bool> annotationIsViewable, IReadOnlyState<Polygon> volumeBoundsInView,
            IReadOnlyState<Guid> focusedAnnotationId, IReadOnlyState<ITextExtents> textExtents,IReadOnlyState<int> measurementPrecision,
            IObservableDictionary<Guid, Annotation> annotations, ICommonAnnotationState parent,Func<MessageSource> messageSourceCreator)
            : base(annotationId, new PolymorphicReadOnlyStateHolder<Annotation, Angle>(annotation),
            annotationHandleRadius,pixelsPerMM, patientToView, viewToPatient, annotationIsViewable, focusedAnnotationId,
            textExtents,parent)
        {
            if (annotations == null)
            {
                throw new InvalidOperationException("Cannot construct with null annotations");
            }

            _annotationGuid = annotationId;
            _annotation = annotation;
            _measurementPrecision = measurementPrecision;

            _volumeBoundsInView = volumeBoundsInView;
            MessageSourceCreator = messageSourceCreator;
            AcceptInput("Annotation", _annotation);
            AcceptInput("MeasurementPrecision", _measurementPrecision);

            // HandlesInView is computed from the annotation and patientToView. The graphic and all
            // move tools share it, and Valid reads start, vertex and end from it at indices 0, 1
            // and 2.
            HandlesInView = new AngleAnnotationHandles(_annotation, patientToView);
            Graphic = new AngleAnnotationGraphic(_annotation, AnnotationHandleRadius, pixelsPerMM,
                patientToView,  HandlesInView,measurementPrecision);
            
            // Set when any value in annotations has this widget's id. The loop does not stop at
            // the first match.
            var initiallyInProgress = false;
            foreach (var dictAnnotation in annotations.Values)
            {
                if (dictAnnotation.Id == _annotationGuid)
                {
                    initiallyInProgress = true;
                }
            }

            Angle currentAngle = _annotation.Value;
            // The widget starts at stage 0 only when the id is absent from annotations and all
            // three points coincide. For example, an angle with every point at (5,5,0) and an
            // unknown id starts at 0, while the same angle with End at (6,5,0) opens at 3.
            if (!(!initiallyInProgress && (currentAngle.Start.Equals(currentAngle.Vertex)) &&
                (currentAngle.Vertex.Equals(currentAngle.End))))
            {
                _stage = FinalStage;
            }

            // Stage-specific tools, kept for OnHitTest and DefaultTool. The base move tool is
            // created separately and lazily.
            _moveAngleAnnotatoinHandlesToolEnd = new MoveAngleAnnotationHandlesTool(this, ViewToPatient, HandlesInView,
                messageSourceCreator, 2, false);
            _moveAngleAnnotatoinHandlesToolVertex = new MoveAngleAnnotationHandlesTool(this, ViewToPatient, HandlesInView,
                messageSourceCreator, 1, false);
            

        }
        

        public override ITool OnPreviewHitTest(InputEvent inputEvent, Tool tool)
        {
            ITool hit = base.OnPreviewHitTest(inputEvent, tool);

            // When the annotation is not in view, the base result is returned whatever the stage.
            if (!AnnotationIsInTheView.Value)
            {
                return hit;
            }
            
            // At stage 2, any base hit is redirected to DeleteIncompleteAnnotationTool. Stages 0
            // and 1, and stage 2 without a base hit, reach the final null because IsComplete is
            // false.
            if (_stage == 2 && hit != null)
            {
                return DeleteIncompleteAnnotationTool;
            }
            if (IsComplete())
            {
                return hit;
            }
            return null;

        }

        public override ITool OnHitTest(InputEvent inputEvent, Tool tool)
        {
            ITool hit = base.OnHitTest(inputEvent, tool);

            if (!AnnotationIsInTheView.Value)
            {
                return hit;
            }
            
            // Stages 0 and 1 drive the vertex tool. Stage 2 uses the end tool only when the
            // pointer lies inside the volume bounds polygon and otherwise yields
            // DeleteIncompleteAnnotationTool. Stage 3 returns the base hit.
            switch (_stage)
            {
                case 0:
                case 1:
                    return _moveAngleAnnotatoinHandlesToolVertex;
                case 2:
                    Polygon contoursInImagePlane = _volumeBoundsInView.Value;
                    return contoursInImagePlane.Contains(inputEvent.Point) ? 
                        _moveAngleAnnotatoinHandlesToolEnd : DeleteIncompleteAnnotationTool;
                default:
                    return hit;
            }
        }

        /// <summary>
        /// Matches OnHitTest's stage choice but without the polygon check, so stage 2 always
        /// defaults to the end tool.
        /// </summary>
        public override ITool DefaultTool()
        {
            switch (_stage)
            {
                case 0:
                case 1:
                    return _moveAngleAnnotatoinHandlesToolVertex;
                case 2:
                    return _moveAngleAnnotatoinHandlesToolEnd;
                default:
                    return base.DefaultTool();
            }
        }

        public bool IsComplete()
        {
            return CurrentStage >= FinalStage;
        }

        /// <summary>
        /// Does not advance the stage; it only reports whether stage 3 has already been reached.
        /// </summary>
        public bool ForceComplete()
        {
            return IsComplete();
        }

        /// <summary>
        /// Activation and deactivation each advance the stage once: begin gives 1, end gives 2, the
        /// next begin gives 3, and further calls leave it at 3.
        /// </summary>
        public override void OnBeginActive()
        {
            IncrementStage();
            base.OnBeginActive();
        }

        public override void OnEndActive()
        {
            IncrementStage();
            base.OnEndActive();
        }

        public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
        {
           // Translates all three points by the same delta. For example, a start at (0,0,0) moved
           // by (1,2,0) becomes (1,2,0), and AngleWithPoints recomputes the anchor from the moved
           // points.
           _annotation.Value = AngleWithPoints(_annotation.Value, _annotation.Value.Start + locationDeltaInpatient,
                _annotation.Value.Vertex + locationDeltaInpatient,
                _annotation.Value.End + locationDeltaInpatient);
        }
        public override void OnMoveAnnotationCallout(Vector3 locationDeltaInpatient)
        {
            // Keeps the points, AngleInRadians and AnchorPoint, and shifts only TextOffset. For
            // example, an offset of (1,0,0) plus (0,2,0) gives (1,2,0).
            _annotation.Value = new Angle(_annotation.Value.Start, _annotation.Value.Vertex,
                _annotation.Value.End, _annotation.Value.MeasurementPosition, _annotation.Value.AngleInRadians,
                _annotation.Value.Id, _annotation.Value.Temporary, _annotation.Value.AnnotationPlane,
                _annotation.Value.AnchorPoint, _annotation.Value.TextOffset + locationDeltaInpatient,
                _annotation.Value.Foreground, _annotation.Value.FontSize, _annotation.Value.Thickness, _annotation.Value.PlacementContext);
        }

        public override void OnSetAnnotationStart(Vector3 annotationStartPoint)
        {
            _annotation.Value = AngleWithPoints(_annotation.Value, annotationStartPoint, _annotation.Value.Vertex,
                _annotation.Value.End);
        }

        public void OnSetAngleAnnotationVertex(Vector3 annotationVertexPoint)
        {
            _annotation.Value = AngleWithPoints(_annotation.Value, _annotation.Value.Start, annotationVertexPoint,
                _annotation.Value.End);
        }
    
        public override void OnSetAnnotationEnd(Vector3 annotationEndPoint)
        {
            _annotation.Value = AngleWithPoints(_annotation.Value, _annotation.Value.Start, _annotation.Value.Vertex,
                annotationEndPoint);
        }

        public int CurrentStage
        {
            get { return _stage; }
        }

        public int FinalStage
        {
            get { return 3; }
        }

        public override bool Valid
        {
            get
            {
                // Before stage 2, only start and vertex must differ. From stage 2 onward, vertex
                // must also differ from end. Any stage outside 0–3 throws.
                Vector3 start = HandlesInView.Value[0];
                Vector3 vertex = HandlesInView.Value[1];
                Vector3 end = HandlesInView.Value[2];
                switch (_stage)
                {
                    case 0:
                    case 1:
                        return !start.Equals(vertex);
                    case 2:
                    case 3:
                        return !start.Equals(vertex) && !vertex.Equals(end);
                    default:
                        throw new InvalidOperationException("Invalid stage");
                }
            }
        }

        public override IAnnotationTransaction Transaction
        {
            // The cast succeeds only if the object behind _annotation also implements
            // IAnnotationTransaction; otherwise it throws InvalidCastException.
            get { return (IAnnotationTransaction)(object)_annotation; }
        }

        protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
        {
            // The ??= pattern builds the tool, with argument 0, only on the first call and caches
            // it in the field.
            return _moveAngleAnnotationHandlesTool ?? (_moveAngleAnnotationHandlesTool =
                       new MoveAngleAnnotationHandlesTool(
                           this, ViewToPatient, HandlesInView, MessageSourceCreator, 0));
        }

        protected override ImmutableCollection<IDrawList> DoComputation()
        {
            // Nothing is drawn while the annotation is out of view, regardless of stage.
            if (!AnnotationIsInTheView.Value)
            {
                return ImmutableCollection<IDrawList>.Empty;
            }


            var angleAnnotationTwoPointLineGraphic = Graphic as AngleAnnotationGraphic;

            if (angleAnnotationTwoPointLineGraphic != null)
            {
                // Stage 0 draws nothing. Stages 1 and 2 call the graphic's OnDraw directly, with
                // null as the first argument and false as the sixth, instead of using the base
                // drawing. Stage 3, or a Graphic of another type, uses the base computation.
                switch (_stage)
                {
                    case 0:
                        return ImmutableCollection<IDrawList>.Empty;
                    case 1:
                    case 2:
                        IList<IDrawList> noTextTwoPointDrawLists =
                            angleAnnotationTwoPointLineGraphic.OnDraw(null, Focused, BeingEdited,
                                AnnotationHighlighted, CalloutHighlighted, false, EmphasizedHandleId.Value);
                        return new ImmutableCollection<IDrawList>(noTextTwoPointDrawLists);
                    default:
                        return base.DoComputation();
                }
            }

            return base.DoComputation();
        }

        protected void IncrementStage()
        {
            // Caps the stage at FinalStage, so extra activations after completion leave it at 3.
            if (IsComplete())
            {
                return;
            }
            _stage++;
            
        }

        private static Angle AngleWithPoints(Angle angle, Vector3 start, Vector3 vertex, Vector3 end)
        {

            // Builds a new Angle rather than changing the old one. It passes 0 as the angle value
            // and recomputes the anchor with Angle.GetAnchorPoint from MeasurementPosition and the
            // new points, copying every other property from the old angle.
            return new Angle(start, vertex, end, angle.MeasurementPosition, 0,
                angle.Id, angle.Temporary, angle.AnnotationPlane,Angle.GetAnchorPoint(angle.MeasurementPosition,start,vertex,end), angle.TextOffset, angle.Foreground,
                angle.FontSize, angle.Thickness, angle.PlacementContext);
        }

    }
}
