/*
 * Passes an annotation's editable text through only while that annotation's id matches the focused
 * id. Otherwise, it returns an EditableText built from a default range, zero and false. The
 * annotation id is fixed at construction, while the text and the focused id are input states.
 */
using System;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
    public class FocusedEditableText : SimpleDerivedStateCache<IEditableText>
    {
        private IReadOnlyState<IEditableText> _editableText;
        private Guid _annotationId;
        private IReadOnlyState<Guid> _focusedAnnotationId;

        public FocusedEditableText(IReadOnlyState<IEditableText> editableText, IReadOnlyState<Guid> focusedAnnotationId, Guid annotationId)
        {
            if (editableText == null)
            {
                throw new ArgumentNullException("editableText");
            }

            if (focusedAnnotationId == null)
            {
                throw new ArgumentNullException("focusedAnnotationId");
            }

            _editableText = editableText;
            _focusedAnnotationId = focusedAnnotationId;
            _annotationId = annotationId;
            this.AcceptInput("EditableText", _editableText);
            this.AcceptInput("FocusedAnnotationId", _focusedAnnotationId);
        }

        protected override IEditableText DoComputation()
        {
            if (_focusedAnnotationId.Value != _annotationId)
            {
                // A new placeholder object is created on each unfocused computation rather than a
                // shared one being reused.
                return new EditableText(default(IntegerRange), 0, false);
            }

            return _editableText.Value;

        }
    }
}
