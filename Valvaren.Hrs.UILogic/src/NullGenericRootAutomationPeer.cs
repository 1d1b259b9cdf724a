/*
 * Supplies one shared automation peer whose child list is always empty, so automation tree walks
 * end here; reading Instance logs an error the first time only.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using log4net;

namespace Valvaren.Hrs.UILogic
{
  public class NullGenericRootAutomationPeer : GenericRootAutomationPeer
  {
    private static bool _logged = false;
    /// <summary>
    /// Built once during type initialization around a fresh, unattached UIElement; each Instance
    /// read returns this same object.
    /// </summary>
    private static readonly AutomationPeer _peer = new NullGenericRootAutomationPeer();

    public static AutomationPeer Instance
    {
      get
      {
        if (!_logged) 
        {
          _log.Error("AutomationPeer created for VisualObjectHost - MSAA/UIA client present on system, could cause serious memory issues");
          _logged = true;
        }
        return _peer;
      }
    }

    private NullGenericRootAutomationPeer()
      : base(new UIElement())
    {
    }

    /// <summary>
    /// The Automation peer tree needs at some point to end
    /// before the owner. Override allows this to be no-op
    /// </summary>
    private List<AutomationPeer> _children = new List<AutomationPeer>();

    /// <summary>
    /// Returns the same empty list on every call, so no children ever appear below this peer.
    /// </summary>
    protected override List<AutomationPeer> GetChildrenCore()
    {
      return _children;
    }

    private static readonly ILog _log = LogManager.GetLogger(typeof(NullGenericRootAutomationPeer));
  }
}
