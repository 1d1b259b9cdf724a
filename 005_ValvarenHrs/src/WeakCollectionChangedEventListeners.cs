namespace Valvaren.Hrs
{
    using System.Collections.Specialized;
    using System.Windows;

    /// <summary>
    /// Implements a collection of weak event listeners that can be removed from the
    /// CollectionChangedEventManager.
    /// </summary>
    public sealed class WeakCollectionChangedEventListeners : WeakEventListeners<INotifyCollectionChanged, CollectionChangedEventManager, NotifyCollectionChangedEventArgs>
    {
        /// <summary>
        /// Adds a listener to the manager for an event on a particular source.
        /// </summary>
        /// <param name="source">The source firing the event.</param>
        /// <param name="listener">The listener to add to the event manager.</param>
        protected override void ManagerAddListener(INotifyCollectionChanged source, IWeakEventListener listener)
        {
            // CollectionChangedEventManager holds the listener weakly, so subscribing here does
            // not keep the listener alive for as long as the source collection lives.
            CollectionChangedEventManager.AddListener(source, listener);
        }

        /// <summary>
        /// Removes a listener from the manager for an event on a particular source.
        /// </summary>
        /// <param name="source">The source firing the event.</param>
        /// <param name="listener">The listener to be removed from the event manager.</param>
        protected override void ManagerRemoveListener(INotifyCollectionChanged source, IWeakEventListener listener)
        {
            // The source and listener must be the same pair that was added. Removing a pair that
            // was never added leaves the manager's registrations unchanged.
            CollectionChangedEventManager.RemoveListener(source, listener);
        }
    }
}
