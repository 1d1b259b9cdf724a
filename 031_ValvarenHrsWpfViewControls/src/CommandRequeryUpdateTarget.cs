using System.ComponentModel;
using System.Windows.Input;
using Valvaren.Hrs.Common.Presentation.Tools;
using Valvaren.Hrs.Framework.Control;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// Keeps a toolbar command's enabled state following its tool: when an overlay implementing the
    /// tool changes (its NotAvailableForReasons among them), WPF is asked to query the command's
    /// CanExecute again.
    /// </summary>
    public class CommandRequeryUpdateTarget
    {
        public CommandRequeryUpdateTarget(ViewControlHost viewControlHost, Tool tool, RoutedCommand command)
        {
            Tool = tool;
            Command = command;
            viewControlHost.AddToolChangedHandler(tool, (s, e) => CommandManager.InvalidateRequerySuggested());
        }

        public Tool Tool { get; private set; }

        public RoutedCommand Command { get; private set; }
    }
}
