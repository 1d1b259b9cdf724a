/*
 * Enables and executes zoom and auxiliary-display commands for image viewports through WPF class
 * command bindings registered when an instance is constructed. Each CanExecute handler takes its
 * viewport from the command parameter, or from the focused view context when the parameter is
 * null. It claims the event only when that viewport has a non-null 3D volume; otherwise Handled
 * stays false so routing can go on. Zoom commands are carried out here by replacing the viewport's
 * Zoom value, while the remaining commands are forwarded to the HRS command manager. All handlers
 * are static and share only the two zoom step constants.
 */
#region Using Directives

using System;
using System.Windows.Input;

using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.DomainObjects;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812")]
    internal class ZoomPanCommandsHandler
    {
        #region Construction

        /// <summary>
        /// Registers one class-level binding per command, pairing each with an execute handler and
        /// its own CanExecute check; class bindings apply to the target class rather than to this
        /// instance.
        /// </summary>
        public ZoomPanCommandsHandler()
        {
            // Zoom in and zoom out share ExecuteZoom, which tells them apart by e.Command, but
            // each has its own limit check.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.ZoomIn,
                                    ExecuteZoom,
                                    CanZoomIn));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.ZoomOut,
                                    ExecuteZoom,
                                    CanZoomOut));

            // Fit, 50, 100 and 200 percent need only a viewport with a volume, so they all share
            // CanZoomToPrespecified.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.ZoomToFit,
                                    ExecuteZoom,
                                    CanZoomToPrespecified));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(
                ZoomPanCommands.Zoom50, ExecuteZoom, CanZoomToPrespecified));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.Zoom100,
                                    ExecuteZoom,
                                    CanZoomToPrespecified));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.Zoom200,
                                    ExecuteZoom,
                                    CanZoomToPrespecified));

            // Life size also needs a calibrated monitor, which CanZoomToLifeSize checks.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.LifeSize,
                                    ExecuteZoom,
                                    CanZoomToLifeSize));

            // Match ROI is not zoomed here; ForwardToHrs passes it on, and it is enabled only for
            // IViewContextSpr viewports.
            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.MatchROI, ForwardToHrs,
                                    CanZoomToMatchROI));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.AdvancedZoomInFloatingWindow,
                                    ForwardToHrs,
                                    CanShowInFloatingWindow));

            // Both the advanced-zoom and MPR auxiliary-screen commands share one check: the
            // viewport must not be floating and an auxiliary monitor must be present.
            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.AdvancedZoomOnAuxiliaryScreen,
                                    ForwardToHrs,
                                    CanShowOnAuxiliaryScreen));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.MPROnAuxiliaryScreen,
                                    ForwardToHrs,
                                    CanShowOnAuxiliaryScreen));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.VRColorOnAuxiliaryScreen,
                                    ForwardToHrs,
                                    CanShowVRColorOnAuxiliaryScreen));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(ZoomPanCommands.VRMIPOnAuxiliaryScreen,
                                    ForwardToHrs,
                                    CanShowVRMIPOnAuxiliaryScreen));
        }
        #endregion Construction

        #region Command implementations

        /// <summary>
        /// Forwards routed command events to HRS presentation layer.
        /// </summary>
        private static void ForwardToHrs(object sender, ExecutedRoutedEventArgs e)
        {
            // Forwards without any viewport check of its own; enabling is left to the CanExecute
            // handler bound to the same command.
            HrsCommandManager.SendCommandToHrs(e.Command as RoutedHrsCommand, e.Parameter);
            // Marking the event handled stops it from reaching other bindings further along the
            // route.
            e.Handled = true;
        }

        /// <summary>
        /// Determines if the command to show images in a floating window can execute.
        /// </summary>
        private static void CanShowInFloatingWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // A non-null parameter that is not an IContextViewport yields null here rather than
            // falling back to the focused view, so the handler declines the event.
            IContextViewport viewport = (e.Parameter != null ? e.Parameter : FocusViewProvider.FocusViewContext) as IContextViewport;
            if (viewport == null || !HasValidImages(viewport))
            {
                // Leaving Handled false, with CanExecute still at its default of false, lets
                // another binding along the route decide.
                e.Handled = false;
                return;
            }

            // flag to check whether the view is already in floating display area
            bool floatingViewport = false;

            if (viewport is IViewContext viewContext)
            {
                DisplayArea displayarea = viewContext.DisplayArea;
                // A missing display area or missing monitor information counts as not floating, so
                // the command stays enabled.
                if (displayarea != null && displayarea.MonitorInformation.Value != null)
                {
                    floatingViewport = displayarea.MonitorInformation.Value.Floating;
                }
            }

            // show in floating window enabled only if viewport is not already in floating display area
            e.CanExecute = !floatingViewport;
            e.Handled = true;
        }

        /// <summary>
        /// Determines if the command to show images on the auxiliary screen.
        /// </summary>
        private static void CanShowOnAuxiliaryScreen(object sender, CanExecuteRoutedEventArgs e)
        {
            IContextViewport viewport = (e.Parameter != null ? e.Parameter : FocusViewProvider.FocusViewContext) as IContextViewport;
            if (viewport == null || !HasValidImages(viewport))
            {
                e.Handled = false;
                return;
            }

            //flag to check whether the view is already in floating display area
            bool floatingViewport = false;

            if (viewport is IViewContext viewContext)
            {
                DisplayArea displayarea = viewContext.DisplayArea;
                if (displayarea != null && displayarea.MonitorInformation.Value != null)
                {
                    // Same floating test as CanShowInFloatingWindow; a viewport in a floating area
                    // cannot be sent to the auxiliary screen either.
                    floatingViewport = displayarea.MonitorInformation.Value.Floating;
                }
            }

            // show in auxiliary screen enabled if viewport is not in floating display area and
            // auxiliary screen is present
            e.CanExecute = !floatingViewport && UIHelpers.IsAuxMonitorPresent();
            e.Handled = true;
        }

        /// <summary>
        /// Determines if the VR Color can be shown on the auxiliary screen.
        /// </summary>
        /// <remarks>
        /// Currently this functionality is disabled.
        /// </remarks>
        private static void CanShowVRColorOnAuxiliaryScreen(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Determines if the VR MIP can be shown on the auxiliary screen.
        /// </summary>
        /// <remarks>
        /// Currently this functionality is disabled.
        /// </remarks>
        private static void CanShowVRMIPOnAuxiliaryScreen(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Determines if the Zoom In command can execute.
        /// </summary>
        private static void CanZoomIn(object sender, CanExecuteRoutedEventArgs e)
        {
            IContextViewport viewport = (e.Parameter != null ? e.Parameter : FocusViewProvider.FocusViewContext) as IContextViewport;
            if (viewport == null || !HasValidImages(viewport))
            {
                e.Handled = false;
                return;
            }

            // Disabled once the current zoom reports its maximum, so zoom in is offered only while
            // a further step is possible.
            e.CanExecute = !viewport.Zoom.Value.IsMaxZoom;
            e.Handled = true;
        }

        /// <summary>
        /// Determines if the Zoom Out command can execute.
        /// </summary>
        private static void CanZoomOut(object sender, CanExecuteRoutedEventArgs e)
        {
            IContextViewport viewport = (e.Parameter != null ? e.Parameter : FocusViewProvider.FocusViewContext) as IContextViewport;
            if (viewport == null || !HasValidImages(viewport))
            {
                e.Handled = false;
                return;
            }

            // Mirror of CanZoomIn: disabled once the current zoom reports its minimum.
            e.CanExecute = !viewport.Zoom.Value.IsMinZoom;
            e.Handled = true;
        }

        /// <summary>
        /// Life size needs a view context whose display area sits on a calibrated monitor; any
        /// missing link in that chain, or an uncalibrated monitor, declines the event.
        /// </summary>
        private static void CanZoomToLifeSize(object sender, CanExecuteRoutedEventArgs e)
        {
            IContextViewport viewport = (e.Parameter != null ? e.Parameter : FocusViewProvider.FocusViewContext) as IContextViewport;
            IViewContext viewContext = viewport as IViewContext;
            // DisplayArea is checked for null here, as in the floating checks.
            if (viewport == null || !HasValidImages(viewport) || viewContext == null ||
                viewContext.DisplayArea == null ||
                viewContext.DisplayArea.MonitorInformation.Value == null ||
                !viewContext.DisplayArea.MonitorInformation.Value.Calibrated)
            {
                e.Handled = false;
                return;
            }

            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Fixed zoom levels are always possible once a viewport with a volume is found.
        /// </summary>
        private static void CanZoomToPrespecified(object sender, CanExecuteRoutedEventArgs e)
        {
            IContextViewport viewport = (e.Parameter != null ? e.Parameter : FocusViewProvider.FocusViewContext) as IContextViewport;
            if (viewport == null || !HasValidImages(viewport))
            {
                e.Handled = false;
                return;
            }

            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Match ROI applies only to viewports that are also IViewContextSpr; all others decline.
        /// </summary>
        private static void CanZoomToMatchROI(object sender, CanExecuteRoutedEventArgs e)
        {
            IContextViewport viewport = (e.Parameter != null ? e.Parameter : FocusViewProvider.FocusViewContext) as IContextViewport;
            IViewContextSpr viewContext = viewport as IViewContextSpr;
            if (viewport == null || viewContext == null || !HasValidImages(viewport))
            {
                e.Handled = false;
                return;
            }

            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Executes the zoom command.
        /// </summary>
        private static void ExecuteZoom(object sender, ExecutedRoutedEventArgs e)
        {
            // With no usable viewport the method returns and leaves Handled false.
            IContextViewport viewport = (e.Parameter != null ? e.Parameter : FocusViewProvider.FocusViewContext) as IContextViewport;
            if (viewport == null || !HasValidImages(viewport))
                return;

            // The current zoom is read so the step commands can derive their factor from it; the
            // fixed-level commands ignore it.
            Zoom currentZoom = viewport.Zoom.Value;
            double currentZoomFactor = currentZoom.Factor;
            Zoom newZoom;

            if (e.Command == ZoomPanCommands.ZoomIn)
            {
                // Example: a factor of 2.0 becomes 3.0.
                newZoom = currentZoom.WithFactor(currentZoomFactor * _zoomInFactor);
            }
            else if (e.Command == ZoomPanCommands.ZoomOut)
            {
                // Example: a factor of 3.0 becomes 1.5, so zooming in and then out from 2.0 lands
                // at 1.5, not 2.0.
                newZoom = currentZoom.WithFactor(currentZoomFactor * _zoomOutFactor);
            }
            else if (e.Command == ZoomPanCommands.ZoomToFit)
            {
                // Fit is a factor of 1.0 relative to the view, unlike the absolute factors below.
                newZoom = new Zoom(1.0, ZoomMode.RelativeToView);
            }
            else if (e.Command == ZoomPanCommands.Zoom50)
            {
                newZoom = new Zoom(0.5, ZoomMode.Absolute);
            }
            else if (e.Command == ZoomPanCommands.Zoom100)
            {
                newZoom = new Zoom(1.0, ZoomMode.Absolute);
            }
            else if (e.Command == ZoomPanCommands.Zoom200)
            {
                newZoom = new Zoom(2.0, ZoomMode.Absolute);
            }
            else if (e.Command == ZoomPanCommands.LifeSize)
            {
                newZoom = new Zoom(1.0, ZoomMode.LifeSize);
            }
            else
            {
                // Reached only if ExecuteZoom is bound to a command not listed above.
                throw new InvalidOperationException("Called with invalid command");
            }

            // The new zoom is assigned first, and the viewport is then selected through its own
            // Selection, so the zoomed viewport also becomes the selected one.
            viewport.Zoom.Value = newZoom;
            Selectable selectableViewport = viewport as Selectable;
            selectableViewport.Selection.Select(selectableViewport);
            e.Handled = true;
        }
        #endregion Command implementations

        #region Helpers
        /// <summary>
        /// True only for viewports that are IContextCommon with a non-null volume. Every handler
        /// except the two VR ones and ForwardToHrs uses it to decide whether to act.
        /// </summary>
        private static bool HasValidImages(IContextViewport viewport)
        {
            // Note that not all IContextViewports have volume.
            IContextCommon contextCommon = viewport as IContextCommon;
            return (contextCommon != null && contextCommon.Volume3d.Value != null);
        }

        #endregion Helpers

        #region Member Data

        /// <summary>
        /// Zoom step multipliers: zoom in multiplies by 1.5 and zoom out halves, so the two steps
        /// do not cancel each other.
        /// </summary>
        private const double _zoomInFactor = 1.5;
        private const double _zoomOutFactor = 0.5;

        #endregion Member Data
    }
}
