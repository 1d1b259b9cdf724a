/*
 * Lets callers subscribe to a fixed set of WPF mouse, keyboard, text-input and size-changed routed
 * events on one element, and runs their handlers through
 * DispatcherReentrancyHelper.InvokeNowOrNext on the application dispatcher. The constructor
 * attaches one WPF handler per event channel to the element. Each channel keeps its own list of
 * caller handlers, and the Subscribe methods add to that list and return an IDisposable that
 * removes the entry again. Dispose detaches every WPF handler that the constructor attached. It
 * does not clear the channels' subscriber lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
    /// <summary>
    /// Provides simple and safe event handler subscriptions through the events' own handler delegates
    /// for the following events:
    /// <see cref="Mouse.MouseDownEvent"/>, <see cref="Mouse.MouseUpEvent"/>, 
    /// <see cref="Mouse.MouseMoveEvent"/>, <see cref="Mouse.MouseEnterEvent"/>
    /// <see cref="Mouse.MouseLeaveEvent"/>, <see cref="Mouse.LostMouseCaptureEvent"/>, 
    /// <see cref="Mouse.MouseWheelEvent"/>,
    /// <see cref="Keyboard.KeyDownEvent"/>, <see cref="Keyboard.KeyUpEvent"/>,
    /// <see cref="TextCompositionManager.TextInputEvent"/>
    /// and <see cref="FrameworkElement.SizeChangedEvent"/>.
    /// </summary>
    public class RoutedEventReentrancyHelper : IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool) so that later calls do nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The element whose routed events are observed. The constructor rejects null.
        /// </summary>
        private readonly UIElement _element;

        /// <summary>
        /// One channel per event and handled-mode. Each channel's single WPF delegate is created
        /// here and stays the same for the object's lifetime, so the delegate attached in the
        /// constructor can later be removed in Dispose.
        /// </summary>
        private readonly ReentrancyAwareEventHandler<MouseButtonEventArgs> _mouseDownEventHandler = 
            CreateMouseButtonEventHandler();
        private readonly ReentrancyAwareEventHandler<MouseButtonEventArgs> _mouseUpEventHandler = 
            CreateMouseButtonEventHandler();
        private readonly ReentrancyAwareEventHandler<MouseEventArgs> _mouseMoveEventHandler = 
            CreateMouseEventHandler();
        private readonly ReentrancyAwareEventHandler<MouseEventArgs> _mouseEnterEventHandler = 
            CreateMouseEventHandler();
        private readonly ReentrancyAwareEventHandler<MouseEventArgs> _mouseLeaveEventHandler = 
            CreateMouseEventHandler();
        private readonly ReentrancyAwareEventHandler<MouseEventArgs> _mouseCaptureLostEventHandler = 
            CreateMouseEventHandler();
        private readonly ReentrancyAwareEventHandler<MouseWheelEventArgs> _mouseWheelEventHandler =
            CreateMouseWheelEventHandler();
        private readonly ReentrancyAwareEventHandler<KeyEventArgs> _keyDownEventHandler =
            CreateKeyboardEventHandler(false);
        private readonly ReentrancyAwareEventHandler<KeyEventArgs> _keyUpEventHandler =
            CreateKeyboardEventHandler(false);
        /// <summary>
        /// The "all" key channels are created with handledEventsToo true, so their subscribers
        /// still run when an earlier handler has already marked the key event handled.
        /// </summary>
        private readonly ReentrancyAwareEventHandler<KeyEventArgs> _allKeyDownEventHandler =
            CreateKeyboardEventHandler(true);
        private readonly ReentrancyAwareEventHandler<KeyEventArgs> _allKeyUpEventHandler =
            CreateKeyboardEventHandler(true);
        private readonly ReentrancyAwareEventHandler<TextCompositionEventArgs> _textInputEventHandler =
            CreateTextCompositionEventHandler();
        private readonly ReentrancyAwareEventHandler<SizeChangedEventArgs> _sizeChangedEventHandler =
            CreateSizeChangedEventHandler();

        /// <summary>
        /// Records each routed event with the delegates attached to it. Dispose uses this to remove
        /// exactly those delegates. Key down and key up each map to two delegates.
        /// </summary>
        private readonly Dictionary<RoutedEvent, List<Delegate>> _routedEventHandlers =
            new Dictionary<RoutedEvent, List<Delegate>>();

        /// <summary>
        /// Every channel is attached as soon as the object is constructed, before anyone
        /// subscribes. Events arriving with no subscribers simply run an empty loop.
        /// </summary>
        public RoutedEventReentrancyHelper(UIElement element)
        {
            _element = PreconditionHelper.CheckNotNull(element, "element");

            AddHandler(Mouse.MouseDownEvent, _mouseDownEventHandler);
            AddHandler(Mouse.MouseUpEvent, _mouseUpEventHandler);
            AddHandler(Mouse.MouseMoveEvent, _mouseMoveEventHandler);
            AddHandler(Mouse.MouseEnterEvent, _mouseEnterEventHandler);
            AddHandler(Mouse.MouseLeaveEvent, _mouseLeaveEventHandler);
            AddHandler(Mouse.LostMouseCaptureEvent  , _mouseCaptureLostEventHandler);
            AddHandler(Mouse.MouseWheelEvent, _mouseWheelEventHandler);

            // KeyDownEvent and KeyUpEvent are each attached twice, once per handled-mode channel.
            // The element calls both delegates for every key event it sees.
            AddHandler(Keyboard.KeyDownEvent, _keyDownEventHandler);
            AddHandler(Keyboard.KeyDownEvent, _allKeyDownEventHandler);
            AddHandler(Keyboard.KeyUpEvent, _keyUpEventHandler);
            AddHandler(Keyboard.KeyUpEvent, _allKeyUpEventHandler);

            AddHandler(TextCompositionManager.TextInputEvent, _textInputEventHandler);

            AddHandler(FrameworkElement.SizeChangedEvent, _sizeChangedEventHandler);
        }

        /// <summary>
        /// Each call wraps the caller's handler in a new lambda. Subscribing the same handler twice
        /// adds two entries, and each returned token removes only its own entry.
        /// </summary>
        public IDisposable SubscribeToMouseMove(MouseEventHandler handler) =>
            _mouseMoveEventHandler.AddHandler((s, e) => handler(s, e));
        
        public IDisposable SubscribeToMouseEnter(MouseEventHandler handler) =>
            _mouseEnterEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToMouseLeave(MouseEventHandler handler) =>
            _mouseLeaveEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToLostMouseCapture(MouseEventHandler handler) =>
            _mouseCaptureLostEventHandler.AddHandler((s, e) => handler(s, e));
        
        public IDisposable SubscribeToMouseButtonDown(MouseButtonEventHandler handler) =>
            _mouseDownEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToMouseButtonUp(MouseButtonEventHandler handler) =>
            _mouseUpEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToMouseWheel(MouseWheelEventHandler handler) =>
            _mouseWheelEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToKeyDown(KeyEventHandler handler) =>
            _keyDownEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToKeyUp(KeyEventHandler handler) =>
            _keyUpEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToAllKeyDown(KeyEventHandler handler) =>
            _allKeyDownEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToAllKeyUp(KeyEventHandler handler) =>
            _allKeyUpEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToTextInput(TextCompositionEventHandler handler) =>
            _textInputEventHandler.AddHandler((s, e) => handler(s, e));

        public IDisposable SubscribeToSizeChanged(SizeChangedEventHandler handler) =>
            _sizeChangedEventHandler.AddHandler((s, e) => handler(s, e));

        /// <summary>
        /// Detaches the element handlers. Subscription tokens obtained earlier can still be
        /// disposed afterwards, because they only edit the channel lists.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The factory gets the channel's invoke method and must return a delegate of the event's
        /// own handler type. UIElement.AddHandler rejects a delegate whose type does not match the
        /// routed event's handler type, which is why every factory casts to the concrete type.
        /// </summary>
        private static ReentrancyAwareEventHandler<MouseEventArgs> CreateMouseEventHandler() =>
            new ReentrancyAwareEventHandler<MouseEventArgs>(h => (MouseEventHandler) ((s, e) => h(s, e)), false);

        private static ReentrancyAwareEventHandler<MouseButtonEventArgs> CreateMouseButtonEventHandler() =>
            new ReentrancyAwareEventHandler<MouseButtonEventArgs>(h => (MouseButtonEventHandler) ((s, e) => h(s, e)), 
                false);

        private static ReentrancyAwareEventHandler<MouseWheelEventArgs> CreateMouseWheelEventHandler() =>
            new ReentrancyAwareEventHandler<MouseWheelEventArgs>(h => (MouseWheelEventHandler) ((s, e) => h(s, e)), 
                false);

        /// <summary>
        /// The only factory with a parameter, because only the key channels come in both handled
        /// modes.
        /// </summary>
        private static ReentrancyAwareEventHandler<KeyEventArgs> CreateKeyboardEventHandler(bool handledEventsToo) =>
            new ReentrancyAwareEventHandler<KeyEventArgs>(h => (KeyEventHandler)((s, e) => h(s, e)), 
                handledEventsToo);

        private static ReentrancyAwareEventHandler<TextCompositionEventArgs> CreateTextCompositionEventHandler() =>
            new ReentrancyAwareEventHandler<TextCompositionEventArgs>(h => 
                (TextCompositionEventHandler) ((s, e) => h(s, e)), false);

        private static ReentrancyAwareEventHandler<SizeChangedEventArgs> CreateSizeChangedEventHandler() =>
            new ReentrancyAwareEventHandler<SizeChangedEventArgs>(h => 
                (SizeChangedEventHandler) ((s, e) => h(s, e)), false);

        /// <summary>
        /// Attaches the channel's delegate to the element and keeps a record of it, so that Dispose
        /// can remove it later.
        /// </summary>
        private void AddHandler<TEventArgs>(RoutedEvent routedEvent, 
            ReentrancyAwareEventHandler<TEventArgs> handler) where TEventArgs : RoutedEventArgs
        {
            // The third argument tells WPF whether to call this delegate for events already marked
            // handled. The channel applies the same flag again when it calls its own subscribers.
            _element.AddHandler(routedEvent, handler.Handler, handler.HandledEventsToo);

            List<Delegate> handlers;
            // The list is created on first use per routed event. The second key channel then
            // appends to the same list.
            if (!_routedEventHandlers.TryGetValue(routedEvent, out handlers))
            {
                _routedEventHandlers.Add(routedEvent, 
                    handlers = new List<Delegate>());
            }

            handlers.Add(handler.Handler);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Removes each delegate exactly as it was added. Passing the same delegate
                    // instance is what lets RemoveHandler find it.
                    foreach (KeyValuePair<RoutedEvent, List<Delegate>> item in _routedEventHandlers)
                    {
                        foreach (Delegate handler in item.Value)
                        {
                            _element.RemoveHandler(item.Key, handler);
                        }
                    }

                    // After this, a repeated Dispose has nothing to remove, and the flag stops it
                    // from running again anyway.
                    _routedEventHandlers.Clear();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// A channel that binds one WPF handler delegate to a changeable list of caller handlers
        /// and to one handled-mode flag.
        /// </summary>
        private class ReentrancyAwareEventHandler<TEventArgs> where TEventArgs : RoutedEventArgs
        {
            /// <summary>
            /// The delegate of the concrete WPF handler type, built once in the constructor around
            /// the invoke method.
            /// </summary>
            private readonly Delegate _handler;
            private readonly bool _handledEventsToo;

            /// <summary>
            /// Changed only by AddHandler and by the subscription tokens. The invoke loop iterates
            /// a copy.
            /// </summary>
            private readonly List<Action<object, TEventArgs>> _wrappedHandlers =
                new List<Action<object, TEventArgs>>();

            public ReentrancyAwareEventHandler(Func<Action<object, TEventArgs>, Delegate> createHandler,
                bool handledEventsToo)
            {
                PreconditionHelper.CheckNotNull(createHandler, "createHandler");

                _handledEventsToo = handledEventsToo;
                // The factory receives the instance method as an Action, so every call of the WPF
                // delegate comes back to this channel's subscriber list.
                _handler = createHandler(InvokeHandlersWhilstDefendingAgainstReentrancy);
            }

            public IDisposable AddHandler(Action<object, TEventArgs> handler)
            {
                PreconditionHelper.CheckNotNull(handler, "handler");

                _wrappedHandlers.Add(handler);

                // The token's callback captures the exact handler instance that was added, so it
                // removes that entry and leaves other subscriptions alone.
                return new
                    DelegateEventHandlerSubscription(() =>
                    {
                        _wrappedHandlers.Remove(handler);
                    });
            }

            public Delegate Handler
            {
                get { return _handler; }
            }

            public bool HandledEventsToo
            {
                get { return _handledEventsToo; }
            }

            private void InvokeHandlersWhilstDefendingAgainstReentrancy(object sender, TEventArgs args)
            {
                // When the channel ignores handled events, it does nothing for them, so no
                // dispatcher work is queued.
                if (!_handledEventsToo && args.Handled)
                    return;

                // Captured when the event arrives. The work below can run after other handlers
                // have changed Handled.
                bool originalHandled = args.Handled;

                // The subscriber loop and the Handled bookkeeping are passed as one action to
                // InvokeNowOrNext with the application's dispatcher.
                DispatcherReentrancyHelper.InvokeNowOrNext(
                    Application.Current.Dispatcher, 
                    () =>
                    {
                        // For example, if the event arrived unhandled and another handler set
                        // Handled to true before this work ran, nowHandled is true while
                        // originalHandled is false.
                        bool nowHandled = args.Handled;
                        // Subscribers see the Handled value from the moment the event arrived, not
                        // any later change.
                        args.Handled = originalHandled;

                        //ToArray(), because handlers can be subscribed/unsubscribed while handling this event.
                        foreach (Action<object, TEventArgs> handler in _wrappedHandlers.ToArray()) 
                        {
                            handler(sender, args);

                            // In the default mode, the first subscriber that marks the event
                            // handled stops the remaining ones. Given subscribers A and B, if A
                            // sets Handled, B is skipped. In the "all" mode every subscriber runs.
                            if (!_handledEventsToo && args.Handled)
                                break;
                        }

                        // If no subscriber handled the event, the value seen at run time is put
                        // back. In the example above it returns to true. If a subscriber set it to
                        // true, it stays true.
                        if (!args.Handled)
                            args.Handled = nowHandled;
                    });
            }

            /// <summary>
            /// The token returned by AddHandler. Disposing it runs the removal callback once at
            /// most.
            /// </summary>
            private class DelegateEventHandlerSubscription : IDisposable
            {
                private bool _disposed;
                private Action _unsubscribeOnDispose;

                public DelegateEventHandlerSubscription(Action unsubscribeOnDispose)
                {
                    _unsubscribeOnDispose = unsubscribeOnDispose;
                }

                public void Dispose()
                {
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }

                private void Dispose(bool disposing)
                {
                    if (!_disposed)
                    {
                        if (disposing)
                        {
                            // The callback is cleared after running, so repeated Dispose calls are
                            // harmless, and the token no longer holds a reference to the channel
                            // through the closure.
                            _unsubscribeOnDispose();
                            _unsubscribeOnDispose = null;
                        }

                        _disposed = true;
                    }
                }
            }
        }
    }
}
