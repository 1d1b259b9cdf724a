/*
 * Reports true when the focused-id state equals the id this instance was created with. Only the
 * focused id is an input; this instance's own id never changes.
 */
using System;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
    internal class IsAnnotationFocused : SimpleDerivedStateCache<bool>
    {
        private Guid _annotationId;
        private IReadOnlyState<Guid> _focusedAnnotationId;

        public IsAnnotationFocused(Guid annotationId, IReadOnlyState<Guid> focusedAnnotationId)
        {
            if (focusedAnnotationId == null)
            {
                throw new ArgumentNullException("focusedAnnotationId");
            }

            _annotationId = annotationId;
            _focusedAnnotationId = focusedAnnotationId;
            AcceptInput("FocusedAnnotationId", _focusedAnnotationId);
        }

        protected override bool DoComputation()
        {
            // Guid equality compares values, so two separately created but equal ids match.
            return _annotationId == _focusedAnnotationId.Value;
        }
    }
}
