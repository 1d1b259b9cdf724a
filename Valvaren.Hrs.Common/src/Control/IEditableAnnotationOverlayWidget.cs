/*
 * Overlay widget that derives draw lists and receives text-editing notifications. These cover
 * replacing the whole text, cutting the selection, pasting a given string, setting an insertion
 * index, selecting an integer range, and entering or leaving edit mode.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Common.Control
{
    public interface IEditableAnnotationOverlayWidget : IOverlayWidget, IDerivedState<ImmutableCollection<IDrawList>>
    {
        void OnSetAnnotationText(string newText);
        void OnCutSelectedText();
        void OnPasteSelectedText(string pasteText);
        void OnSetInsertionPoint(int point);
        void OnSetSelectedText(IntegerRange range);

        /// <summary>
        ///   Notification of changes to beingEdited 
        /// </summary>
        void OnBeingEdited(bool beingEdited);
    }
}
