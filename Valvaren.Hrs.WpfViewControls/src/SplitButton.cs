using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// A toolbar button with a drop-down: clicking it runs its command, and its context menu (the
    /// drop-down) opens below it on the right mouse button or from the arrow part.
    /// </summary>
    public class SplitButton : Button
    {
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            if (ContextMenu != null)
            {
                ContextMenu.PlacementTarget = this;
                ContextMenu.Placement = PlacementMode.Bottom;
            }
            base.OnContextMenuOpening(e);
        }
    }
}
