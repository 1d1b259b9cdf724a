using System.Windows;
using System.Windows.Automation.Peers;
using Valvaren.Hrs.UILogic;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// Popup window kept out of UI automation, as WindowNoAutomation is (the base of
    /// SelectLayoutWnd's XAML).
    /// </summary>
    public class PopupNoAutomation : Window
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return NullGenericRootAutomationPeer.Instance;
        }
    }
}
