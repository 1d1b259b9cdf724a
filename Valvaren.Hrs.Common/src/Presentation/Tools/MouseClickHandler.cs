/*
 * Handles a single click in one step. While a mouse button is pressed, CanExecute builds a
 * MouseDown event at the pointer on the command's source element and picks a tool from the
 * filtered list. Execute sends that tool a MouseDown, immediately followed by a matching MouseUp.
 * No capture or event subscription is involved, so the chosen tool, element and event are the only
 * state carried from CanExecute to Execute.
 */
using System;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.ViewControl;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
    internal class MouseClickHandler
        : IHandler
    {
        private IViewControl _viewControl;
        private InputEvent _inputEvent;
        /// <summary>
        /// Taken from each CanExecute's event source and reused by Execute for pointer moves and
        /// focus.
        /// </summary>
        private UIElement _uiElement;
        private List<Tool> _tools;
        private Tool? _nextTool;
        private ICursorManager _cursorManager;

        public MouseClickHandler(IViewControl viewControl,
            ISet<Tool> tools,
            ICursorManager cursorManager)
        {
            _viewControl = viewControl;
            _tools = HandlerHelpers.ViewControlFilteredTools(viewControl, tools);
            _cursorManager = cursorManager;
        }

        public void CanExecute(object sender, ICanExecuteRoutedEventArgs e)
        {
            try
            {
                if (_viewControl == null)
                {
                    e.CanExecute = false;
                    e.Handled = false;
                    return;
                }
                _nextTool = null;
                // The cast throws InvalidCastException if the source is not a UIElement, and the
                // catch below does not cover it.
                _uiElement = (UIElement)e.Source;
                _inputEvent = null;

                if (ApplicationServices.Instance.PlatformServices.AreAnyMouseButtonsPressed())
                {
                    _inputEvent = new InputEvent(EventType.MouseDown,
                                                   WpfTools.WpfToFrameworkPosition(
                                                       _uiElement, null),
                                                   WpfTools.WpfToFrameworkModifierKeys(), 0);
                }

                if (sender != null && _inputEvent != null)
                {
                    // Because this class's HitTest returns true, the first tool in the list is
                    // chosen whenever a button is pressed and sender is not null. An empty list
                    // leaves CanExecute as it came in.
                    foreach (Tool tool in _tools)
                    {
                        e.CanExecute = HitTest(tool, _inputEvent);
                        if (e.CanExecute)
                        {
                            _nextTool = tool;
                            e.Handled = true;
                            e.ContinueRouting = false;
                            return;
                        }
                    }
                }
                else
                {
                    e.CanExecute = false;
                }
                e.Handled = false;
                e.ContinueRouting = true;
            }
            catch (InputElementNotOnScreenException)
            {
                e.Handled = false;
            }
        }

        public void Execute(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (_viewControl == null)
                {
                    throw new InvalidOperationException("Should never reach Execute() without a valid view control");
                }

                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value != null)
                    return;

                if (!_nextTool.HasValue)
                {
                    throw new InvalidOperationException("Should never reach Execute() without a tool to execute");
                }

                Feedback fbDown = _viewControl.OnMouseEvent(_nextTool.Value, _inputEvent);
                // The MouseUp copies point, modifiers and wheel delta from the press, so the tool
                // sees a click with no movement.
                _inputEvent = new InputEvent(EventType.MouseUp, _inputEvent.Point, _inputEvent.Modifiers,
                                             _inputEvent.WheelDelta);
                Feedback fbUp = _viewControl.OnMouseEvent(_nextTool.Value, _inputEvent);

                // The update exception is checked only after both events have been sent.
                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value !=  null)
                    return;

                // Down feedback wins. Up feedback is used only when the tool returned none for the
                // down.
                Feedback fb = fbDown ?? fbUp;

                HandlerHelpers.MoveMouseIfRequested(_uiElement, fb);
                HandlerHelpers.SetCursorIfRequired(fb, _cursorManager);
                SetFocusIfRequired(fb);
                _cursorManager.ApplyCurrentCursor();

                e.Handled = true;
            }
            catch (InvalidOperationException)
            {
                // Both guard throws and any InvalidOperationException from the view control end
                // here as an unhandled event.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Returns true for any tool and point, which makes list order the only selection rule.
        /// </summary>
        protected virtual bool HitTest(Tool tool, InputEvent inputEvent)
        {
            // Any variation on positioning must override this method
            return true;
        }

        private void SetFocusIfRequired(Feedback fb)
        {
            // Null feedback changes nothing. Otherwise the element gets keyboard focus on a
            // ViewControlHost when requested, and plain Focus() in every other case.
            if (fb != null)
            {
                var host = _uiElement as ViewControlHost;
                if (fb.FocusTypeIncludes(Feedback.KeyboardFocus) && host != null)
                    host.KeyboardFocus();
                else
                    _uiElement.Focus();
            }
        }
    }
}
