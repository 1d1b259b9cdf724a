using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// The managed side of the command router that the native code and the services reach through
    /// CommandRouterInteropProvider: runs commands, and lists the menu providers and the current
    /// tool.
    /// </summary>
    public interface ICommandRouterInterop
    {
        void ExecuteCommand(RoutedHrsCommand command, object parameter);

        IEnumerable<IMenuProvider> ToolBarMenuProviders { get; }

        /// <summary>
        /// The context menu providers, each with whether it serves all views.
        /// </summary>
        IEnumerable<KeyValuePair<IMenuProvider, bool>> ContextMenuProviders { get; }

        Guid ToolId { get; }
    }
}
