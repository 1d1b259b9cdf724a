using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.ViewControl;
namespace Valvaren.Hrs.Common.Presentation.Tools
{
    /// <summary>
    /// Implements command logic for processing mouse wheel events 
    /// in the ViewControl. 
    /// </summary>
    /// <remarks>
    /// This handler supports an MVVM approach to consuming view control 
    /// mouse events.  The view registers the mouse wheel handler for
    /// the command during initialization.  The view model processes 
    /// the mouse wheel input and conditionally enables/disables command 
    /// execution based on the state of the view model.
    /// Within each command invocation, the command translates 
    /// mouse wheel input to view control specific input and execute 
    /// tool logic in the context of the current view mode. 
    /// </remarks>

    internal class MouseWheelHandler : IHandler
    {
        /// <summary>
        /// Constructs an instance of this class.
        /// </summary>
        /// <param name="viewControl">
        /// Reference to view control on which tools will 
        /// execute commands. 
        /// </param>
        /// <param name="tools">
        /// Collection of tools supported for this handler.
        /// </param>
        /// <remarks>
        /// Tools that are hidden (in current view mode) 
        /// are removed from the command. 
        /// </remarks>

        public MouseWheelHandler(IViewControl viewControl, ISet<Tool> tools) : base()
        {
            _viewControl = viewControl;
            // The tools are filtered once, at construction, for this view control, so a later
            // change to what the view hides is not reflected in _tools.
            _tools = HandlerHelpers.ViewControlFilteredTools(viewControl, tools);
        }

        #region IHandler Members

        /// <summary>
        /// Invoked when a mouse wheel command is about to run.
        /// </summary>
        /// <param name="sender">
        /// Reference to emitter of ExecuteRoutedEvent (ViewControlHost).
        /// </param>
        /// <param name="e">
        /// Event arguments associated with command.
        /// Interested parties can enable or disable the 
        /// command.
        /// </param>
        /// <returns>
        /// Delegate for this method determines whether the mouse
        /// wheel command will run.
        /// </returns>
        /// <remarks>
        /// Tools assigned for the mode of operation are 
        /// examined to determine whether the tool should run
        /// execute or not in the current context. 
        /// Association of tools with user gestures (i.e.
        /// key press & mouse down) occurs during 
        /// modeOfOperation initialization but hit-test 
        /// activity determines if a tool will actually
        /// run or not.
        /// There can be multiple tools in the tool list 
        /// but hit testing prevents multiple tools from
        /// running at the same time.
        /// This command is routed to ViewControlHost, so
        /// the event e is checked for its type being 
        /// ViewControlHost.
        /// If it is not of that type, then CanExecute is 
        /// set to false and Handled is set to false
        /// This command can handle any tool, as long as the 
        /// gesture matches up.
        /// If there is a match, then the CanExecute flag is set 
        /// to true for that tool and Handled is set to true.
        /// ContinueRouting flag is set to false when the 
        /// event need not be routed further, in this case it is 
        /// not.
        /// </remarks>
        public void CanExecute(Object sender, ICanExecuteRoutedEventArgs e)
        {
            // Rejected without marking the event handled, so that other handlers on the route may
            // still process it.
            if (_viewControl == null || !(e.Source is ViewControlHost))
            {
                /* invoked through binding but for wrong source type */

                e.CanExecute = false;
                // Handled is left false here, and ContinueRouting is not set on this early return.
                e.Handled = false;
                return;
            }

            // Cleared before any tool is examined, so a tool chosen by an earlier query is never
            // carried over when this pass finds no match.
            _nextTool = null;
            /* Casting e.Source to an UIElement. This UIElement is passed in the function which converts 
             * WPF type event to Input event(framework type).
             * The tools available in this handler's tool list are checked to see which tool can 
             * be assigned and are executed accordingly. 
             */
            UIElement element = (UIElement)e.Source;
            // The position is taken relative to the host element when CanExecute runs, together
            // with the current modifier keys, and is not taken again in Execute.
            _inputEvent = new InputEvent(EventType.MouseWheel,

                                            WpfTools.WpfToFrameworkPosition(element, null),

                                            WpfTools.WpfToFrameworkModifierKeys(),
                                            0
                                        );

            // sender is only checked after the input event has already been built.
            if (sender == null || _inputEvent == null)
            {
                e.CanExecute = false;
            }
            else
            {
                /* Looping through the tools in the tool list, to determine which tool can be handled by the inputEvent.
                 * Allows one tool to process a command and breaks out of the for loop, by setting the can 
                 * execute flag to true and setting the ContinueRouting flag as false. This flag ensures that 
                 * other tools don't run if a tool has been found.
                 */
                foreach (Tool tool in _tools)
                {
                    // The first tool in filtered-list order that hit-tests wins. With the default
                    // HitTest that always returns true, the first tool in _tools is always chosen
                    // whenever the list is not empty.
                    e.CanExecute = this.HitTest(tool, _inputEvent);

                    if (e.CanExecute)
                    {
                        // Stored for Execute, which receives no tool of its own and relies on this
                        // field.
                        _nextTool = tool;
                        e.Handled = true;
                        e.ContinueRouting = false;
                        // Returning here skips the fall-through below, so a matched command stays
                        // Handled and stops routing.
                        return;
                    }
                }
            }

            /* if no tool could be assigned, then Handled flag is set to false and 
             * ContinueRouting flag to true, this allows the event to be routed to 
             * other UI elements.
             */
            e.Handled = false;
            // Reached when sender is null or when no tool hit-tests, including an empty tool list.
            // CanExecute keeps the last false result, and the command may route on to other
            // elements.
            e.ContinueRouting = true;
        }

        /// <summary>
        /// Invoked when a mouse wheel command is about to run.
        /// </summary>
        /// <param name="sender">
        /// Reference to emitter of ExecuteRoutedEvent (ViewControlHost).
        /// </param>
        /// <param name="e">
        /// Event arguments associated with command.
        /// </param>
        /// <remarks>
        /// Each iteration of this method activates the current tool
        /// based on the tool's state and whether the user gesture
        /// hit-tests the tool.
        /// This handler assumes validations for null arguments have 
        /// occurred in CanExecute. 
        /// The ViewControl is checked for null and if it is not null,
        /// then OnMouseEvent() is invoked on it with the tool chosen
        /// in CanExecute.
        /// </remarks>
        public void Execute(Object sender, ExecutedRoutedEventArgs e)
        {
            if (_viewControl == null)
            {
                // Execute should only be reached after CanExecute allowed the command, and that
                // requires a view control.
                throw new InvalidOperationException("Should never reach Execute() without a valid view control");
            }

            // Execute has no means to choose a tool itself. Without a matching CanExecute
            // beforehand there is nothing to run.
            if (!_nextTool.HasValue)
            {
                throw new InvalidOperationException("Should never reach Execute() without a tool to execute");
            }

            // Runs the tool chosen by the most recent CanExecute with the input event captured in
            // that same call, so both fields must come from one CanExecute pass. A second
            // CanExecute between the two calls replaces both the tool and the position.
            _viewControl.OnMouseEvent(_nextTool.Value, _inputEvent);
            // Marks the routed execute as consumed once the view has received the mouse event.
            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Determines if the corresponding tool should
        /// be activated based on the input event.
        /// This default implementation always returns true;
        /// overrides can permit/prohibit command execution 
        /// depending on the input event (mouse message).
        /// </summary>
        /// <param name="tool">
        ///     tool to activate based on event.
        /// </param>
        /// <param name="inputEvent">
        ///     mouse message (normalized to Framework event).
        /// </param>
        /// <returns>
        ///     A value indicating whether the tool hit tests 
        ///     the input event; in the negative case, the command
        ///     will not run.
        /// </returns>
        protected virtual bool HitTest(Tool tool, InputEvent inputEvent)
        {
            /* This implementation of HitTest() always returns true, derived
             * handlers can override this and perform the hit test
             * on actual points.
             */
            return true;
        }

        /* _viewControl is reference to the IViewControl on which the tools execute.
         */
        private IViewControl _viewControl;
        /* _tools has the list of tools supported by this handler, filtered for the view control
         * when the handler's constructor is called.
         */
        private List<Tool> _tools;
        /* _inputEvent is an object of the Framework.Control.InputEvent framework type. This object is used
         * in framework level for processing events.
         */
        private InputEvent _inputEvent;
        /* _nextTool is a nullable type, Tool. This is assigned in CanExecute() method above. This is the 
         * tool which will be executed once the event is fired
         */
        private Tool? _nextTool;
    }
}
