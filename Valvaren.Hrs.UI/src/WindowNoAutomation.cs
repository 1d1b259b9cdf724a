/*
 * A LegacyHRSToolWindow whose automation peer is always the shared NullGenericRootAutomationPeer
 * instance.
 */
using Valvaren.Hrs.UILogic;
using Valvaren.Controls;
using System.Windows.Automation.Peers;

namespace Valvaren.Hrs.UI
{
    public class WindowNoAutomation : LegacyHRSToolWindow
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return NullGenericRootAutomationPeer.Instance;
        }
    }
}
