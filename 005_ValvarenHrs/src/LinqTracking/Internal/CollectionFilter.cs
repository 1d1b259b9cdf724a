/*
 * Keeps a live, source-ordered list of the items of a tracked collection whose predicate state is
 * true, and reports its own changes as collection events. The tracker pairs each source item with
 * its current filter flag. This class listens to the tracker's change events through the weak
 * event manager and updates a cache of (source index, item) entries sorted by source index. Each
 * incremental handler binary-searches the cache for the first affected entry, inserts or removes
 * entries there, shifts the source indices of later entries, and raises an event indexed by
 * position in the filtered view. Reset, or any action not handled incrementally, rebuilds the
 * cache from scratch.
 */
using Valvaren.Hrs.LinqTracking.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    /// <summary>
    /// A filtered, incrementally evaluated view of a collection.
    /// </summary>
    internal class CollectionFilter<T> : IEnumerable<T>, INotifyCollectionChanged, INotifyPropertyChanged, IWeakEventListener
    {
        /// <summary>
        /// Source items paired with their filter flag; the handlers cast its change payloads to
        /// these pairs.
        /// </summary>
        CollectionItemTracker<T, KeyValuePair<T, bool>> _source;
        /// <summary>
        /// Passing items keyed by their source index, in ascending key order; a cache position is
        /// the item's index in the filtered view, which is what outgoing events report.
        /// </summary>
        List<KeyValuePair<int, T>> _filterCache = new List<KeyValuePair<int, T>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionFilter{T}"/> class.
        /// </summary>
        /// <param name="source">The source collection.</param>
        /// <param name="predicate">The filter predicate.</param>
        public CollectionFilter(IEnumerable<T> source, Func<T, int, IReadOnlyState<bool>> predicate)
        {
            _source = source.TrackItemChanges((item, index) => new ItemFilterPair<T>(item, index, predicate));
            // Weak subscription, so the tracker's handler list does not keep this filter alive.
            CollectionChangedEventManager.AddListener(_source, this);
            // Passing null builds the initial cache without raising any event.
            Reset(null);
        }

        void Clear()
        {
            _filterCache.Clear();
        }

        /// <summary>
        /// Counts every source item, passing or not, so each key is the true source index; the args
        /// are forwarded only when given, which keeps the constructor silent.
        /// </summary>
        void Reset(NotifyCollectionChangedEventArgs args)
        {
            Clear();
            int i = 0;
            foreach (KeyValuePair<T, bool> item in _source)
            {
                if (item.Value)
                    _filterCache.Add(new KeyValuePair<int, T>(i, item.Key));
                i++;
            }
            if (args != null)
                OnCollectionChanged(args);
        }

        /// <summary>
        /// Lower-bound binary search: returns the first cache position whose source index is at
        /// least index, or Count if none. With keys [1, 4, 6], index 5 gives 2, index 4 gives 1 and
        /// index 7 gives 3.
        /// </summary>
        int FindCachedIndex(int index)
        {
            int n = _filterCache.Count;
            int lo = 0;
            while (lo != n)
            {
                int mid = (lo + n) / 2;
                if (_filterCache[mid].Key < index)
                    lo = mid + 1;
                else
                    n = mid;
            }
            return n;
        }

        IEnumerable<T> Translate(IEnumerable<KeyValuePair<int, T>> items)
        {
            return items.Select(pair => pair.Value);
        }

        /// <summary>
        /// Inserts the passing pairs as one block at cacheIndex, each with the source index it will
        /// hold; insertionIndex advances for every item, so skipped ones still count.
        /// </summary>
        List<T> AddNewItems(IList items, int insertionIndex, int cacheIndex)
        {
            var newItems = new List<KeyValuePair<int, T>>();
            foreach (KeyValuePair<T, bool> pair in items)
            {
                if (pair.Value)
                    newItems.Add(new KeyValuePair<int, T>(insertionIndex, pair.Key));
                insertionIndex++;
            }
            if (newItems.Count > 0)
                _filterCache.InsertRange(cacheIndex, newItems);
            return new List<T>(Translate(newItems));
        }

        void Add(NotifyCollectionChangedEventArgs args)
        {
            // With keys [1, 4, 6] and two items inserted at source index 3, where only the first
            // passes, cacheIndex is 1, (3, x) is inserted, and 4 and 6 shift by 2 to give [1, 3,
            // 6, 8].
            int cacheIndex = FindCachedIndex(args.NewStartingIndex);
            var newItems = AddNewItems(args.NewItems, args.NewStartingIndex, cacheIndex);
            int shift = args.NewItems.Count;
            if (shift > 0)
            {
                // Starts past the new block, whose keys are already final; the shift uses the full
                // inserted count because filtered-out items also push later source indices.
                for (int i = cacheIndex + newItems.Count, n = _filterCache.Count; i < n; i++)
                {
                    KeyValuePair<int, T> pair = _filterCache[i];
                    _filterCache[i] = new KeyValuePair<int, T>(pair.Key + shift, pair.Value);
                }
            }
            // No event when nothing passed, though the later keys were still shifted.
            if (newItems.Count > 0)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItems, cacheIndex));
        }

        List<T> RemoveItems(IList items, int index, int cacheIndex)
        {
            var removedItems = new List<T>();
            int i = 0;
            int n = items.Count;
            int j = cacheIndex;
            int m = _filterCache.Count;
            // Walks the removed items and the cache side by side. A removed item counts only when
            // the next cached entry holds its source index, so the removed block stays contiguous
            // from cacheIndex.
            while (i < n && j < m)
            {
                // Only the item is used; the cache entry, not the pair's flag, decides whether the
                // item was visible.
                var pair = (KeyValuePair<T, bool>)items[i];
                if (_filterCache[j].Key == index + i)
                {
                    removedItems.Add(pair.Key);
                    j++;
                }
                i++;
            }
            // The matched entries are contiguous from cacheIndex, so a single range removal drops
            // them.
            if (removedItems.Count > 0)
                _filterCache.RemoveRange(cacheIndex, removedItems.Count);
            return removedItems;
        }

        void Remove(NotifyCollectionChangedEventArgs args)
        {
            int cacheIndex = FindCachedIndex(args.OldStartingIndex);
            var removedItems = RemoveItems(args.OldItems, args.OldStartingIndex, cacheIndex);
            int shift = args.OldItems.Count;
            if (shift > 0)
            {
                // With keys [1, 3, 4, 7] and two items removed at source index 3, entries 3 and 4
                // match and go, and 7 becomes 5, giving [1, 5].
                for (int i = cacheIndex, n = _filterCache.Count; i < n; i++)
                {
                    KeyValuePair<int, T> pair = _filterCache[i];
                    _filterCache[i] = new KeyValuePair<int, T>(pair.Key - shift, pair.Value);
                }
            }
            if (removedItems.Count > 0)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItems, cacheIndex));
        }

        void Replace(NotifyCollectionChangedEventArgs args)
        {
            int cacheIndex = FindCachedIndex(args.OldStartingIndex);
            var removedItems = RemoveItems(args.OldItems, args.OldStartingIndex, cacheIndex);
            // The new items go in at the position found from the old start index.
            var newItems = AddNewItems(args.NewItems, args.NewStartingIndex, cacheIndex);
            // Net change in source length; two old items replaced by one new item moves later keys
            // down by 1.
            int shift = args.NewItems.Count - args.OldItems.Count;
            if (shift != 0)
            {
                for (int i = cacheIndex + newItems.Count, n = _filterCache.Count; i < n; i++)
                {
                    KeyValuePair<int, T> pair = _filterCache[i];
                    _filterCache[i] = new KeyValuePair<int, T>(pair.Key + shift, pair.Value);
                }
            }

            // Both sides visible gives Replace, only old gives Remove, only new gives Add, and
            // neither raises nothing.
            if (removedItems.Count > 0)
                OnCollectionChanged(newItems.Count > 0
                                        ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, removedItems, cacheIndex)
                                        : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItems, cacheIndex));
            else if (newItems.Count > 0)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItems, cacheIndex));
        }

        void Move(NotifyCollectionChangedEventArgs args)
        {
            // Listeners see a Remove and then an Add rather than a Move, each only if it touched
            // visible items.
            Remove(args);
            Add(args);
        }

        /// <summary>
        /// Returning true tells the weak event manager that the event was handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            var args = e as NotifyCollectionChangedEventArgs;
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    Add(args);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    Remove(args);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    Replace(args);
                    break;
                case NotifyCollectionChangedAction.Move:
                    Move(args);
                    break;
                default:
                    // Reset, and any other action, rebuilds the cache and forwards the original
                    // args.
                    Reset(args);
                    break;
            }
            return true;
        }

        #region INotifyCollectionChanged implementation

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged.RaiseEvent(this, e);
            // Follows every outgoing change, even when the count is unchanged, as with a Replace
            // of equal size.
            OnPropertyChanged("Count");
        }

        #endregion

        #region IEnumerable<T> implementation

        /// <summary>
        /// Yields items in cache order, which is source order; changing the cache while a caller is
        /// still enumerating makes the list's enumerator throw.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (KeyValuePair<int, T> item in _filterCache)
                yield return item.Value;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            // Read from the cache, without enumerating the source.
            get { return _filterCache.Count; }
        }
        #endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
