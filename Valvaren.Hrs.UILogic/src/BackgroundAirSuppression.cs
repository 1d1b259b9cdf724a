using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Background-air suppression of views newly placed in a display area: where the feature is
    /// enabled for a view (licensed, see IContextApplication.EnableBackgroundAirSuppression), the
    /// host is told to apply it to that view.
    /// </summary>
    public static class BackgroundAirSuppression
    {
        public static void ApplyTo(IViewContext viewContext)
        {
            if (viewContext != null && viewContext.EnableBackgroundAirSuppression.Value)
            {
                HrsCommandManager.SendCommandToHrs(ManagedWindowLevelCommands.ChangeAirBackgroundSupression, viewContext);
            }
        }

        public static void ApplyTo(IEnumerable<IViewContextSocketGroup> socketGroups)
        {
            foreach (var socket in socketGroups.SelectMany(sg => sg.Sockets))
            {
                ApplyTo(socket.ViewContext);
            }
        }
    }
}
