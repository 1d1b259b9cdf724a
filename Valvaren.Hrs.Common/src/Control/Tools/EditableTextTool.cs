/*
 * Lets the user edit an annotation's text in place with mouse and keyboard. It reads the text from
 * the annotation state, and the insertion point and selection from the editable-text state, then
 * works out each edit locally. The result is broadcast as messages tagged with _annotationId
 * rather than written into those states. Mouse begin, drag and end events place the caret and grow
 * a selection while the button is held. Key and character events insert, erase and move the caret,
 * and Copy, Cut and Paste go through the system clipboard with a short retry. A selection is an
 * inclusive range of character indices, so its two caret ends are Min and Max + 1.
 */
using System;

using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.Common.Message;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Log;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Platform;
using Valvaren.Hrs.Framework.Tools;
using Key = System.Windows.Input.Key;

using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Control.Tools
{
    public class EditableTextTool<TValue> : ToolBase where TValue : MarkAnnotation
    {
        /// <summary>
        /// Only the base class takes the message-source factory. The delegates are kept to hit-test
        /// the text box, map mouse points to text indices and give the text box focus. A null
        /// posToIndexDelegate turns off all mouse handling in OnBeginActive and OnActive.
        /// </summary>
        public EditableTextTool(IReadOnlyState<TValue> markAnnotation,
                                IReadOnlyState<IEditableText> editableText,
                                Func<MessageSource> messageSourceCreator,
                                Guid annotationId,
                                IsTextBoxHit isTextBoxHit,
                                MousePosToTextIndex posToIndexDelegate,
                                SetTextFocus setFocus,
                                ICursorManager cursorManager)
            : base(messageSourceCreator)
        {
            _markAnnotation = markAnnotation;
            _editableText = editableText;
            _annotationId = annotationId;
            _isTextBoxHit = isTextBoxHit;
            _mousePosToTextIndex = posToIndexDelegate;
            _setTextFocus = setFocus;
            _cursorManager = cursorManager;
        }

        #region Overrides

        public override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            if ((tool.Id != ToolIds.EditAnnotation && tool.Id != ToolIds.EditAnnotationSelectAll) || _mousePosToTextIndex == null)
            {
                return;
            }

            // A press outside the text box ends editing by broadcasting that the annotation is no
            // longer being edited; focus, caret and selection are left as they are.
            if (!_isTextBoxHit(inputEvent.Point))
            {
                // we're done editing
                MessageBroadcaster.Instance.Broadcast(new SetAnnotationBeingEditedMessage(MessageSourceCreator(), _annotationId, false));
                return;
            }

            _setTextFocus(true);

            // Select-all first moves the caret to the end with no selection, then selects
            // 0..TextLength-1, so the caret sits at the selection's far end (Max + 1) and later
            // Shift moves keep index 0 fixed; empty text gets no selection.
            if (tool.Id == ToolIds.EditAnnotationSelectAll)
            {
                MoveInsertionPoint(TextLength, false);
                if (TextLength > 0)
                {
                    SetSelectedText(new IntegerRange(0, TextLength - 1));
                }
            }
            else
            {
                _cursorManager.SetCursor("cursor.ibeam");
                // click repositions insertion point and collapses selection
                _startIndex = _mousePosToTextIndex(inputEvent.Point);
                // Storing _startIndex is what lets OnActive grow a selection during the drag; with
                // Shift held the click extends from the existing caret instead of collapsing.
                MoveInsertionPoint(_startIndex.Value, IsShiftDown(inputEvent));
            }
        }

        public override void OnActive(InputEvent inputEvent, Tool tool)
        {
            // Drag selection runs only for the plain edit tool and only after a press inside the
            // text box set _startIndex.
            if (tool.Id != ToolIds.EditAnnotation || _mousePosToTextIndex == null || !_startIndex.HasValue)
            {
                return;
            }

            var index = _mousePosToTextIndex(inputEvent.Point);
            // Each drag step extends from the current caret, and the anchor logic in
            // MoveInsertionPoint keeps the selection between the press index and the mouse index,
            // even when the mouse crosses back over the press point.
            MoveInsertionPoint(index, true);
        }

        public override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            // Clearing _startIndex stops OnActive from changing the selection after the button is
            // released.
            _startIndex = null;
        }

        /// <summary>
        /// Returns true for each key it handles, and for the unsupported keys it swallows, so they
        /// go no further; any other key returns false.
        /// </summary>
        public override bool OnKeyDown(InputEvent inputEvent, Key key)
        {
            if (key == Key.Enter)
            {
                // Enter inserts a bare '\n', the only line separator LineAt looks for.
                InsertString("\n");
                return true;
            }

            if (key == Key.Back)
            {
                IntegerRange selection;
                // Backspace and Delete remove the whole selection when there is one, otherwise a
                // single character next to the caret.
                if (HasTextSelection(out selection))
                {
                    EraseSelection();
                }
                else
                {
                    EraseCharacterBeforeInsertionPoint();
                }
                return true;
            }

            if (key == Key.Delete)
            {
                IntegerRange selection;
                if (HasTextSelection(out selection))
                {
                    EraseSelection();
                }
                else
                {
                    EraseCharacterAfterInsertionPoint();
                }
                return true;
            }

            if (key == Key.Home)
            {
                // Ctrl+Home goes to index 0; plain Home goes to the start of the caret's line as
                // found by LineAt.
                if (IsCtrlDown(inputEvent))
                {
                    MoveInsertionPoint(0, IsShiftDown(inputEvent));
                }
                else
                {
                    int startOfLine, endOfLine;
                    LineAt(InsertionPoint, out startOfLine, out endOfLine);
                    MoveInsertionPoint(startOfLine, IsShiftDown(inputEvent));
                }
                return true;
            }

            if (key == Key.End)
            {
                // Ctrl+End goes to the end of the text; plain End goes to the caret line's '\n' or
                // the end of the text.
                if (IsCtrlDown(inputEvent))
                {
                    MoveInsertionPoint(TextLength, IsShiftDown(inputEvent));
                }
                else
                {
                    int startOfLine, endOfLine;
                    LineAt(InsertionPoint, out startOfLine, out endOfLine);
                    MoveInsertionPoint(endOfLine, IsShiftDown(inputEvent));
                }
                return true;
            }

            if (key == Key.Left)
            {
                if (IsCtrlDown(inputEvent))
                {
                    // Ctrl+Left works on an offset within the current line: it skips whitespace
                    // left of the caret, steps over one character, then runs back to the first
                    // character of that word. Example: in "ab  cd", offset 6 steps to 5, then to
                    // 4, the start of "cd". From offset 0 the step gives -1, so the caret lands at
                    // startOfLine - 1, the end of the previous line, or is clamped to 0 on the
                    // first line.
                    int insPoint = InsertionPoint;
                    int startOfLine, endOfLine;
                    string currentLine = LineAt(insPoint, out startOfLine, out endOfLine);
                    int newInsertionPoint = insPoint - startOfLine;
                    while (newInsertionPoint > 0 && char.IsWhiteSpace(currentLine[newInsertionPoint - 1]))
                    {
                        --newInsertionPoint;
                    }
                    --newInsertionPoint;
                    while (newInsertionPoint > 0 && !char.IsWhiteSpace(currentLine[newInsertionPoint - 1]))
                    {
                        --newInsertionPoint;
                    }
                    MoveInsertionPoint(startOfLine + newInsertionPoint, IsShiftDown(inputEvent));
                }
                else
                {
                    // Plain Left and Right may ask for -1 or TextLength + 1; MoveInsertionPoint
                    // clamps these to the text.
                    MoveInsertionPoint(InsertionPoint - 1, IsShiftDown(inputEvent));
                }
                return true;
            }

            if (key == Key.Right)
            {
                if (IsCtrlDown(inputEvent))
                {
                    // Ctrl+Right skips whitespace right of the caret and steps over one character.
                    // It then runs to the end of that word and past the whitespace after it,
                    // landing on the next word's start. Example: in "ab  cd", offset 0 goes to 1,
                    // then 2, then 4. At the end of a line the step gives lineLength + 1, which is
                    // past the '\n', so the caret goes to the next line's start; on the last line
                    // MoveInsertionPoint clamps it to TextLength.
                    int insPoint = InsertionPoint;
                    int startOfLine, endOfLine;
                    string currentLine = LineAt(insPoint, out startOfLine, out endOfLine);
                    int newInsertionPoint = insPoint - startOfLine;
                    int lineLength = currentLine.Length;
                    while (newInsertionPoint < lineLength && char.IsWhiteSpace(currentLine[newInsertionPoint]))
                    {
                        ++newInsertionPoint;
                    }
                    ++newInsertionPoint;
                    while (newInsertionPoint < lineLength && !char.IsWhiteSpace(currentLine[newInsertionPoint]))
                    {
                        ++newInsertionPoint;
                    }
                    while (newInsertionPoint < lineLength && char.IsWhiteSpace(currentLine[newInsertionPoint]))
                    {
                        ++newInsertionPoint;
                    }
                    MoveInsertionPoint(startOfLine+newInsertionPoint, IsShiftDown(inputEvent));
                }
                else
                {
                    MoveInsertionPoint(InsertionPoint + 1, IsShiftDown(inputEvent));
                }
                return true;
            }

            // Up finds the previous line through the '\n' at startOfLine - 1; on the first line
            // that index is -1, LineAt returns null and the caret stays. The column offset is kept
            // but clamped to the previous line: in "ab\nwxyz" a caret at 7 (offset 4) moves to 2,
            // the end of "ab".
            if (key == Key.Up)
            {
                int startOfLine, endOfLine;
                LineAt(InsertionPoint, out startOfLine, out endOfLine);
                int startOfPrevLine, endOfPrevLine;
                var prevLine = LineAt(startOfLine - 1, out startOfPrevLine, out endOfPrevLine);
                if (prevLine != null)
                {
                    int lineOffset = InsertionPoint - startOfLine;
                    int newOffset = startOfPrevLine + lineOffset;
                    MoveInsertionPoint(Clamp(newOffset, startOfPrevLine, endOfPrevLine), IsShiftDown(inputEvent));
                }
                return true;
            }

            // Down reads the line that starts after the current line's '\n'; on the last line
            // endOfLine + 1 is past TextLength, LineAt returns null and the caret stays. The
            // column is kept and clamped as for Up.
            if (key == Key.Down)
            {
                int startOfLine, endOfLine;
                LineAt(InsertionPoint, out startOfLine, out endOfLine);
                int startOfNextLine, endOfNextLine;
                var nextLine = LineAt(endOfLine + 1, out startOfNextLine, out endOfNextLine);
                if (nextLine != null)
                {
                    int lineOffset = InsertionPoint - startOfLine;
                    int newOffset = startOfNextLine + lineOffset;
                    MoveInsertionPoint(Clamp(newOffset, startOfNextLine, endOfNextLine), IsShiftDown(inputEvent));
                }
                return true;
            }

            // Unsupported keys count as handled, so they do nothing here and reach no other
            // handler.
            if (_UnsupportedKeys.Contains(key))
            {
                return true;
            }

            return false;
        }

        public override bool OnChar(InputEvent inputEvent, char key)
        {
            // Only events flagged as text keys insert; the char goes in as a one-character string
            // and replaces any selection through InsertString.
            if (inputEvent.IsTextKey)
            {
                InsertString(key.ToString());
                return true;
            }
            return false;
        }

        public override bool OnTestImperativeEvent(Tool tool)
        {
            // Answers true for exactly the tool ids that OnImperativeEvent acts on.
            return tool.Id == ToolIds.Copy || tool.Id == ToolIds.Cut || tool.Id == ToolIds.Paste;
        }

        public override bool OnImperativeEvent(Tool tool)
        {
            if (tool.Id == ToolIds.Copy || tool.Id == ToolIds.Cut)
            {
                IntegerRange selection;
                if (HasTextSelection(out selection))
                {
                    // Min and Length of the inclusive selection pick the selected characters out
                    // of the annotation text.
                    var textToCopy = Text.Substring(selection.Min, selection.Length);
                    // The clipboard can be briefly unavailable; a COMException counts as a failed
                    // attempt and is retried for up to 50 ms.
                    var copied = RetryUntilSuccessfulOrTimeout(50, () =>
                    {
                        try
                        {
                            System.Windows.Clipboard.SetData(System.Windows.DataFormats.UnicodeText, textToCopy);
                            return true;
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            return false;
                        }
                    });
                    // Cut copies first and broadcasts a cut only if the copy succeeded; removing the
                    // text is left to whoever handles the message. A copy without a selection returns false.
                    if (copied && tool.Id == ToolIds.Cut)
                    {
                        CutSelectedText();
                        return true;
                    }
                }
            }
            else if (tool.Id == ToolIds.Paste)
            {
                string stringToPaste = null;
                // Reading is retried the same way. If every attempt fails, or the clipboard holds
                // no Unicode text, stringToPaste stays null and false is returned.
                RetryUntilSuccessfulOrTimeout(50, () =>
                {
                    try
                    {
                        stringToPaste = System.Windows.Clipboard.GetData(System.Windows.DataFormats.UnicodeText) as string;
                        return true;
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        return false;
                    }
                });
                if (stringToPaste != null)
                {
                    // Paste only broadcasts the text; replacing any selection is left to whoever
                    // handles the message.
                    PasteText(stringToPaste);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read from the state on every access, so nothing is cached in the tool.
        /// </summary>
        private int InsertionPoint
        {
            get
            {
                var editable = _editableText.Value;
                return editable.InsertionPoint;
            }
        }

        private string Text
        {
            get
            {
                var markAnnotation = _markAnnotation.Value;
                return markAnnotation.Text;
            }
        }

        /// <summary>
        /// Re-reads the annotation text each time it is used.
        /// </summary>
        private int TextLength
        {
            get { return Text.Length; }
        }

        #endregion

        #region Private Methods

        private static bool IsCtrlDown(InputEvent e)
        {
            // Tests just the one modifier bit, so other modifiers held at the same time don't
            // matter.
            return (e.Modifiers & ModifierKeys.Ctrl) != 0;
        }

        private static bool IsShiftDown(InputEvent e)
        {
            return (e.Modifiers & ModifierKeys.Shift) != 0;
        }

        /// <summary>
        /// Bounds are inclusive: Clamp(7, 0, 5) is 5 and Clamp(-1, 0, 5) is 0.
        /// </summary>
        private static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        /// <summary>
        /// Replaces any selection with newString and puts the caret right after it. All values are
        /// read up front and the new text is built locally before the three broadcasts. An
        /// insertion point left past the end after removing the selection is clamped to the text
        /// length. Example: "hello" with 1..3 selected and "a" typed gives "hao" with the caret at
        /// 2.
        /// </summary>
        private void InsertString(string newString)
        {
            var editable = _editableText.Value;
            var text = Text;
            int insertionPoint = editable.InsertionPoint;
            IntegerRange selection = editable.SelectedText;
            if (!selection.IsEmpty)
            {
                text = text.Remove(selection.Min, selection.Length);
                insertionPoint = selection.Min;
            }
            if (text.Length < insertionPoint)
            {
                insertionPoint = text.Length;
            }
            text = text.Insert(insertionPoint, newString);
            SetText(text);
            SetSelectedText(IntegerRange.Empty());
            SetInsertionPoint(insertionPoint + newString.Length);
        }

        /// <summary>
        /// Removes the selected characters and leaves the caret where the selection began; callers
        /// check HasTextSelection first.
        /// </summary>
        private void EraseSelection()
        {
            var editable = _editableText.Value;
            var text = Text;
            IntegerRange selection = editable.SelectedText;
            text = text.Remove(selection.Min, selection.Length);
            SetText(text);
            SetSelectedText(IntegerRange.Empty());
            SetInsertionPoint(selection.Min);
        }

        /// <summary>
        /// Delete without a selection removes the character at the caret and leaves the caret in
        /// place; at the end of the text nothing happens.
        /// </summary>
        private void EraseCharacterAfterInsertionPoint()
        {
            var editable = _editableText.Value;
            var insertionPoint = InsertionPoint;
            if (insertionPoint >= 0 && insertionPoint < TextLength)
            {
                var text = Text;
                if (text.Length > 0)
                {
                    text = text.Remove(insertionPoint, 1);
                    SetText(text);
                }
            }
        }

        /// <summary>
        /// Backspace without a selection removes the character before the caret and moves the caret
        /// back one; at index 0 nothing happens.
        /// </summary>
        private void EraseCharacterBeforeInsertionPoint()
        {
            var editable = _editableText.Value;
            var insertionPoint = InsertionPoint;
            if (insertionPoint > 0 && insertionPoint <= TextLength)
            {
                var text = Text;
                text = text.Remove(insertionPoint-1, 1);
                SetText(text);
                SetInsertionPoint(insertionPoint - 1);
            }
        }

        /// <summary>
        /// Returns the line that contains point, without its '\n'. startOfLine is the line's first
        /// index, and endOfLine is its '\n' or TextLength. A point exactly on a '\n' belongs to the
        /// line that '\n' ends, and an out-of-range point gives null with both bounds -1. Example:
        /// in "ab\ncd", point 2 gives "ab" (0, 2) and point 3 gives "cd" (3, 5).
        /// </summary>
        private string LineAt(int point, out int startOfLine, out int endOfLine)
        {
            var text = Text;
            if (point < 0 || point > text.Length)
            {
                startOfLine = -1;
                endOfLine = -1;
                return null;
            }
            if (point == text.Length)
            {
                endOfLine = point;
            }
            else
            {
                endOfLine = text.IndexOf('\n', point);
                if (endOfLine == -1)
                {
                    endOfLine = text.Length;
                }
            }
            if (point == 0)
            {
                startOfLine = 0;
            }
            else
            {
                var newLinePos = text.LastIndexOf('\n', point - 1);
                if (newLinePos == -1)
                {
                    startOfLine = 0;
                }
                else
                {
                    startOfLine = newLinePos + 1;
                }
            }
            return text.Substring(startOfLine, endOfLine - startOfLine);
        }

        /// <summary>
        /// Clamps the target to 0..TextLength. It then either clears the selection or grows,
        /// shrinks or flips it to span from the fixed end to the new caret, and finally broadcasts
        /// the caret. The fixed end is inferred from which end of the current selection the caret
        /// sits on; with no selection the old caret is the fixed end.
        /// </summary>
        private void MoveInsertionPoint(int newInsertionPoint, bool extendSelection)
        {
            var oldInsertionPoint = InsertionPoint;
            newInsertionPoint = Clamp(newInsertionPoint, 0, TextLength);
            if (extendSelection)
            {
                IntegerRange oldSelection;
                if (HasTextSelection(out oldSelection))
                {
                    // we want to present selections as starting at at the anchor point
                    // anchor point is opposite of oldInsertionPoint
                    var anchor = oldSelection.Min;
                    // Max is the last selected character, so the selection's other caret end is
                    // one past it: selection 2..4 has caret ends 2 and 5.
                    var dragEnd = oldSelection.Max + 1;

                    if (oldInsertionPoint == anchor) // two cases: current anchor or drag end are insertion point
                    {
                        if (newInsertionPoint == dragEnd) // one edge case: dragging back all the way to the anchor
                        {
                            SetSelectedText(IntegerRange.Empty());
                        }
                        else if (newInsertionPoint < dragEnd) // anchor is still anchor
                        {
                            SetSelectedText(new IntegerRange(newInsertionPoint, dragEnd-1));
                        }
                        else // anchor has switched ends since newInsertionPoint is now on far side
                        {
                            SetSelectedText(new IntegerRange(dragEnd, newInsertionPoint-1));
                        }
                    }
                    else // oldInsertionPoint == dragEnd, current dragEnd ins point
                    {
                        // Example: selection 2..4 with the caret at 5; moving to 4 gives 2..3,
                        // moving to 2 clears it, and moving to 1 gives 1..1 with the caret now at
                        // the low end.
                        if (newInsertionPoint == anchor) // drag end is being dragged back to the anchor
                        {
                            SetSelectedText(IntegerRange.Empty());
                        }
                        else if (newInsertionPoint > anchor)// if new ins. point is still farther out than anchor there's no change to anchor
                        {
                            SetSelectedText(new IntegerRange(anchor, newInsertionPoint-1));
                        }
                        else // drag has passed the anchor point, the far end of the selection should become the new anchor
                        {
                            SetSelectedText(new IntegerRange(newInsertionPoint, anchor - 1));
                        }
                    }
                }
                else
                {
                    // With no selection yet, the old caret becomes the fixed end: moving from 3 to
                    // 6 selects 3..5, and moving from 3 to 1 selects 1..2.
                    if (oldInsertionPoint < newInsertionPoint)
                    {
                        SetSelectedText(new IntegerRange(oldInsertionPoint, newInsertionPoint-1));
                    }
                    else if (newInsertionPoint < oldInsertionPoint)
                    {
                        SetSelectedText(new IntegerRange(newInsertionPoint, oldInsertionPoint - 1));
                    }
                    // else the range is already empty
                }
            }
            else
            {
                // A move that doesn't extend always drops the selection.
                SetSelectedText(IntegerRange.Empty());
            }
            SetInsertionPoint(newInsertionPoint);
        }

        /// <summary>
        /// Hands back the current selection through the out parameter and reports whether it is
        /// non-empty.
        /// </summary>
        private bool HasTextSelection(out IntegerRange selectedText)
        {
            var editable = _editableText.Value;
            selectedText = editable.SelectedText;
            return !selectedText.IsEmpty;
        }

        private delegate bool RetryDelegate();
        /// <summary>
        /// Calls retryDelegate at least once, sleeping 1 ms between attempts, until it returns true
        /// or timeout milliseconds have passed since the first call. It returns the last result and
        /// blocks the calling thread for up to the timeout.
        /// </summary>
        private static bool RetryUntilSuccessfulOrTimeout(int timeout, RetryDelegate retryDelegate)
        {
            var startTime = Ticks.TickCountInMilliseconds;
            var success = false;
            do
            {   // best effort to perform the test or action repeatedly until successful or timeout
                success = retryDelegate();
                if (success)
                {
                    break; // success
                }
                System.Threading.Thread.Sleep(1);
            } while (Ticks.TickCountInMilliseconds - startTime < timeout);
            return success;
        }

        #endregion

        #region Message sending

        /// <summary>
        /// The tool never changes the text or editable-text states directly; each change goes out
        /// as a message tagged with _annotationId.
        /// </summary>
        private void SetText(string text)
        {
            MessageBroadcaster.Instance.Broadcast(new SetAnnotationTextMessage(this.MessageSourceCreator(), _annotationId, text));
        }

        private void SetInsertionPoint(int point)
        {
            MessageBroadcaster.Instance.Broadcast(new SetInsertionPointMessage(this.MessageSourceCreator(), _annotationId, point));
        }

        private void SetSelectedText(IntegerRange range)
        {
            MessageBroadcaster.Instance.Broadcast(new SetSelectedTextMessage(this.MessageSourceCreator(), _annotationId, range));
        }

        private void CutSelectedText()
        {
            MessageBroadcaster.Instance.Broadcast(new CutSelectedTextMessage(this.MessageSourceCreator(), _annotationId));
        }

        private void PasteText(string text)
        {
            MessageBroadcaster.Instance.Broadcast(new PasteSelectedTextMessage(this.MessageSourceCreator(), _annotationId, text));
        }

        #endregion

        #region Data members

        /// <summary>
        /// Supplies the annotation text every edit starts from.
        /// </summary>
        private IReadOnlyState<TValue> _markAnnotation;
        /// <summary>
        /// Supplies the insertion point and the selected range.
        /// </summary>
        private IReadOnlyState<IEditableText> _editableText;
        private Guid _annotationId;
        private MousePosToTextIndex _mousePosToTextIndex;
        private IsTextBoxHit _isTextBoxHit;
        private SetTextFocus _setTextFocus;
        private ICursorManager _cursorManager;
        /// <summary>
        /// Text index of the press that began a mouse edit. It is set by a plain-edit press inside
        /// the text box and cleared by OnEndActive; OnActive drags only while it has a value.
        /// </summary>
        private int? _startIndex = null;

        /// <summary>
        /// Keys that OnKeyDown swallows without doing anything.
        /// </summary>
        private static List<Key> _UnsupportedKeys = new List<Key>()
        {
            Key.Tab // can't do this one since it's used for window navigation
        };

        #endregion
    }
}
