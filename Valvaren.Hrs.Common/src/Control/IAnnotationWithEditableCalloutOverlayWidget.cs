/*
 * Extends the annotation overlay widget with read-only state holding editable text.
 */
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Control
{
    public interface IAnnotationWithEditableCalloutOverlayWidget : IAnnotationOverlayWidget
    {
        IReadOnlyState<IEditableText> EditableText { get; }
    }
}
