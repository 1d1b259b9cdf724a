/*
 * Invokes a delegate only when it is not null, for property, collection, plain and generic event
 * handlers and for Action and Action<T>. As extension methods they can be called on a null event
 * field, since an extension call passes the receiver as an ordinary argument.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Raises events whose handler may be null (no subscribers), so callers need no null check;
    /// called as EventHelper.RaiseEvent(handler, ...) or handler.RaiseEvent(...).
    /// </summary>
    public static class EventHelper
    {
        public static void RaiseEvent(this PropertyChangedEventHandler handler, object sender, PropertyChangedEventArgs e)
        {
            // The handler is a parameter, a copy of the caller's reference, so another thread
            // unsubscribing between this check and the call cannot make it null.
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public static void RaiseEvent(this NotifyCollectionChangedEventHandler handler, object sender, NotifyCollectionChangedEventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public static void RaiseEvent(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// The constraint keeps TEventArgs to EventArgs types, matching
        /// EventHandler&lt;TEventArgs&gt;.
        /// </summary>
        public static void RaiseEvent<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e) where TEventArgs : EventArgs
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// The Action overloads serve callbacks that are plain delegates rather than events.
        /// </summary>
        public static void RaiseEvent(this Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }
    
        public static void RaiseEvent<T>(this Action<T> handler, T argument)
        {
            if (handler != null)
            {
                handler(argument);
            }
        }
    }
}
