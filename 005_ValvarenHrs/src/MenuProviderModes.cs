/*
 * Flags for where a menu provider appears; they combine bitwise, and All sets all five bits.
 */
using System;

namespace Valvaren.Hrs
{
    [Flags]
    public enum MenuProviderModes
    {
        ShowInHrsPrefs = 0x0001,
        ShowInHrsContextMenu = 0x0002,
        ShowInHrsToolBar = 0x0004,
        ActiveViewMenu = 0x0008,
        OverlayMenu = 0x0010,
        All = ShowInHrsPrefs | ShowInHrsContextMenu | ShowInHrsToolBar | ActiveViewMenu | OverlayMenu
    }
}
