/*
 * Keyboard modifier flags that combine bitwise; None is zero.
 */
using System;

namespace Valvaren.Hrs
{
    [Flags]
    public enum ModifierKeys
    {
        None = 0x0000,
        Shift = 0x0001,
        Ctrl = 0x0002,
        Alt = 0x0004,
        Windows = 0x0008
    }
}
