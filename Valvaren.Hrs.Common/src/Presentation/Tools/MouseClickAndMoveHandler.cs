/*
 * Runs a pointer interaction that starts with a press and keeps following the mouse afterwards.
 * While a button is pressed over the configured element, CanExecute builds a MouseDown event and
 * picks the first tool that the view control's hit test accepts. Execute sends that event,
 * captures the mouse and subscribes to move, button, wheel and capture-loss events. Each move is
 * forwarded as a MouseMove, plus one MouseLeave once the pointer is outside the view. A wheel
 * turn, lost capture or the second button change ends the interaction with a MouseUp. A static
 * flag shared by every instance blocks new interactions while one is running.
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
    internal class MouseClickAndMoveHandler
        : IHandler
    {
        private readonly IViewControl _viewControl;
        /// <summary>
        /// MouseDown event built in CanExecute. Its modifiers are reused for every later MouseMove
        /// and MouseLeave, so modifier changes made during the interaction are not passed on.
        /// </summary>
        private InputEvent _inputEvent;
        private readonly UIElement _uiElement;
        /// <summary>
        /// Tools after view-control filtering. List order is priority, because CanExecute takes the
        /// first tool whose hit test passes.
        /// </summary>
        private List<Tool> _tools;
        /// <summary>
        /// Tool chosen by CanExecute. Execute and every event callback send their events to it, so
        /// it must stay set until the next CanExecute clears it.
        /// </summary>
        private Tool? _nextTool;
        /// <summary>
        /// When true, a move outside the view produces one MouseLeave event per interaction.
        /// </summary>
        private bool _mouseLeave;
        /// <summary>
        /// Set by OnMouseLeave and cleared by EndInteraction, so the leave event fires at most once
        /// per interaction.
        /// </summary>
        private bool _mouseLeft;
        /// <summary>
        /// Static, so it is shared by all instances. While any instance is mid-interaction,
        /// CanExecute on every instance refuses and marks the event handled.
        /// </summary>
        private static bool _AnyDragExecuting;
        /// <summary>
        /// Gates every event callback. EndInteraction clears it, so events that arrive after the
        /// end are ignored.
        /// </summary>
        private bool _thisDragExecuting;
        private ICursorManager _cursorManager;

        private readonly RoutedEventReentrancyHelper _reentrantEventHelper;

        /// <summary>
        /// Counts button downs and ups seen after Execute. The second one ends the interaction.
        /// </summary>
        private int _buttonPressCount;
        private IDisposable _mouseMoveSubscription, _mouseButtonUpSubscription, _mouseButtonDownSubscription,
            _mouseCaptureLostSubscription, _mouseWheelChangeSubscription;

        public MouseClickAndMoveHandler(IViewControl viewControl,
            ISet<Tool> tools, bool mouseLeave,
            ICursorManager cursorManager,
            UIElement uiElement,
            RoutedEventReentrancyHelper reentrantEventHelper)
        {
            _viewControl = viewControl;
            _tools = HandlerHelpers.ViewControlFilteredTools(viewControl, tools);
            _mouseLeave = mouseLeave;
            _cursorManager = cursorManager;
            _uiElement = uiElement;
            _reentrantEventHelper = reentrantEventHelper;
        }

        public void CanExecute(object sender, ICanExecuteRoutedEventArgs e)
        {
            try
            {
                // Only commands raised from the configured element are considered. Others are left
                // unhandled so routing can reach another handler.
                if (_viewControl == null || !(ReferenceEquals(e.Source, _uiElement)))
                {
                    e.CanExecute = false;
                    e.Handled = false;
                    return;
                }

                // Handled is set so that no other interaction can start while any instance is
                // dragging, even one on a different element.
                if (_AnyDragExecuting)
                {
                    e.CanExecute = false;
                    e.Handled = true;
                    return;
                }

                // Cleared before each evaluation so that a stale tool or event from an earlier
                // query cannot reach Execute.
                _nextTool = null;
                _inputEvent = null;

                // After an update exception, the method returns without setting CanExecute or
                // Handled, leaving the event args as they came in.
                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value !=  null)
                    return;

                if (ApplicationServices.Instance.PlatformServices.AreAnyMouseButtonsPressed())
                {
                    // Passing null event args reads the current pointer position. The wheel delta
                    // is 0 for a press.
                    _inputEvent = new InputEvent(EventType.MouseDown,
                                                   WpfTools.WpfToFrameworkPosition(
                                                       _uiElement, null),
                                                   WpfTools.WpfToFrameworkModifierKeys(), 0);
                }

                if (sender != null && _inputEvent != null)
                {
                    // The first tool whose hit test accepts the press wins and stops routing. If
                    // none does, CanExecute keeps the last test's false and routing continues.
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
                // CanExecute keeps whatever value it had when the exception was raised; only
                // Handled is reset.
                e.Handled = false;
            }
        }

        public void Execute(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The guard throws are caught below and turned into an unhandled event, so they
                // never escape Execute.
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

                // Both flags are set before subscribing, so the callbacks accept events and other
                // instances refuse to start.
                _AnyDragExecuting = true;
                _thisDragExecuting = true;
                _buttonPressCount = 0;

                SubscribeToEvents();

                // The feedback drives the pointer position, cursor and focus. ApplyCurrentCursor
                // runs after SetCursorIfRequired so that a cursor requested by the feedback takes
                // effect.
                Feedback fb = _viewControl.OnMouseEvent(_nextTool.Value, _inputEvent);

                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value !=  null)
                    return;

                HandlerHelpers.MoveMouseIfRequested(_uiElement, fb);
                HandlerHelpers.SetCursorIfRequired(fb, _cursorManager);
                SetFocusIfRequired(fb);
                _cursorManager.ApplyCurrentCursor();

                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value == null)
                {
                    e.Handled = true;
                }
            }
            catch (InvalidOperationException)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Lets callers clear the shared flag. Each instance's own flag and subscriptions are left
        /// as they are, so a running instance still receives its events.
        /// </summary>
        public static void ResetAnyDragExecuting()
        {
            _AnyDragExecuting = false;
        }

        private bool HitTest(Tool tool, InputEvent inputEvent)
        {
            // Selection depends entirely on the view control's hit test for the tool and event.
            return _viewControl.OnHitTest(tool, inputEvent);
        }

        private void SubscribeToEvents()
        {
            // Capture keeps move and button events coming to this element while the pointer is
            // outside it, which the MouseLeave check relies on.
            _uiElement.CaptureMouse();

            // Each handle returned by the reentrancy helper is kept so that UnsubscribeFromEvents
            // can dispose it.
            _mouseCaptureLostSubscription = _reentrantEventHelper.SubscribeToLostMouseCapture(
                GuardedOnLostMouseCapture);
            _mouseMoveSubscription = _reentrantEventHelper.SubscribeToMouseMove(
                GuardedOnMouseMove);
            // Up and down share one callback, so both kinds advance the same counter.
            _mouseButtonUpSubscription = _reentrantEventHelper.SubscribeToMouseButtonUp(
                GuardedOnMouseButtonChange);
            _mouseButtonDownSubscription = _reentrantEventHelper.SubscribeToMouseButtonDown(
                GuardedOnMouseButtonChange);
            _mouseWheelChangeSubscription = _reentrantEventHelper.SubscribeToMouseWheel(
                GuardedOnMouseWheel);
        }

        private void UnsubscribeFromEvents()
        {
            // The capture-loss subscription is disposed before capture is released. Otherwise,
            // releasing capture would raise LostMouseCapture while _thisDragExecuting is still
            // true and run EndInteraction a second time.
            if (_mouseCaptureLostSubscription != null)
            {
                _mouseCaptureLostSubscription.Dispose();
                _mouseCaptureLostSubscription = null;
            }

            _uiElement.ReleaseMouseCapture();

            // The null checks make repeated calls harmless, since each field is nulled after
            // disposal.
            if (_mouseMoveSubscription != null)
            {
                _mouseMoveSubscription.Dispose();
                _mouseMoveSubscription = null;
            }

            if (_mouseButtonUpSubscription != null)
            {
                _mouseButtonUpSubscription.Dispose();
                _mouseButtonUpSubscription = null;
            }

            if (_mouseButtonDownSubscription != null)
            {
                _mouseButtonDownSubscription.Dispose();
                _mouseButtonDownSubscription = null;
            }

            if (_mouseWheelChangeSubscription != null)
            {
                _mouseWheelChangeSubscription.Dispose();
                _mouseWheelChangeSubscription = null;
            }
        }

        /// <summary>
        /// Any wheel turn during the interaction ends it at once.
        /// </summary>
        private void GuardedOnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!_thisDragExecuting)
                return;

            e.Handled = true;
            EndInteraction();
        }

        private void GuardedOnMouseButtonChange(object sender, MouseButtonEventArgs e)
        {
            if (!_thisDragExecuting)
                return;

            // MouseDown AND MouseUp are required to end interaction
            _buttonPressCount++;
            // Example: after Execute, a button up makes the count 1 and is left unhandled. The
            // following down makes it 2, which ends the interaction and marks that event handled.
            if (_buttonPressCount >= 2)
            {
                e.Handled = true;
                EndInteraction();
            }
        }

        private void GuardedOnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_thisDragExecuting)
                return;
            try
            {
                // Uses the current pointer position but the modifiers captured at the press.
                var inputEvent = new InputEvent(
                    EventType.MouseMove,
                    WpfTools.WpfToFrameworkPosition(_uiElement, e),
                    _inputEvent.Modifiers, 0);

                Feedback fb = _viewControl.OnMouseEvent(_nextTool.Value, inputEvent);
                // On an update exception, the rest of the method is skipped, including the leave
                // check, and the event is left unhandled.
                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value != null)
                    return;

                HandlerHelpers.MoveMouseIfRequested(_uiElement, fb);
                HandlerHelpers.SetCursorIfRequired(fb, _cursorManager);
                SetFocusIfRequired(fb);
                _cursorManager.ApplyCurrentCursor();

                // check if mouse is left
                if (_mouseLeave && !_mouseLeft)
                {
                    // if mouse position is outside of view, send OnMouseLeave event
                    Func<bool> positionChecker = () =>
                    {
                        // Position and view size are read inside the lambda, which is handed to
                        // LogAndCatchNonCriticalExceptions, so exceptions raised here are dealt
                        // with there.
                        var position = WpfTools.WpfToFrameworkPosition(_uiElement, e);
                        var viewBoundary = new Bounds2(_viewControl.ViewSize.Value);
                        return !viewBoundary.Contains(position, 0);
                    };
                    // OnMouseLeave runs only when the wrapped check returns true, meaning the
                    // position lies outside the rectangle built from ViewSize.
                    if (_viewControl.ViewControlError.LogAndCatchNonCriticalExceptions(positionChecker, false))
                        OnMouseLeave(sender, e);
                }

                // The event is marked handled only when the whole move, including any leave event,
                // finished without an update exception.
                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value == null)
                {
                    e.Handled = true;
                }
            }
            catch (InputElementNotOnScreenException)
            {
                e.Handled = false;
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Sends MouseLeave to the current tool and applies its feedback. Unlike the other
            // paths, it does not call ApplyCurrentCursor.
            var inputEvent = new InputEvent(EventType.MouseLeave, WpfTools.WpfToFrameworkPosition(_uiElement, e),
                                            _inputEvent.Modifiers, 0);
            Feedback fb = _viewControl.OnMouseEvent(_nextTool.Value, inputEvent);

            HandlerHelpers.MoveMouseIfRequested(_uiElement, fb);
            HandlerHelpers.SetCursorIfRequired(fb, _cursorManager);
            SetFocusIfRequired(fb);
            _mouseLeft = true;
        }

        private void GuardedOnLostMouseCapture(object sender, MouseEventArgs e)
        {
            if (!_thisDragExecuting)
                return;

            e.Handled = true;
            EndInteraction();
        }

        private void SetFocusIfRequired(Feedback fb)
        {
            // Null feedback leaves focus unchanged. Any other feedback moves focus: to keyboard
            // focus on a ViewControlHost when the feedback requests it, otherwise to the element
            // through Focus().
            if (fb != null)
            {
                var host = _uiElement as ViewControlHost;
                if (fb.FocusTypeIncludes(Feedback.KeyboardFocus) && host != null)
                    host.KeyboardFocus();
                else
                    _uiElement.Focus();
            }
        }

        private void EndInteraction()
        {
            // The closing MouseUp carries position (0,0) and no modifiers, not the pointer's real
            // state. The tool receives it before the subscriptions are removed.
            var inputEvent = new InputEvent(EventType.MouseUp, new Vector2(0, 0), ModifierKeys.None, 0);
            Feedback fb = _viewControl.OnMouseEvent(_nextTool.Value, inputEvent);

            HandlerHelpers.MoveMouseIfRequested(_uiElement, fb);
            HandlerHelpers.SetCursorIfRequired(fb, _cursorManager);
            SetFocusIfRequired(fb);
            _cursorManager.ApplyCurrentCursor();

            // The flags are cleared last, so the callbacks stay live until every subscription is
            // disposed. After that, the shared flag lets any instance start a new interaction.
            UnsubscribeFromEvents();
            _mouseLeft = false;
            _AnyDragExecuting = false;
            _thisDragExecuting = false;
        }
    }
}
