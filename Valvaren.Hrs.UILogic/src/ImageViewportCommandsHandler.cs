/*
 * Registers class-level WPF command bindings on the global command target for two zoom-window
 * commands and their two auxiliary-screen variants, and each pair shares one execute handler and
 * one can-execute handler. The can-execute handlers decide from the view context in the command
 * parameter or, failing that, from the focused view.
 */
using System.Windows.Input;

using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.UILogic
{
    internal class ImageViewportCommandsHandler
    {
        public ImageViewportCommandsHandler()
        {
            // RegisterClassCommandBinding attaches the binding to the given type, so it applies to
            // every instance of that type rather than to a single element.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                                                       new CommandBinding(ImageViewportCommands.DisplayZoomWindow1,
                                                                          DisplayZoomWindow, CanShowZoomWindow));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                                                       new CommandBinding(ImageViewportCommands.DisplayZoomWindow,
                                                                          DisplayZoomWindow, CanShowZoomWindow));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                                                       new CommandBinding(
                                                           ImageViewportCommands.DisplayZoomWindowonAuxiliaryScreen1,
                                                           DisplayZoomWindowOnAuxiliary, CanShowZoomWindowOnAuxiliary));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                                                       new CommandBinding(
                                                           ImageViewportCommands.DisplayZoomWindowonAuxiliaryScreen,
                                                           DisplayZoomWindowOnAuxiliary, CanShowZoomWindowOnAuxiliary));
        }

        /// <summary>
        /// The view context comes from the command parameter or, when that is null, from the
        /// focused view. An IViewContextMpr context marks the command as handled and not
        /// executable. Any other context leaves the event unhandled, so routing and other bindings
        /// decide.
        /// </summary>
        private static void CanShowZoomWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            var viewContextMpr = (e.Parameter ?? FocusViewProvider.FocusViewContext) as IViewContextMpr;
            if (viewContextMpr != null)
            {
                e.Handled = true;
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Applies the same rule as CanShowZoomWindow to the auxiliary-screen commands.
        /// </summary>
        private static void CanShowZoomWindowOnAuxiliary(object sender, CanExecuteRoutedEventArgs e)
        {
            var viewContextMpr = (e.Parameter ?? FocusViewProvider.FocusViewContext) as IViewContextMpr;
            if (viewContextMpr != null)
            {
                e.Handled = true;
                e.CanExecute = false;
            }
        }

        private static void DisplayZoomWindow(object e, ExecutedRoutedEventArgs args)
        {
        }

        private static void DisplayZoomWindowOnAuxiliary(object e, ExecutedRoutedEventArgs args)
        {
        }

        /// <summary>
        /// Returns true only when the viewport is also an IContextCommon whose Volume3d holds a
        /// non-null value.
        /// </summary>
        private static bool HasValidImages(IContextViewport viewport)
        {
            var contextCommon = viewport as IContextCommon;

            return contextCommon != null && contextCommon.Volume3d.Value != null;
        }
    }
}
