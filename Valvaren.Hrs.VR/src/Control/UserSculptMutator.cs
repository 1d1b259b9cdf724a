/*
 * Keeps three shared states in step for sculpt editing: the set of applied sculpt actions, an undo
 * stack and a redo stack. Each method reads a state's Value, builds a new immutable collection or
 * stack from it and assigns that back, so observers of the states see replacement values rather
 * than in-place edits. Adding an action records it for undo and empties the redo stack. Undo and
 * redo move the top action between the two stacks while removing it from, or returning it to, the
 * applied set.
 */
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Control
{
    public class UserSculptMutator : IUserSculptMutator
    {
        private readonly IReadWriteState<ImmutableCollection<UserSculptAction>> _sculptActions;
        private readonly IReadWriteState<ImmutableStack<UserSculptAction>> _sculptActionUndoStack;
        private readonly IReadWriteState<ImmutableStack<UserSculptAction>> _sculptActionRedoStack;

        public UserSculptMutator(IReadWriteState<ImmutableCollection<UserSculptAction>> sculptActions, IReadWriteState<ImmutableStack<UserSculptAction>> sculptActionUndoStack, IReadWriteState<ImmutableStack<UserSculptAction>> sculptActionRedoStack)
        {
            // Preconditions
            PreconditionHelper.CheckNotNull(sculptActions, "sculptActions");
            PreconditionHelper.CheckNotNull(sculptActionUndoStack, "sculptActionUndoStack");
            PreconditionHelper.CheckNotNull(sculptActionRedoStack, "sculptActionRedoStack");

            _sculptActions = sculptActions;
            _sculptActionUndoStack = sculptActionUndoStack;
            _sculptActionRedoStack = sculptActionRedoStack;
        }

        /// <summary>
        /// A new action invalidates any redo history, so after add A, undo, add B, action A can no
        /// longer be redone.
        /// </summary>
        public void AddUserSculptAction(UserSculptAction action)
        {
            _sculptActions.Value = _sculptActions.Value.WithAdded(action);
            _sculptActionUndoStack.Value = _sculptActionUndoStack.Value.Push(action);
            _sculptActionRedoStack.Value = ImmutableStack<UserSculptAction>.Empty;
        }

        public void UndoUserSculptAction()
        {
            if (_sculptActionUndoStack.Value.IsEmpty)
                return;

            var action = _sculptActionUndoStack.Value.Peek();
            // The top entry is popped even when it is no longer in the applied set. Such an entry
            // is discarded instead of being moved to redo, so the next undo reaches the entry
            // below it rather than peeking the same one again.
            _sculptActionUndoStack.Value = _sculptActionUndoStack.Value.Pop();

            if (_sculptActions.Value.Contains(action))
            {
                _sculptActions.Value = _sculptActions.Value.WithRemoved(action);
                _sculptActionRedoStack.Value = _sculptActionRedoStack.Value.Push(action);
            }
        }

        public void RedoUserSculptAction()
        {
            if (_sculptActionRedoStack.Value.IsEmpty)
                return;

            var action = _sculptActionRedoStack.Value.Peek();
            _sculptActionRedoStack.Value = _sculptActionRedoStack.Value.Pop();

            // Mirrors the undo rule: an entry already present in the applied set is popped and
            // discarded, so it is neither added twice nor pushed back onto the undo stack.
            if (!_sculptActions.Value.Contains(action))
            {
                _sculptActions.Value = _sculptActions.Value.WithAdded(action);
                _sculptActionUndoStack.Value = _sculptActionUndoStack.Value.Push(action);
            }
        }

        /// <summary>
        /// Forgets only the history; the applied actions stay, so the current sculpt remains
        /// visible but can no longer be undone or redone.
        /// </summary>
        public void ResetUndoRedoSculptStacks()
        {
            _sculptActionUndoStack.Value = ImmutableStack<UserSculptAction>.Empty;
            _sculptActionRedoStack.Value = ImmutableStack<UserSculptAction>.Empty;
        }

        /// <summary>
        /// Unlike ResetUndoRedoSculptStacks, this also empties the applied set, leaving no sculpt
        /// and no history.
        /// </summary>
        public void ClearUserSculptActions()
        {
            _sculptActions.Value = ImmutableCollection<UserSculptAction>.Empty;
            _sculptActionUndoStack.Value = ImmutableStack<UserSculptAction>.Empty;
            _sculptActionRedoStack.Value = ImmutableStack<UserSculptAction>.Empty;
        }
    }
}
