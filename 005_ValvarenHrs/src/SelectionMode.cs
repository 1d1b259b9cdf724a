/*
 * Selection capability flags combined bitwise; None has no bits set.
 */
using System;

namespace Valvaren.Hrs
{
    [Flags]
    public enum SelectionMode
    {
        None = 0x0000,
        Enabled = 0x0001,
        AllowMultipleSelect = 0x0002,
        AllowHeterogeneousSelect = 0x0004
    }
}
