/*
 * Tracks, for each event source and handler, a stack of IWeakEventListener adapters that
 * subclasses register with a WPF WeakEventManager through ManagerAddListener and
 * ManagerRemoveListener. AddListener wraps the handler, pushes a new adapter and registers it;
 * RemoveListener pops the latest adapter for the same source and handler, unregisters it, and
 * prunes empty entries. Each adapter forwards events raised through TManager to the wrapped
 * handler while RefersTo still yields one.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Note that this implementation works nicely since the list of listeners of a single object and event
    /// is small (typically 1 or 2).
    /// </summary>
    public abstract class WeakEventListeners<TNotifier, TManager, TEventArgs>
        where TNotifier : class
        where TManager : WeakEventManager // This class could be generalized to allow it to work with WeakPropertyChangeManager.
        where TEventArgs : EventArgs
    {
        /// <summary>
        /// Nested map from source to handler to a stack, so adding the same handler several times
        /// gives several adapters and each remove undoes one add.
        /// </summary>
        private readonly Dictionary<ReferenceWithCachedHashCode<TNotifier>, Dictionary<ReferenceWithCachedHashCode<EventHandler<TEventArgs>>, Stack<IWeakEventListener>>> _listeners =
            new Dictionary<ReferenceWithCachedHashCode<TNotifier>, Dictionary<ReferenceWithCachedHashCode<EventHandler<TEventArgs>>, Stack<IWeakEventListener>>>();

        private class WeakEventListener : IWeakEventListener
        {
            private ReferenceWithCachedHashCode<EventHandler<TEventArgs>> _handler;

            public WeakEventListener( ReferenceWithCachedHashCode<EventHandler<TEventArgs>> handler )
            {
                _handler = handler;
            }

            #region IWeakEventListener Members

            /// <summary>
            /// Returns true only for events routed by TManager; events from any other manager get
            /// false and are not forwarded.
            /// </summary>
            public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
            {
                if ( managerType == typeof(TManager) )
                {
                    // Mismatched argument types throw here instead of failing in the cast below.
                    if (!( e is TEventArgs ))
                        throw new InvalidOperationException("Can not raise event with wrong type of arguments.");

                    // If RefersTo yields null the event is dropped, yet it is still reported as
                    // handled.
                    EventHandler<TEventArgs> handler = _handler.RefersTo;
                    if (handler != null)
                        handler(sender, (TEventArgs)e);

                    return true;
                }
                return false;
            }

            #endregion
        }

        /// <summary>
        /// <see cref="T:WeakEventManager.AddListener(Object source, IWeakEventListener listener)"/>
        /// </summary>
        protected abstract void ManagerAddListener(TNotifier source, IWeakEventListener listener);

        public void AddListener(TNotifier source, EventHandler<TEventArgs> handler)
        {
            ReferenceWithCachedHashCode<TNotifier> source2 = new ReferenceWithCachedHashCode<TNotifier>(source);
            ReferenceWithCachedHashCode<EventHandler<TEventArgs>> handler2 = new ReferenceWithCachedHashCode<EventHandler<TEventArgs>>(handler);

            if (!_listeners.ContainsKey(source2))
                _listeners[source2] = new Dictionary<ReferenceWithCachedHashCode<EventHandler<TEventArgs>>, Stack<IWeakEventListener>>();
            if (!_listeners[source2].ContainsKey(handler2))
                _listeners[source2][handler2] = new Stack<IWeakEventListener>();

            // The manager is given this adapter, not the handler, so the same adapter must be
            // passed back on removal.
            IWeakEventListener wel = new WeakEventListener(handler2);
            _listeners[source2][handler2].Push(wel);
            ManagerAddListener(source, wel);

            // Keeps the caller's source and handler reachable until the wrappers and the manager
            // call have used them.
            GC.KeepAlive(source);
            GC.KeepAlive(handler);
        }

        /// <summary>
        /// <see cref="T:WeakEventManager.RemoveListener(Object source, IWeakEventListener listener)"/>
        /// </summary>
        protected abstract void ManagerRemoveListener(TNotifier source, IWeakEventListener listener);

        public void RemoveListener(TNotifier source, EventHandler<TEventArgs> handler)
        {
            ReferenceWithCachedHashCode<TNotifier> source2 = new ReferenceWithCachedHashCode<TNotifier>(source);
            ReferenceWithCachedHashCode<EventHandler<TEventArgs>> handler2 = new ReferenceWithCachedHashCode<EventHandler<TEventArgs>>(handler);

            // Removing a source and handler pair that has no recorded adapter does nothing.
            if (_listeners.ContainsKey(source2) &&
                _listeners[source2].ContainsKey(handler2) &&
                _listeners[source2][handler2].Count > 0)
            {
                IWeakEventListener wel = _listeners[source2][handler2].Pop();
                ManagerRemoveListener(source, wel);

                // Empty inner entries are dropped so the maps hold only live registrations.
                if (_listeners[source2][handler2].Count == 0) _listeners[source2].Remove(handler2);
                if (_listeners[source2].Count == 0) _listeners.Remove(source2);
            }
            GC.KeepAlive(source);
            GC.KeepAlive(handler);
        }
    }
}
