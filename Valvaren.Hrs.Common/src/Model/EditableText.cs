/*
 * Holds the editing state of a text annotation: the selected character range, the insertion point
 * and whether editing is in progress. The With methods return a new instance and leave the current
 * one unchanged.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Messages;

namespace Valvaren.Hrs.Common.Model
{
    public class EditableText : IEditableText
    {
        //constructor to create new EditableText
        public EditableText(IntegerRange selectedText, int insertionPoint, bool beingEdited)
        {
            SelectedText = selectedText;
            InsertionPoint = insertionPoint;
            BeingEdited = beingEdited;
        }

        // default constructor with no parameters
        public EditableText() : this(IntegerRange.Empty(), 0, false)
        {
        }

        public bool BeingEdited { get; protected set; }

        public IntegerRange SelectedText { get; protected set; }

        public int InsertionPoint { get; protected set; }

        /// <summary>
        /// Selects the whole string and places the insertion point after its last character, so for
        /// "abc" the range runs from 0 to 2 and the insertion point is 3. An empty string gives an
        /// empty range and insertion point 0, and a null string throws when Length is read.
        /// </summary>
        public static EditableText SelectAllText(string text, bool beingEdited)
        {
            var length = text.Length;
            var selectedText = IntegerRange.Empty();

            if (length != 0)
                selectedText = new IntegerRange(0, length - 1);

            return new EditableText(selectedText, length, beingEdited);
        }

        public IEditableText WithBeingEdited(bool beingEdited)
        {
            return new EditableText(SelectedText, InsertionPoint, beingEdited);
        }

        public IEditableText WithSelectedText(IntegerRange selectedText)
        {
            return new EditableText(selectedText, InsertionPoint, BeingEdited);
        }

        public IEditableText WithInsertionPoint(int insertionPoint)
        {
            return new EditableText(SelectedText, insertionPoint, BeingEdited);
        }
    }
}
