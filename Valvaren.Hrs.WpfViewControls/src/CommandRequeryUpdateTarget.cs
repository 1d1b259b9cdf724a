using System.Windows.Input;
using Valvaren.Hrs.Common.Presentation.Tools;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// Keeps a toolbar command's enabled state following its tool: when an overlay implementing the
    /// tool changes (its NotAvailableForReasons among them) the target is invalidated, and its
    /// update asks WPF to query the command's CanExecute again.
    /// </summary>
    public class CommandRequeryUpdateTarget : ImmediateUpdateTargetBase
    {
        public CommandRequeryUpdateTarget(ViewControlHost viewControlHost, Tool tool, RoutedCommand command)
        {
            Tool = tool;
            Command = command;
            viewControlHost.AddToolChangedHandler(tool, (s, e) => Invalidate());
        }

        public Tool Tool { get; private set; }

        public RoutedCommand Command { get; private set; }

        public override void ForegroundUpdateStep(Resolution resolution, bool backgroundStepFailed)
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
