/*
 * Runs a press-and-drag tool gesture through WPF routed commands. CanExecute, queried for the
 * bound element while a mouse button is down, builds a MouseDown event at the element's pointer
 * position and stores the first filtered tool whose hit test passes. Execute, which relies on that
 * stored tool and event, marks the drag active, captures the mouse, subscribes to move, button and
 * capture-lost events, and sends MouseDown to the tool. Moves go to the tool as MouseMove while
 * the held buttons match the first move's snapshot. A button event, a changed button set or
 * capture loss sends MouseUp through GuardedOnMouseDragEnd, which clears the flags and
 * unsubscribes.
 */
using MouseButtons = System.Windows.Forms.MouseButtons;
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
    /// <summary>
    /// Press-and-drag: the tool gets MouseDown in Execute, moves while the same buttons stay held,
    /// and MouseUp when a button changes or capture is lost.
    /// </summary>
    internal class MouseDragHandler : IHandler
    {
        /// <summary>
        /// Receives every hit test and mouse event. When it is null, CanExecute refuses and Execute
        /// throws into its own catch.
        /// </summary>
        private readonly IViewControl _viewControl;
        /// <summary>
        /// The MouseDown event built in CanExecute. Its modifiers are reused for every later move,
        /// leave and up event, and its point is the fallback end position.
        /// </summary>
        private InputEvent _inputEvent;
        private readonly UIElement _uiElement;
        /// <summary>
        /// Tools filtered once through the view control at construction. Their order is the
        /// hit-test priority in CanExecute.
        /// </summary>
        private List<Tool> _tools;
        /// <summary>
        /// The tool picked by CanExecute. Execute refuses to start without it, and every later
        /// callback reads it through Value.
        /// </summary>
        private Tool? _nextTool;
        /// <summary>
        /// When true, a move outside the view bounds sends the tool one MouseLeave per drag.
        /// </summary>
        private bool _mouseLeave;
        /// <summary>
        /// Set after a leave has been sent, so no second leave follows in the same drag; cleared
        /// when the drag ends.
        /// </summary>
        private bool _mouseLeft;
        /// <summary>
        /// Static and shared only among drag handlers (and their subclasses), independent of the
        /// click-and-move flag.
        /// </summary>
        private static bool _AnyDragExecuting;
        /// <summary>
        /// Gates the subscribed callbacks and stops a drag from ending twice.
        /// </summary>
        private bool _thisDragExecuting;
        private ICursorManager _cursorManager;

        /// <summary>
        /// Each Subscribe call returns an IDisposable, and UnsubscribeFromEvents disposes it to
        /// detach the handler.
        /// </summary>
        private readonly RoutedEventReentrancyHelper _reentrantEventHelper;

        /// <summary>
        /// None means no move has been seen since Execute; the first move records the held buttons
        /// as the drag's reference set.
        /// </summary>
        private MouseButtons _pressedMouseButtons;
        /// <summary>
        /// These are non-null only between SubscribeToEvents and UnsubscribeFromEvents.
        /// </summary>
        private IDisposable _mouseMoveSubscription, _mouseButtonUpSubscription, _mouseButtonDownSubscription,
            _mouseCaptureLostSubscription;

        public MouseDragHandler(IViewControl viewControl, ISet<Tool> tools, bool mouseLeave, ICursorManager cursorManager,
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
                // Also refuses while this instance's drag is active. Routing stops only while a
                // drag runs, so other handlers cannot take the gesture mid-drag.
                if (_AnyDragExecuting || _thisDragExecuting ||
                    _viewControl == null || !(ReferenceEquals(e.Source, _uiElement)))
                {
                    e.CanExecute = false;
                    e.Handled = false;
                    e.ContinueRouting = !_AnyDragExecuting && !_thisDragExecuting;
                    return;
                }
                _nextTool = null;
                _inputEvent = null;

                // With an update error pending, the query returns with no tool picked and
                // CanExecute left as the args had it.
                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value != null)
                    return;

                // There is no mouse event here, so the position is read from the element. With no
                // button held, no MouseDown is built and no tool is picked.
                if (ApplicationServices.Instance.PlatformServices.AreAnyMouseButtonsPressed())
                {
                    _inputEvent = new InputEvent(EventType.MouseDown,
                                                   WpfTools.WpfToFrameworkPosition(
                                                       _uiElement, null),
                                                   WpfTools.WpfToFrameworkModifierKeys(), 0);
                }

                if (sender != null && _inputEvent != null)
                {
                    // The first hit wins. For example, if tools A and B both hit, A is stored and
                    // B is never tested.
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

                // When no tool hits, routing goes on so another handler can offer the command.
                e.Handled = false;
                e.ContinueRouting = true;
            }
            catch (InputElementNotOnScreenException)
            {
                // An off-screen element leaves the query unhandled.
                e.Handled = false;
            }
        }

        public virtual void Execute(object sender, ExecutedRoutedEventArgs e)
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

                // Both flags are set before subscribing, so callbacks raised during subscription
                // or during the tool's MouseDown already count as part of this drag.
                _AnyDragExecuting = true;
                _thisDragExecuting = true;
                // None makes the next move record the reference button set for this drag.
                _pressedMouseButtons = MouseButtons.None;

                SubscribeToEvents();

                Feedback fb = _viewControl.OnMouseEvent(_nextTool.Value, _inputEvent);

                // After a tool error, the drag stays active and subscribed; a later button event
                // or capture loss still ends it.
                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value != null)
                    return;

                HandlerHelpers.MoveMouseIfRequested(_uiElement, fb);
                HandlerHelpers.SetCursorIfRequired(fb, _cursorManager);
                SetFocusIfRequired(fb);
                _cursorManager.ApplyCurrentCursor();

                if (_viewControl.ViewControlError.ExceptionDuringUpdate.Value == null)
                {
                    // Handled is set only when the tool call and the feedback steps left no update
                    // error.
                    e.Handled = true;
                }
            }
            catch (InvalidOperationException)
            {
                // Both guard throws land here before any flag is set, so no drag state is left
                // behind.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Exposes the bound element to subclasses that override the mouse steps.
        /// </summary>
        protected UIElement Element
        {
            get { return _uiElement; }
        }

        protected virtual double Tolerance
        {
            get { return 0; }
        }

        /// <summary>
        /// Overridable move step. The guard is repeated so a subclass calling it directly still
        /// does nothing outside a drag.
        /// </summary>
        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_thisDragExecuting)
                return;

            try
            {
                if (_pressedMouseButtons == MouseButtons.None)
                {
                    // On the first move, for example with the left button held, Left becomes the
                    // reference, and this move is still forwarded below.
                    _pressedMouseButtons = PressedMouseButtons(e);
                }
                else
                {
                    MouseButtons pressedMouseButtons = PressedMouseButtons(e);

                    // Any difference from the reference set ends the drag, for example a second
                    // button pressed or the drag button released before its up event arrives.
                    if (pressedMouseButtons != _pressedMouseButtons)
                    {
                        // The tool receives MouseUp at the current position instead of this move.
                        GuardedOnMouseDragEnd(WpfTools.WpfToFrameworkPosition(_uiElement, e));
                        return;
                    }
                }

                var inputEvent = new InputEvent(
                    EventType.MouseMove,
                    WpfTools.WpfToFrameworkPosition(_uiElement, e),
                    _inputEvent.Modifiers, 0);

                // The move position is in framework coordinates relative to the element, while
                // modifiers stay those of the press.
                Feedback fb = _viewControl.OnMouseEvent(_nextTool.Value, inputEvent);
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
                        Vector2 position = WpfTools.WpfToFrameworkPosition(_uiElement, e);
                        Bounds2 viewBoundary = new Bounds2(_viewControl.ViewSize.Value);
                        return !viewBoundary.Contains(position, 0);
                    };
                    // Exceptions the view control treats as non-critical are logged, and the check
                    // then yields false.
                    if (_viewControl.ViewControlError.LogAndCatchNonCriticalExceptions(positionChecker, false))
                        OnMouseLeave(sender, e);
                }

                // The guard applies to errors raised by the tool or by the leave step.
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

        /// <summary>
        /// Any button down or up during a drag ends it at once; no count of events is kept.
        /// </summary>
        protected virtual void OnMouseButtonChange(object sender, MouseButtonEventArgs e)
        {
            if (!_thisDragExecuting)
                return;

            // Falls back to the press point when the pointer position cannot be read, so the drag
            // still ends.
            var point = _inputEvent.Point;
            try
            {
                point = WpfTools.WpfToFrameworkPosition(_uiElement, e);
            }
            catch (InputElementNotOnScreenException)
            {
            }
            finally
            {
                // Running in finally means the drag ends even if reading the position throws.
                GuardedOnMouseDragEnd(point);
                e.Handled = true;
            }
        }

        private void SubscribeToEvents()
        {
            // Capture comes before the subscriptions, so pointer events outside the element still
            // reach this handler.
            _uiElement.CaptureMouse();

            // Capture-lost is subscribed first and disposed first in UnsubscribeFromEvents.
            _mouseCaptureLostSubscription = _reentrantEventHelper.SubscribeToLostMouseCapture(GuardedOnLostMouseCapture);
            _mouseMoveSubscription = _reentrantEventHelper.SubscribeToMouseMove(GuardedOnMouseMove);
            _mouseButtonUpSubscription = _reentrantEventHelper.SubscribeToMouseButtonUp(GuardedOnMouseButtonChange);
            _mouseButtonDownSubscription = _reentrantEventHelper.SubscribeToMouseButtonDown(GuardedOnMouseButtonChange);
        }

        private void UnsubscribeFromEvents()
        {
            if (_mouseCaptureLostSubscription != null)
            {
                _mouseCaptureLostSubscription.Dispose();
                _mouseCaptureLostSubscription = null;
            }

            // The capture-lost subscription is already gone here, and the flags were cleared by
            // the caller, so this release cannot end the drag again.
            _uiElement.ReleaseMouseCapture();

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
        }

        /// <summary>
        /// The subscribed callbacks check the per-instance flag before calling the overridable
        /// steps.
        /// </summary>
        private void GuardedOnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_thisDragExecuting)
                return;

            OnMouseMove(sender, e);
        }

        private void GuardedOnMouseButtonChange(object sender, MouseButtonEventArgs e)
        {
            if (!_thisDragExecuting)
                return;

            OnMouseButtonChange(sender, e);
        }

        private bool HitTest(Tool tool, InputEvent inputEvent)
        {
            return _viewControl.OnHitTest(tool, inputEvent);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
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

            // Capture loss ends the drag at the press point, not the last pointer position.
            if (_inputEvent != null)
            {
                // With no stored press event, capture loss leaves the drag state as it is.
                GuardedOnMouseDragEnd(_inputEvent.Point);
            }
        }

        private void GuardedOnMouseDragEnd(Vector2 dragEndPosition)
        {
            // Guards against a second end, such as release of capture inside UnsubscribeFromEvents
            // raising capture-lost again.
            if (!_thisDragExecuting)
                return;

            // The closing MouseUp keeps the modifiers captured at press time.
            var inputEvent = new InputEvent(EventType.MouseUp, dragEndPosition, _inputEvent.Modifiers, 0);

            Feedback fb = _viewControl.OnMouseEvent(_nextTool.Value, inputEvent);

            HandlerHelpers.MoveMouseIfRequested(_uiElement, fb);
            HandlerHelpers.SetCursorIfRequired(fb, _cursorManager);
            SetFocusIfRequired(fb);
            _cursorManager.ApplyCurrentCursor();

            // Flags are cleared before unsubscribing, the reverse of the click-and-move handler;
            // events raised by the release of capture are then ignored by the guards.
            _mouseLeft = false;
            _AnyDragExecuting = false;
            _thisDragExecuting = false;

            // Unsubscribing last means any event raised by releasing capture finds the flags
            // already cleared.
            UnsubscribeFromEvents();
        }

        private void SetFocusIfRequired(Feedback fb)
        {
            if (fb != null)
            {
                var host = _uiElement as ViewControlHost;
                if (fb.FocusTypeIncludes(Feedback.KeyboardFocus) && host != null)
                    host.KeyboardFocus();
                else
                    _uiElement.Focus();
            }
        }

        /// <summary>
        /// Packs the button states of a WPF event into flags so two snapshots compare with one
        /// equality test.
        /// </summary>
        private static MouseButtons PressedMouseButtons(MouseEventArgs e)
        {
            // Example: with left and right held the result is Left|Right; if only Left is held on
            // a later move, the sets differ and the drag ends.
            MouseButtons mouseButtons = MouseButtons.None;
            if (e.LeftButton == MouseButtonState.Pressed)
                mouseButtons |= MouseButtons.Left;
            if (e.MiddleButton == MouseButtonState.Pressed)
                mouseButtons |= MouseButtons.Middle;
            if (e.RightButton == MouseButtonState.Pressed)
                mouseButtons |= MouseButtons.Right;
            if (e.XButton1 == MouseButtonState.Pressed)
                mouseButtons |= MouseButtons.XButton1;
            if (e.XButton2 == MouseButtonState.Pressed)
                mouseButtons |= MouseButtons.XButton2;

            return mouseButtons;
        }
    }
}
