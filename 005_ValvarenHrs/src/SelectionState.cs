/*
 * Selection state flags combined bitwise, so an item can be both Selected and Active.
 */
using System;

namespace Valvaren.Hrs
{
    [Flags]
    public enum SelectionState
    {
        None = 0x0000,
        Selected = 0x0001,
        Active = 0x0002,
        Drag = 0x0004
    }
}
