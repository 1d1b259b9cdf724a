/*
 * Presents many sequences as one flat, observable sequence. Each inner sequence is copied into a
 * cached list that is paired with the original. The outer source and every observable inner
 * sequence are subscribed through CollectionChangedEventManager, so their changes arrive in
 * ReceiveWeakEvent. Outer changes add or remove whole cached pairs, while inner changes edit that
 * sequence's copied list. Both paths turn positions into flat indexes by summing the sizes of the
 * copied lists that come before, then raise CollectionChanged followed by a Count property
 * notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows;
using System.ComponentModel;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    /// <summary>
    /// Aggregates a collection of an arbitrary number of collections into a single collection.  Contents are proxied.
    /// </summary>
    /// <remarks>Architectural choices have been made to minimize memory consumption instead of computation efficiency</remarks>
    public class AggregateCollection<T> : IEnumerable<T>, INotifyCollectionChanged, INotifyPropertyChanged, IWeakEventListener
    {
        /// <summary>
        /// Pairs of each inner sequence and its copied list, kept in the outer source's order.
        /// Every flat index and the Count are computed from the sizes of these copies.
        /// </summary>
        private readonly List<KeyValuePair<IEnumerable<T>, List<T>>> _cachedSources = new List<KeyValuePair<IEnumerable<T>, List<T>>>();
        /// <summary>
        /// ReceiveWeakEvent compares each sender against this reference to tell outer-source
        /// changes from inner-sequence changes.
        /// </summary>
        private IEnumerable<IEnumerable<T>> _source;

        /// <summary>
        /// Constructs an AggregateCollection from a source of collections.
        /// </summary>
        /// <param name="source">The <see cref="IEnumerable{IEnumerable{T}}"/>source.</param>
        /// <remarks>The source collection will be enumerated and subscribed</remarks>
        public AggregateCollection(IEnumerable<IEnumerable<T>> source)
        {
            _source = source;

            INotifyCollectionChanged observableSource = source as INotifyCollectionChanged;
            if (observableSource != null)
            {
                // Listening through the weak event manager lets the source notify this instance
                // without the source's own event holding this instance strongly.
                CollectionChangedEventManager.AddListener(observableSource, this);
            }

            // Builds the cached pairs from the current contents of the outer source, after the
            // subscription is in place.
            Reset();
        }

        #region Private Methods

        private void Clear()
        {
            // Unsubscribes each observable inner sequence before its pair is dropped. The outer
            // source's subscription is kept, so later outer changes still arrive.
            foreach (KeyValuePair<IEnumerable<T>, List<T>> collection in _cachedSources)
            {
                INotifyCollectionChanged observable = collection.Key as INotifyCollectionChanged;
                if (observable != null)
                {
                    CollectionChangedEventManager.RemoveListener(observable, this);
                }
            }

            _cachedSources.Clear();
        }

        /// <summary>
        /// Copies the collection and subscribes to its collection changed events.
        /// </summary>
        private List<T> AddCollection(int index, IEnumerable<T> item)
        {
            // The copy is taken now, and later inner edits arrive as events that are applied to
            // it. Insert shifts later pairs right, so the cache order follows the outer source
            // when index is the sequence's position there.
            _cachedSources.Insert(index, new KeyValuePair<IEnumerable<T>,List<T>>(item, new List<T>(item)));

            INotifyCollectionChanged observable = item as INotifyCollectionChanged;
            if (observable != null)
            {
                CollectionChangedEventManager.AddListener(observable, this);
            }

            // Returns the fresh copy so callers can report its items as added.
            return _cachedSources[index].Value;
        }

        private List<T> RemoveCollection(int index)
        {
            var collection = _cachedSources[index];

            INotifyCollectionChanged observable = collection.Key as INotifyCollectionChanged;
            if (observable != null)
            {
                CollectionChangedEventManager.RemoveListener(observable, this);
            }

            // Returns the copy being dropped so callers can report its items as removed.
            var source = _cachedSources[index].Value;
            _cachedSources.RemoveAt(index);
            return source;
        }

        private void Reset()
        {
            // Dropping and unsubscribing everything first means a rebuild never leaves a sequence
            // subscribed twice. The outer source is then re-read in order, placing sequences at
            // positions 0, 1, 2 and so on.
            Clear();

            int index = 0;
            foreach (IEnumerable<T> source in _source)
            {
                AddCollection(index++, source);
            }
        }

        /// <summary>
        /// Sends the CollectionChanged event notification.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // A null argument means the change affected no items, so neither CollectionChanged nor
            // the Count notification is raised.
            if (e != null)
            {
                EventHelper.RaiseEvent(_collectionChanged, this, e);
                // Count is derived from the copies, so listeners are told it may have changed
                // after every reported change.
                OnPropertyChanged("Count");
            }
        }

        /// <summary>
        /// Computes the offset of a collection within a given index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>computed index</returns>
        private int ComputeOffset(int index)
        {
            // Sums the sizes of the copied lists before position index. With copies of sizes 3, 4
            // and 5, ComputeOffset(2) returns 3 + 4 = 7, the flat index of the third sequence's
            // first item, and ComputeOffset(0) returns 0.
            int offset = 0;
            for (int i = 0; i < index; ++i)
            {
                offset += _cachedSources[i].Value.Count;
            }
            return offset;
        }

        /// <summary>
        /// Adds a range of items starting at the specified index
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="index">The index.</param>
        /// <param name="adjustedIndex">The computed index.</param>
        /// <returns>A list of added items</returns>
        private List<T> AddCollectionRange(IList items, int index, out int adjustedIndex)
        {
            // The offset is taken before inserting, so it is the flat position where the first new
            // sequence's items begin.
            adjustedIndex = ComputeOffset(index);

            List<T> newItems = new List<T>();
            foreach (IEnumerable<T> source in items)
            {
                // Advancing index per sequence keeps several added sequences in their given order,
                // and their items are gathered in that order for one notification.
                newItems.AddRange(AddCollection(index++, source));
            }

            return newItems;
        }

        /// <summary>
        /// Removes a range of items starting at the specified index.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <param name="index">The index.</param>
        /// <param name="adjustedIndex">The computed index.</param>
        /// <returns>A list of removed items</returns>
        private List<T> RemoveCollectionRange(int count, int index, out int adjustedIndex)
        {
            // Computed while the earlier pairs are still present, giving the flat start of the
            // block about to be removed.
            adjustedIndex = ComputeOffset(index);

            List<T> removedItems = new List<T>();
            for (int i = 0; i < count; ++i)
            {
                // Removing repeatedly at the same index works because each removal shifts the next
                // pair down into that slot. Removing sequences of sizes 2 and 3 at index 1 returns
                // five items.
                removedItems.AddRange(RemoveCollection(index));
            }

            return removedItems;
        }

        /// <summary>
        /// Handles source collection changing
        /// </summary>
        /// <param name="args">Event details</param>
        /// <remarks>This loses specificity as we abstract the Source collection changed event to be a generic collection changed.
        /// </remarks>
        private void HandleSourceChanged(NotifyCollectionChangedEventArgs args)
        {
            // Stays null when no items are affected, which suppresses the notification in
            // OnCollectionChanged.
            NotifyCollectionChangedEventArgs newArgs = null;

            int index, removedIndex;
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    var newItems = AddCollectionRange(args.NewItems, args.NewStartingIndex, out index);
                    // Adding only empty sequences changes no flat items, so no event is raised.
                    if (newItems.Count > 0)
                    {
                        newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItems, index);
                    }
                }
                break;

                case NotifyCollectionChangedAction.Remove:
                {
                    var removedItems = RemoveCollectionRange(args.OldItems.Count, args.OldStartingIndex, out removedIndex);
                    if (removedItems.Count > 0)
                    {
                        newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItems, removedIndex);
                    }
                }
                break;

                case NotifyCollectionChangedAction.Replace:
                {
                    // Replace is applied as a removal followed by an insertion at the positions
                    // given by the outer event. It is reported as one Replace at the flat index of
                    // the new sequences.
                    var removedItems = RemoveCollectionRange(args.OldItems.Count, args.OldStartingIndex, out removedIndex);
                    var newItems = AddCollectionRange(args.NewItems, args.NewStartingIndex, out index);

                    if (newItems.Count > 0 || removedItems.Count > 0)
                    {
                        newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, removedItems, index);
                    }
                }
                break;

                case NotifyCollectionChangedAction.Move:
                {
                    // The old block is removed first, so NewStartingIndex applies to the list
                    // after removal. removedIndex is the flat position the items leave and index
                    // is where they arrive.
                    RemoveCollectionRange(args.OldItems.Count, args.OldStartingIndex, out removedIndex);
                    var newItems = AddCollectionRange(args.NewItems, args.NewStartingIndex, out index);

                    if (newItems.Count > 0)
                    {
                        newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, newItems, index, removedIndex);
                    }
                }
                break;

                default:
                    // Any other action, such as Reset, rebuilds every pair from the outer source
                    // and forwards the original event unchanged.
                    Reset();

                    // propagate the event along
                    newArgs = args;
                    break;
            }

            OnCollectionChanged(newArgs);
        }
                
        /// <summary>
        /// Finds a sequence's position in the cache by reference equality. If no pair matches, the
        /// loop runs to the end and the result equals the number of pairs.
        /// </summary>
        private int IndexOf(IEnumerable<T> source)
        {
            int index = 0;
            foreach (KeyValuePair<IEnumerable<T>, List<T>> cachedSource in _cachedSources)
            {
                if (cachedSource.Key == source)
                {
                    break;
                }
				index++;
            }

            return index;
        }

        private int ComputeOffset(IEnumerable<T> source, out List<T> cache)
        {
            // Walks the cache once, summing the sizes of the copies before the matching pair and
            // handing back that pair's copy through cache. With earlier copies of sizes 3 and 4,
            // the result is 7. If nothing matches, cache stays null.
            int index = 0;

            cache = null;
            foreach (KeyValuePair<IEnumerable<T>, List<T>> cachedSource in _cachedSources)
            {
                if (cachedSource.Key == source)
                {
                    cache = cachedSource.Value;
                    break;
                }

                index += cachedSource.Value.Count;
            }

            return index;
        }

        private int AddRange(IEnumerable<T> source, IList items, int index)
        {
            List<T> cache;
            // The event's index is local to the inner sequence, and adding the offset gives the
            // flat index. With a 3-item copy before it and local index 1, the result is 4.
            int adjustedIndex = ComputeOffset(source, out cache) + index;

            foreach (T item in items)
            {
                // Inserting at increasing local positions keeps the new items in their event order
                // within the copy.
                cache.Insert(index++, item);
            }

            return adjustedIndex;
        }

        private int RemoveRange(IEnumerable<T> source, int count, int index)
        {
            List<T> cache;
            // The flat index is computed before the copy shrinks, using the same translation as
            // AddRange.
            int adjustedIndex = ComputeOffset(source, out cache) + index;

            cache.RemoveRange(index, count);

            return adjustedIndex;
        }

        /// <summary>
        /// Handles source collection changing
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">Event details</param>
        private void HandleCollectionChanged(IEnumerable<T> source, NotifyCollectionChangedEventArgs args)
        {
            NotifyCollectionChangedEventArgs newArgs = null;

            int index, removedIndex;
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The copy is updated first, and the event's own new items are then reported
                    // at their flat index.
                    index = AddRange(source, args.NewItems, args.NewStartingIndex);
                    newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, args.NewItems, index);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    removedIndex = RemoveRange(source, args.OldItems.Count, args.OldStartingIndex);
                    newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, args.OldItems, removedIndex);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    // Replace and Move on an inner sequence are applied to its copy as a removal
                    // and then an insertion, using the inner event's local indexes.
                    removedIndex = RemoveRange(source, args.OldItems.Count, args.OldStartingIndex);
                    index = AddRange(source, args.NewItems, args.NewStartingIndex);
                    newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, args.NewItems, args.OldItems, index);
                    break;

                case NotifyCollectionChangedAction.Move:
                    removedIndex = RemoveRange(source, args.OldItems.Count, args.OldStartingIndex);
                    index = AddRange(source, args.NewItems, args.NewStartingIndex);
                    newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, args.NewItems, index, removedIndex);
                    break;

                default:
                    // Any other inner action, such as Reset, drops and re-copies just this
                    // sequence at its current position. The result is reported as a Replace of its
                    // old items by its new ones.
                    var sourceIndex = IndexOf(source);
                    var oldItems = RemoveCollectionRange(1, sourceIndex, out removedIndex);
                    var collection = new[] { source };
                    var newItems = AddCollectionRange(collection, sourceIndex, out index);

                    // When both lists are empty nothing visible changed, so no event is raised.
                    if (newItems.Count > 0 || oldItems.Count > 0)
                    {
                        newArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems, index);
                    }
                    break;
            }

            OnCollectionChanged(newArgs);
        }
        #endregion

        #region Event Management
        /// <summary>
        /// Occurs when the contents of the aggregate collection has changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _collectionChanged = (NotifyCollectionChangedEventHandler)Delegate.Combine(_collectionChanged, value); }
            remove { _collectionChanged = (NotifyCollectionChangedEventHandler)Delegate.Remove(_collectionChanged, value); }
        }
        private NotifyCollectionChangedEventHandler _collectionChanged = null;
        #endregion

        #region IWeakEventListener Members
        /// <summary>
        /// Receives events from the centralized event manager.
        /// </summary>
        /// <param name="managerType">The type of the manager.</param>
        /// <param name="sender">The object that originated the event.</param>
        /// <param name="e">Event data.</param>
        /// <returns>true if the listener handled the event, it is considered an error by the manager if the listener returns false.</returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            Debug.Assert(managerType != null, "Manager type must be provided");
            Debug.Assert(e != null, "EventArgs must be provided");

            NotifyCollectionChangedEventArgs args = e as NotifyCollectionChangedEventArgs;
            // The reference test routes the outer source to whole-sequence handling. Any other
            // sender is treated as one of the inner sequences.
            if (sender == _source)
            {
                HandleSourceChanged(args);
            }
            else
            {
                HandleCollectionChanged(sender as IEnumerable<T>, args);
            }

            // Returning true tells the manager the event was handled.
            return true;
        }
        #endregion

        #region IEnumerable<T> Members
        /// <summary>
        /// Returns an enumerator
        /// </summary>
        /// <returns>Enumerator that can be applied against the instance</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Visits pairs in cache order, which is the outer source's order, yielding the items
            // of each pair's original sequence.
            foreach (var collection in _cachedSources)
            {
                foreach (T item in collection.Key)
                {
                    yield return item;
                }
            }
        }
        #endregion

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the total number of items in the aggregate collection.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                // Sums the copies' sizes on every read instead of storing a total, trading a pass
                // over the cache for no extra state.
                int totalCount = 0;
                foreach (var source in _cachedSources)
                {
                    totalCount += source.Value.Count;
                }
                return totalCount;
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        private void OnPropertyChanged(string propertyName)
        {
            // Raises the event through EventHelper with the combined handler kept in
            // _propertyChanged.
            EventHelper.RaiseEvent(_propertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        }
        private PropertyChangedEventHandler _propertyChanged = null;
        #endregion
    }
}
