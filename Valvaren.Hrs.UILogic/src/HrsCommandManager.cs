using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.Input;

namespace Valvaren.Hrs.UILogic
{
    /// <summary> A command manager to wire up to the "other" ICommand implementations.</summary>
    public static class HrsCommandManager
    {
        #region Data

        #region Events
        /// <summary>Raised when a command is sent to the host.</summary>
        public static event EventHandler<HrsCommandEventArgs> CommandEvent;
        #endregion

        private static Guid _toolId = new Guid("44648D74-889D-4f1a-B005-A418B49C76FC");
        private static List<StackOfInputGestureRoutedHrsCommands> _currentShortcuts = new List<StackOfInputGestureRoutedHrsCommands>();
        #endregion

        #region Constructors
        /// <summary> Static ctor wires up the handlers on the static command bindings. </summary>
        static HrsCommandManager()
        {
            // Builds the initial gesture stacks before the settings handler is hooked, so a
            // settings change can always unbind an existing set first.
            WireInputGestures();

            // Add a mouse move gesture to the mpr command
            MprCommands.Default.InputGestures.Add(new MouseMoveGesture());

            // Add a mouse move gesture to the vr crop command
            VRCommands.AdjustVolumeBoundsCommand.InputGestures.Add(new MouseMoveGesture());

            // Hook Property Change Event to reset the Input Gestures
            ApplicationSettings.Instance.PropertyChanged += Current_PropertyChanged;

            //Register for all Commands that are not view based, so that we can listen in the preview handler
            foreach (RoutedHrsCommand hrsCmd in HrsCommandsUtils.NonViewCommands)
            {
                // A class binding on the global target type applies to every instance of that
                // type. Non-view commands reaching any such element are forwarded to the host and
                // marked handled.
                CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(hrsCmd, ForwardToHrs));
            }

            //Register Handlers for commands that are unmanaged with KB shortcuts (unmanaged/UnmanagedImage)
            foreach (var hrsCmd in HrsCommandsUtils.UnmanagedCommandsWithKbShortcuts.Where(cmd => cmd.ViewType == HrsCommandViewType.Image))
            {
                // Leaving Handled false lets these image commands keep routing, so the unmanaged
                // view still receives its keyboard shortcuts.
                CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
                                                           new CommandBinding(hrsCmd,
                                                                              (s, e) => { e.Handled = false; }));
            }

            //In case the commands are registered at runtime, ensure that commands targeted at the target are
            //sent to hrs via the command bindings above
            HrsCommandsUtils.RuntimeCommandAdded += c =>
            {
                // Runtime commands are forwarded only when they target the target view type. Other
                // runtime commands get no class binding here.
                if (c.ViewType == HrsCommandViewType.Target)
                {
                    CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(c, ForwardToHrs));
                }
            };
        }
        #endregion

        #region Properties

        /// <summary>The tool identifier.</summary>
        public static Guid ToolId
        {
            get { return _toolId; }
        }
        #endregion

        #region Methods

        /// <summary> <para>Executes the provided command against the current command target.</para>
        /// 	<para>Support HrsCommandViewType.Image and HrsCommandViewType.Target types only.</para>
        /// </summary>
        public static void ExecuteCommand(RoutedHrsCommand cmd, object param)
        {
            // Commands must run on the UI thread. From any other thread the call is queued with
            // BeginInvoke and returns before the command runs.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                ExecuteCommandImpl(cmd, param);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                           new Action(() => ExecuteCommandImpl(cmd, param)));
            }
        }

        /// <summary> <para>Check if executable the provided command against the current command target</para>
        /// 	<para>Support HrsCommandViewType.Image and HrsCommandViewType.Target types only.</para>
        /// </summary>
        public static bool CanExecuteCommand(RoutedHrsCommand cmd, object param)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                return CanExecuteCommandImpl(cmd, param);
            }
            else
            {
               // Invoke blocks the calling thread until the UI thread has evaluated the check, so
               // the result can be returned directly.
               return (bool)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                          new Func<bool>(() => CanExecuteCommandImpl(cmd, param)));
            }
        }

        /// <summary>
        /// Sends a command to the host.
        /// </summary>
        /// <param name="hrsCommand">The hrs command.</param>
        /// <param name="param">The input parameters for the command.</param>
        /// <exception cref="System.ArgumentNullException">hrsCommand</exception>
        public static void SendCommandToHrs(RoutedHrsCommand hrsCommand, object param = null)
        {
            if (hrsCommand == null)
                throw new ArgumentNullException("hrsCommand");

            // The sender is always null. Subscribers identify the command only through the event
            // args.
            EventHelper.RaiseEvent(CommandEvent, null, new HrsCommandEventArgs(hrsCommand, param));
        }

        /// <summary>
        /// Sends a command to the host synchronously and returns the result.
        /// </summary>
        /// <param name="hrsCommand">The hrs command.</param>
        /// <param name="param">The input parameters for the command.</param>
        /// <returns>
        /// The return value of the command.
        /// </returns>
        /// <exception cref="ArgumentNullException">hrsCommand</exception>
        public static object SendSynchroCommandToHrs(RoutedHrsCommand hrsCommand, object param)
        {
            if (hrsCommand == null)
                throw new ArgumentNullException("hrsCommand");
            var args = new HrsCommandEventArgs(hrsCommand, param);
            EventHelper.RaiseEvent(CommandEvent, null, args);
            // The event is raised synchronously, so Result holds whatever a handler set during the
            // call. With no subscribers it keeps the value the args object started with.
            return args.Result;
        }

        /// <summary> Add the Preview Command Handlers to a view.</summary>
        public static void AddPreviewCommandHandlers(UIElement view)
        {
            CommandManager.AddPreviewCanExecuteHandler(view, PreviewCanExecuteHandler);
            CommandManager.AddPreviewExecutedHandler(view, PreviewExecutedHandler);
        }

        /// <summary> Remove the Preview Command Handlers from a view. Shouldnt be used except in testing (or teardown).</summary>
        public static void RemovePreviewCommandHandlers(UIElement view)
        {
            CommandManager.RemovePreviewCanExecuteHandler(view, PreviewCanExecuteHandler);
            CommandManager.RemovePreviewExecutedHandler(view, PreviewExecutedHandler);
        }

        /// <summary>Add an "override" command binding to the current binding for the provided input gesture.</summary>
        public static void AddOverrideCommandToInputGesture(RoutedHrsCommand cmd, InputGesture gesture)
        {
            // Only the first stack with an equivalent gesture gets the override. If no stack
            // matches, nothing happens.
            foreach (var sc in _currentShortcuts)
            {
                if (InputGesturesAreEquivalent(sc.Gesture, gesture))
                {
                    sc.AddOverrideCommandBindingToInputGesture(cmd);
                    break;
                }
            }
        }

        /// <summary>Remove (restore original) the "override" command binding to the current binding for the provided input gesture.</summary>
        public static void RemoveOverrideCommandFromInputGesture(InputGesture gesture)
        {
            foreach (var sc in _currentShortcuts)
            {
                if (InputGesturesAreEquivalent(sc.Gesture, gesture))
                {
                    sc.RemoveOverrideCommandBindingFromInputGesture();
                    break;
                }
            }
        }
        #endregion

        #region Static Helper Methods

        /// <summary>
        /// Current property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void Current_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A null or empty property name means all properties changed, so it also triggers a
            // rebind.
            if (e.PropertyName == null || e.PropertyName.Length == 0 || string.Compare(e.PropertyName, "Shortcuts", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(e.PropertyName, "WheelScrollBySlab", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(e.PropertyName, "PowerScrollBySlab", StringComparison.OrdinalIgnoreCase) == 0)
            {
                //unbind all the *current* input gestures
                foreach (var sc in _currentShortcuts)
                {
                    // With a single binding the stack becomes empty. With overrides only the
                    // bottom (original) binding is dropped, so after this step just the stacks
                    // with overrides keep a command.
                    sc.UnbindCommandFromInputGesture();
                }

                //rewire them up
                WireInputGestures();
            }
        }

        /// <summary>
        /// Wires the input gestures.
        /// </summary>
        private static void WireInputGestures()
        {
            //Store the original shortcut to input gesture associations
            _currentShortcuts.RemoveAll(ShortcutIsNotInModalMode);

            // Any stack not matched below stays behind in the old list and is dropped when that
            // list is replaced.
            var newShortcuts = new List<StackOfInputGestureRoutedHrsCommands>();

            var shortcuts = ApplicationSettings.Instance.Shortcuts;

            // Enumerated lazily, so the scroll settings are read while the loop runs, not when
            // this line executes.
            var activeCommandShortcutCombos = AddScrollShortcutConfiguration(shortcuts);

            foreach (var kvp in activeCommandShortcutCombos)
            {
                StackOfInputGestureRoutedHrsCommands sioir = null;
                if (_currentShortcuts.Count > 0)
                {
                    foreach (var sc in _currentShortcuts)
                    {
                        // Reusing a surviving stack puts the new base command underneath its
                        // overrides, so an active override keeps the gesture across a settings
                        // change.
                        if (InputGesturesAreEquivalent(sc.Gesture, kvp.Value))
                        {
                            sc.BindCommandToInputGesture(kvp.Key);
                            sioir = sc;
                            // Removing the stack stops a second shortcut from matching it. The
                            // break that follows is required because the list is changed during
                            // the foreach.
                            _currentShortcuts.Remove(sc);
                            break;
                        }
                    }
                }

                if (sioir == null)
                {
                    sioir = new StackOfInputGestureRoutedHrsCommands(kvp.Value, kvp.Key);
                }

                newShortcuts.Add(sioir);
            }

            //New gestures ==> we store this sequences as they can be overriden in modal scenarios
            _currentShortcuts = newShortcuts;
        }

        /// <summary>
        /// Yields the configured shortcuts first, then the wheel-up, wheel-down and middle-drag
        /// gestures. The settings choose page or row scrolling, and slab or slice power scroll.
        /// </summary>
        private static IEnumerable<KeyValuePair<RoutedHrsCommand, InputGesture>> AddScrollShortcutConfiguration(Shortcuts shortcuts)
        {
            foreach (var scut in shortcuts.ActiveShortcuts)
            {
                yield return scut;
            }

            var pageMode = ApplicationSettings.Instance.WheelScrollBySlab;
            var powerScrollRowMode = ApplicationSettings.Instance.PowerScrollBySlab;

            RoutedHrsCommand command = pageMode ? ManagedImageViewportCommands.PageBackward : ManagedImageViewportCommands.RowBackward;
            InputGesture gesture = new MouseWheelUpGesture(System.Windows.Input.ModifierKeys.None);
            yield return new KeyValuePair<RoutedHrsCommand, InputGesture>(command, gesture);

            command = pageMode ? ManagedImageViewportCommands.PageForward : ManagedImageViewportCommands.RowForward;
            gesture = new MouseWheelDownGesture(System.Windows.Input.ModifierKeys.None);
            yield return new KeyValuePair<RoutedHrsCommand, InputGesture>(command, gesture);

            command = powerScrollRowMode ? ManagedImageViewportCommands.PowerScrollSlab : ManagedImageViewportCommands.PowerScrollSlice;
            gesture = new MouseMoveGesture(MouseButton.Middle);
            yield return new KeyValuePair<RoutedHrsCommand, InputGesture>(command, gesture);
        }

        /// <summary> Forwards a command to the underling drawable host.</summary>
        private static void ForwardToHrs(object sender, ExecutedRoutedEventArgs e)
        {
            // Forward the command with the specified params
            SendCommandToHrs(e.Command as RoutedHrsCommand, e.Parameter);
            // Marking the event handled stops the command from routing any further.
            e.Handled = true;
        }

        /// <summary> Execute a command against the target with the provided params.  </summary>
        private static void ExecuteCommandImpl(RoutedHrsCommand cmd, object param)
        {
            //Command must target the active view.
            if (cmd.ViewType == HrsCommandViewType.ManagedImage)
            {
                // Managed image commands run only against a non-2D active view. A null parameter
                // is replaced by the active view context.
                if (ActiveViewProvider.HasActiveView && !ActiveViewProvider.IsView2D)
                {
                    if (param == null)
                        param = ActiveViewProvider.ActiveViewContext;
                    cmd.Execute(param, ActiveViewProvider.ActiveVisual);
                }
            }
            else if (cmd.ClassType == HrsCommandClassTypes.MarkerCommand)
            {
                // execute marker commands only on a main window, e.g. active window
                cmd.Execute(param, CommandTargetProvider.CommandTarget);
            }
            else if (ActiveViewProvider.HasActiveView) //If some view has focus
            {
                if (ActiveViewProvider.IsView2D) //If 2DView::CommandDispatcher
                {
                    // 2D views receive commands through the command target, not through the visual
                    // itself.
                    cmd.Execute(param, CommandTargetProvider.CommandTarget);
                }
                else
                {
                    cmd.Execute(param, ActiveViewProvider.ActiveVisual);
                }
            }
        }

        /// <summary> Can execute a command against the target with the provided params.  </summary>
        private static bool CanExecuteCommandImpl(RoutedHrsCommand cmd, object param)
        {
            //Command must target the active view.
            if (cmd.ViewType == HrsCommandViewType.ManagedImage)
            {
                // Mirrors the routing in ExecuteCommandImpl. A command must be answerable in the
                // same place it would run.
                return ActiveViewProvider.HasActiveView && !ActiveViewProvider.IsView2D && cmd.CanExecute(param, ActiveViewProvider.ActiveVisual);
                
            }
            if (cmd.ClassType == HrsCommandClassTypes.MarkerCommand)
            {
                return cmd.CanExecute(param, CommandTargetProvider.CommandTarget);
                
            }
            if (ActiveViewProvider.HasActiveView) //If some view has focus
            {
                return ActiveViewProvider.IsView2D ? cmd.CanExecute(param, CommandTargetProvider.CommandTarget) : cmd.CanExecute(param, ActiveViewProvider.ActiveVisual);
            }
            // With no active view, only marker commands can ever report that they can execute.
            return false;
        }

        /// <summary> Preview Can Execute Routed event. </summary>
        private static void PreviewCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            var rhc = e.Command as RoutedHrsCommand;
            // For image commands this decides executability before normal routing. Every other
            // case only sends the web-session keep-alive.
            if (rhc != null && rhc.ViewType == HrsCommandViewType.Image)
            {
                if (ActiveViewProvider.HasActiveView)
                {
                    if (ActiveViewProvider.IsView2D)
                    {
                        e.Handled = true;
                        e.CanExecute = true;
                    }
                    else if (!(e.Source as UIElement).IsDescendantOf(ActiveViewProvider.ActiveVisual))
                    {
                        e.Handled = true;
                        e.CanExecute = rhc.CanExecute(e.Parameter, ActiveViewProvider.ActiveVisual);

                        //If we are in a web session, always fire off keep alive event (silently)
                        if ((bool)Application.Current.Properties["IsWebSession"])
                        {
                            SendCommandToHrs(CommonToolsCommands.WebSessionKeepAliveCommand, null);
                        }
                    }
                }
                else
                {
                    //If we are in a web session, always fire off keep alive event (silently)
                    if ((bool)Application.Current.Properties["IsWebSession"])
                    {
                        SendCommandToHrs(CommonToolsCommands.WebSessionKeepAliveCommand, null);
                    }
                    
                    // With no active view, image commands are reported as not executable instead
                    // of routing on.
                    e.Handled = true;
                    e.CanExecute = false;                    
                }
            }
            else
            {
                //If we are in a web session, always fire off keep alive event (silently)
                if ((bool)Application.Current.Properties["IsWebSession"])
                {
                    SendCommandToHrs(CommonToolsCommands.WebSessionKeepAliveCommand, null);
                }
            }
        }

        /// <summary> Preview Execute Routed event. </summary>
        private static void PreviewExecutedHandler(object sender, ExecutedRoutedEventArgs e)
        {
            //assert that this is an hrs command - if it isnt we're not interested
            var cmd = e.Command as RoutedHrsCommand;
            if (cmd == null)
                return;
            // Same routing as the preview CanExecute handler. A 2D view goes to the host, an
            // outside source is redirected to the active visual, and a source inside the view
            // routes normally.
            if (cmd.ViewType == HrsCommandViewType.Image)
            {
                if (ActiveViewProvider.HasActiveView)
                {
                    if  (ActiveViewProvider.IsView2D)
                    {
                        SendCommandToHrs(cmd, e.Parameter); 
                        e.Handled = true;
                    }
                    else if(!(e.Source as UIElement).IsDescendantOf(ActiveViewProvider.ActiveVisual))
                    {
                        cmd.Execute(e.Parameter, ActiveViewProvider.ActiveVisual);
                        e.Handled = true;
                    }
                }
                else
                {
                    // With no active view the command is swallowed so no other element handles it.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Check to see if two input gestures are equivalent.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool InputGesturesAreEquivalent(InputGesture left, InputGesture right)
        {
            var leftMouseGesture = left as MouseGesture;
            var rightMouseGesture = right as MouseGesture;
            var leftHrsGesture = left as HrsMouseGesture;
            var rightHrsGesture = right as HrsMouseGesture;

            // The mouse and Hrs mouse checks run first. A pair they cannot decide falls through to
            // the key checks and then the wheel checks, ending false.
            if (leftMouseGesture != null)
            {
                if (rightMouseGesture != null)
                {
                    return leftMouseGesture.MouseAction == rightMouseGesture.MouseAction &&
                           leftMouseGesture.Modifiers == rightMouseGesture.Modifiers;
                }

                if (rightHrsGesture != null)
                {
                    return AreEquivalentMouseGestureAndHrsMouseGesture(leftMouseGesture, rightHrsGesture);
                }
            }

            if (leftHrsGesture != null)
            {
                if (rightMouseGesture != null)
                {
                    return AreEquivalentMouseGestureAndHrsMouseGesture(rightMouseGesture, leftHrsGesture);
                }

                if (rightHrsGesture != null)
                {
                    return leftHrsGesture.MouseButtonState == rightHrsGesture.MouseButtonState &&
                           leftHrsGesture.Modifiers == rightHrsGesture.Modifiers &&
                           leftHrsGesture.Button == rightHrsGesture.Button &&
                           leftHrsGesture.ClickCount == rightHrsGesture.ClickCount;
                }
            }

            var leftKeyGesture = left as KeyGesture;
            var rightKeyGesture = right as KeyGesture;
            var leftHrsKeyGesture = left as HrsKeyGesture;
            var rightHrsKeyGesture = right as HrsKeyGesture;

            if (leftKeyGesture != null)
            {
                if (rightKeyGesture != null)
                {
                    return leftKeyGesture.Key == rightKeyGesture.Key && leftKeyGesture.Modifiers == rightKeyGesture.Modifiers;
                }

                if (rightHrsKeyGesture != null)
                {
                    return AreEquivalentKeyGestureAndHrsKeyGesture(leftKeyGesture, rightHrsKeyGesture);
                }
            }

            if (leftHrsKeyGesture != null)
            {
                if (rightKeyGesture != null)
                {
                    return AreEquivalentKeyGestureAndHrsKeyGesture(rightKeyGesture, leftHrsKeyGesture);
                }

                if (rightHrsKeyGesture != null)
                {
                    return leftHrsKeyGesture.Key == rightHrsKeyGesture.Key &&
                           leftHrsKeyGesture.Modifiers == rightHrsKeyGesture.Modifiers;
                }
            }

            //Because I dont want to go impl IEquatable
            if (left.GetType() == right.GetType())
            {
                var lmwug = left as MouseWheelUpGesture;
                if (lmwug != null)
                {
                    var rmwug = (MouseWheelUpGesture)right;
                    return lmwug.Modifiers == rmwug.Modifiers;
                }

                var lmwdg = left as MouseWheelDownGesture;
                if (lmwdg != null)
                {
                    var rmwdg = (MouseWheelDownGesture)right;
                    return lmwdg.Modifiers == rmwdg.Modifiers;
                }
            }


            //left not equal to right
            return false;
        }

        private static bool AreEquivalentMouseGestureAndHrsMouseGesture(MouseGesture mouseGetsure, HrsMouseGesture hrsMouseGesture)
        {
            // A plain mouse gesture matches an Hrs mouse gesture only as a left double click. The
            // Hrs gesture needs ClickCount 2 and the same modifiers.
            return hrsMouseGesture.ClickCount == 2 && mouseGetsure.MouseAction == MouseAction.LeftDoubleClick && hrsMouseGesture.Modifiers == mouseGetsure.Modifiers;
        }

        private static bool AreEquivalentKeyGestureAndHrsKeyGesture(KeyGesture keyGesture, HrsKeyGesture hrsKeyGesture)
        {
            return keyGesture.Key == hrsKeyGesture.Key && keyGesture.Modifiers == hrsKeyGesture.Modifiers;
        }

        private static bool ShortcutIsNotInModalMode(StackOfInputGestureRoutedHrsCommands shortcut)
        {
            // An empty stack holds no base binding and no override, so it is discarded. Stacks
            // that still hold overrides survive the rebind.
            return !shortcut.HasCommand;
        }
        #endregion
    }
}
