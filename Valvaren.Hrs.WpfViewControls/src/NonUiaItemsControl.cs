using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// An items control kept out of UI automation (its items are rebuilt as the view changes).
    /// </summary>
    public class NonUiaItemsControl : ItemsControl
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return null;
        }
    }
}
