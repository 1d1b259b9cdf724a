/*
 * Declares an interface whose implementers add user sculpt actions, undo and redo them, reset the
 * undo/redo stacks and clear the actions.
 */
using Valvaren.Hrs.VR.Data;
using Valvaren.Hrs.VR.Exceptions;
using log4net;

namespace Valvaren.Hrs.VR.Control
{
    //Classes or interfaces that action UserSculptList
    public interface IUserSculptMutator
    {
        void AddUserSculptAction(UserSculptAction action);
        void UndoUserSculptAction();
        void RedoUserSculptAction();
        void ResetUndoRedoSculptStacks();
        void ClearUserSculptActions();
    }

}
