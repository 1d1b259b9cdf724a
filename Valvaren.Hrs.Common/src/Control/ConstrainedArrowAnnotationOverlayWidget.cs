/*
 * Works like ArrowAnnotationOverlayWidget but swaps in constrained tools, both for dragging
 * individual handles and for moving the whole annotation. The constructor passes every argument to
 * the base unchanged, so state wiring, validity and text editing all behave as in the base class.
 * Only the two tool hooks differ.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Gestures;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Workspace;
using Matrix44 = Valvaren.Hrs.Matrix44;
using Vector3 = Valvaren.Hrs.Vector3;

namespace Valvaren.Hrs.Common.Control
{
    public class ConstrainedArrowAnnotationOverlayWidget : ArrowAnnotationOverlayWidget
    {
        /// <summary>
        /// This cache is separate from the base class's private field of the same name. The
        /// override below never calls the base version, so the base cache is not filled for this
        /// type.
        /// </summary>
        private IMoveAnnotationHandleTool _moveAnnotationHandlesTool;

        public ConstrainedArrowAnnotationOverlayWidget(
            Guid annotationId,
            IReadWriteState<Arrow> annotation,
            IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Matrix44> imageToView,
            IReadOnlyState<bool> annotationIsViewable,
            IReadOnlyState<Guid> focusedAnnotationId,
            IReadOnlyState<ITextExtents> textExtents,
            IReadOnlyState<Bounds2> calloutConstraintBoundsInView,
            IVolume3d volume3D,
            SetTextFocus setFocus,
            ICommonAnnotationState parent,
            Func<MessageSource> messageSourceCreator)
            : base(annotationId, annotation, annotationHandleRadius, pixelsPerMM, patientToView, viewToPatient, imageToView, annotationIsViewable, focusedAnnotationId, textExtents, calloutConstraintBoundsInView, volume3D, setFocus, parent, messageSourceCreator)
        {
        }

        #region AnnotationWithEditableCalloutOverlayWidgetBase
        protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
        {
            if (_moveAnnotationHandlesTool == null)
            {
                // This is built once on first request and cached. It receives the same arguments
                // as the base's MoveArrowAnnotationHandlesTool, so only the tool type changes.
                _moveAnnotationHandlesTool = new ConstrainedMoveArrowAnnotationHandlesTool(this, ViewToPatient, HandlesInView, MessageSourceCreator,
                     (int)ModifierKeys.None);
            }
            return _moveAnnotationHandlesTool;
        }

        /// <summary>
        /// This replaces the base's UnconstrainedMoveAnnotationTool, so whole-annotation moves use
        /// the constrained variant.
        /// </summary>
        protected override ITool MoveAnnotationTool { get { return ConstrainedMoveAnnotationTool; } }
        #endregion
    }
}
