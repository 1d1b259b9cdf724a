/*
 * Overlay widget tied to one annotation that also acts as derived state, producing an immutable
 * collection of draw lists. It exposes the annotation through read-only state plus its Guid id,
 * highlight, focus and editing flags, whether the annotation lies in the view, a parent carrying
 * common state, and a settable factory for message sources. GetCursorName picks a cursor from an
 * input event and the active tool.
 */
using System;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Common.Control
{
    public interface IAnnotationOverlayWidget : IOverlayWidget, IDerivedState<ImmutableCollection<IDrawList>>
    {
        #region Public Methods

        void OnBeginActive();
        void OnEndActive();
        string GetCursorName(InputEvent inputEvent, Tool tool);
        #endregion

        #region Public Properties

        bool AnnotationHighlighted { get; set; }
        bool Focused { get; }
        bool BeingEdited { get; set; }
        bool TextBeingEdited { get; }

        IReadOnlyState<Annotation> Annotation { get; }
        Guid AnnotationId { get; }
        bool Valid { get; }

        ICommonAnnotationState Parent { get; }

        IReadOnlyState<bool> AnnotationIsInTheView { get; }

        /// <summary>
        /// Changes made in the widget are committed to, or cancelled from, the annotation through
        /// this transaction.
        /// </summary>
        IAnnotationTransaction Transaction { get; }
        Func<MessageSource> MessageSourceCreator { get; set; }

        #endregion
    }
}
