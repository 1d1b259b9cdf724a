/*
 * Binds the ContextMenu command class-wide on the global command target. On execution it checks
 * the focused view context against three view-context interfaces in turn. If the first matching
 * one has a non-null sequence value, it runs the context-menu presenter with the command's sender.
 */
using System.Windows.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Opens the context menu in response to the ContextMenu command.
    /// </summary>
    public class ContextMenuHandler
    {
        public ContextMenuHandler()
        {
            // The binding is registered per class rather than on one element, so it applies to
            // every element of the global target's type.
            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ApplicationCommands.ContextMenu, Execute));
        }

        /// <summary>
        /// The three checks differ only in the interface tried; the first interface the context
        /// implements with a non-null Sequence.Value runs the presenter, and otherwise nothing
        /// opens.
        /// </summary>
        private static void Execute(object sender, ExecutedRoutedEventArgs e)
        {
            var contextSequence = FocusViewProvider.FocusViewContext as IViewContextMpr;
            if (contextSequence != null && contextSequence.Sequence.Value != null)
            {
                UIFactory.Get<IPresenterContextMenu>().Execute(sender);
            }
            else
            {
                var contextSequenceVR = FocusViewProvider.FocusViewContext as IViewContextVR;
                if (contextSequenceVR != null && contextSequenceVR.Sequence.Value != null)
                {
                    UIFactory.Get<IPresenterContextMenu>().Execute(sender);
                }
                else
                {
                    var contextSequenceSpr = FocusViewProvider.FocusViewContext as IViewContextSpr;
                    if (contextSequenceSpr != null && contextSequenceSpr.Sequence.Value != null)
                    {
                        UIFactory.Get<IPresenterContextMenu>().Execute(sender);
                    }
                }
            }
            // This is set even when no menu was shown, so the command never routes further once it
            // reaches this binding.
            e.Handled = true;
        }
    }
}
