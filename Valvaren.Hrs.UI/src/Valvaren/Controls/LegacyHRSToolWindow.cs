using System.Windows;

namespace Valvaren.Controls
{
    /// <summary>
    /// The product's tool window (Valvaren.Controls, not recovered): a window that stays out of the
    /// task bar, the base of the HRS dialogs.
    /// </summary>
    public class LegacyHRSToolWindow : Window
    {
        public LegacyHRSToolWindow()
        {
            ShowInTaskbar = false;
            WindowStyle = WindowStyle.ToolWindow;
        }
    }
}
