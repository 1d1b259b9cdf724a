using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Class to handle Mangifying glass Commands
    /// </summary>
    class MagnifyingGlassCommandsHandler
    {
        /// <summary>
        /// Constructor to MagnifyingGlassCommandsHandler
        /// </summary>
        public MagnifyingGlassCommandsHandler()
        {
           // The binding is registered on the class of the global target, so it applies to every
           // instance of that type and not to one element. Constructing this handler more than
           // once adds the binding again.
           CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                new CommandBinding(MagnifyingGlassCommands.Launchmagnifyingglass1, LaunchMG, CanLaunchMG));
        }        

        /// <summary>
        /// To check Launch MG command is executable
        /// </summary>
        /// <param name="sender">sender </param>
        /// <param name="e">CanExecuteRoutedEventArgs</param>
        private static void CanLaunchMG(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always executable here; whether anything happens is decided when the command runs.
            e.CanExecute = true;
        }

        /// <summary>
        /// To send Launch MG Command
        /// </summary>
        /// <param name="sender">sender </param>
        /// <param name="e">ExecutedRoutedEventArgs</param>
        private static void LaunchMG(object sender, ExecutedRoutedEventArgs e)
        {
            // Handled is set before the check, so the command stops routing even when nothing is
            // sent.
            e.Handled = true;
            // The message goes to Hrs only when some view context of the active stage holds a
            // sequence with a value.
            if (AnyUnmanagedViewport())
            {
                HrsCommandManager.SendCommandToHrs(MagnifyingGlassCommands.Launchmagnifyingglass1, null);
            }
        }

        /// <summary>
        /// Checks whether any view context of the active stage holds a sequence
        /// </summary>
        private static bool AnyUnmanagedViewport()
        {
            Root root = Root.GetRoot();
            Stage stage = root.ActiveStage;

            // stage can be null if we receive an MG message while processing a verb, because the 
            // current stage will have been deactivated.  In this case, just return false to disable
            // the option.  This will be sorted out once the current verb is completed and a new stage
            // activated.
            // Bug 117587 indicate that there may be cases at startup where this can be null.  
            if (stage != null)
            {
                // Returns on the first match, so the cost grows only until a viewport with a
                // loaded sequence is found.
                foreach (DisplayArea displayArea in stage.DisplayAreas)
                {
                    foreach (IViewContext viewContext in displayArea.ViewContexts)
                    {
                        IViewContextSequence sagAbsViewContext = viewContext as IViewContextSequence;

                        // Each level can be null. A view context that is not a sequence view, or
                        // one with no sequence or no value, does not count.
                        if ((sagAbsViewContext != null) && (sagAbsViewContext.Sequence != null) &&
                                (sagAbsViewContext.Sequence.Value != null))
                        {
                            return true;
                        }

                    }
                }
            }
            return false;
        }

    }
}
