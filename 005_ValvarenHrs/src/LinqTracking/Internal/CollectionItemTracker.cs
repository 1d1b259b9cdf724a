/*
 * Presents a live list of TResult values, one per item of a source sequence, where each value
 * comes from a state object that the selector builds from the item and its position. Changes
 * arrive by two paths. The weak CollectionChanged subscription on the source reaches
 * ReceiveWeakEvent, which mirrors adds, removes, replaces and moves into the tracked list.
 * PropertyChanged from each state object reaches Value_PropertyChanged, which turns a changed
 * value into a single-item Replace. Both paths end in OnCollectionChanged, which raises
 * CollectionChanged and then a Count property change. _eventSources pairs each state with the
 * value last recorded for it, and enumeration and old-item lists use those snapshots rather than
 * reading the states again.
 */
#pragma warning disable 1591

namespace Valvaren.Hrs.LinqTracking.Internal
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Collections.Specialized;
   using System.ComponentModel;
   using System.Diagnostics.CodeAnalysis;
   using System.Linq;
   using System.Windows;

   internal class CollectionItemTracker<T, TResult> : IEnumerable<TResult>, INotifyCollectionChanged, INotifyPropertyChanged, IWeakEventListener
   {
      /// <summary>
      /// Read again in full by Reset; changes to it arrive through ReceiveWeakEvent.
      /// </summary>
      private IEnumerable<T> _source;

      /// <summary>
      /// Position-ordered pairs of a state object and the value it held when last recorded. The
      /// pair's value is what the tracker enumerates and reports as removed, so it is replaced
      /// whenever a state's new value is taken up.
      /// </summary>
      private List<KeyValuePair<IReadOnlyState<TResult>, TResult>> _eventSources = new List<KeyValuePair<IReadOnlyState<TResult>, TResult>>();

      /// <summary>
      /// Called with a source item and its position to build the state object for that position. It
      /// runs again for the items of each Add, Replace or Move, so those positions get new state
      /// objects.
      /// </summary>
      private Func<T, int, IReadOnlyState<TResult>> _selector;

      /// <summary>
      /// Maps a state object to its position in _eventSources. ReceiveWeakEvent empties it before
      /// every structural change, because inserts and removals shift positions.
      /// Value_PropertyChanged rebuilds it from list order when a lookup misses.
      /// </summary>
      private Dictionary<IReadOnlyState<TResult>, int> _indexCache = new Dictionary<IReadOnlyState<TResult>, int>();

      [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification="_source is only referenced due to weak event pattern implementation")]

      public CollectionItemTracker(IEnumerable<T> source, Func<T, int, IReadOnlyState<TResult>> selector)
      {
         _source = source;
         _selector = selector;

         // Subscribing through the weak event manager keeps the source from holding this tracker
         // alive; the changes are delivered to ReceiveWeakEvent.
         CollectionChangedEventManager.AddListener(
            _source as INotifyCollectionChanged,
            this);
         Reset();
      }

      /// <summary>
      /// Detaches from every tracked state before dropping it, so discarded states no longer call
      /// back into this tracker.
      /// </summary>
      private void Clear()
      {
         foreach (var item in _eventSources)
         {
            item.Key.PropertyChanged -= Value_PropertyChanged;
         }

         _eventSources.Clear();
         _indexCache.Clear();
      }

      /// <summary>
      /// Rebuilds everything from the current source contents. For source [x, y] it calls the
      /// selector with (x, 0) and (y, 1), records each state's current value and caches positions 0
      /// and 1.
      /// </summary>
      private void Reset()
      {
         Clear();
         int i = 0;
         foreach (T item in _source)
         {
            var valueSource = _selector(item, i);
            valueSource.PropertyChanged += Value_PropertyChanged;
            _eventSources.Add(new KeyValuePair<IReadOnlyState<TResult>, TResult>(valueSource, valueSource.Value));
            _indexCache.Add(valueSource, i++);
         }
      }

      public event NotifyCollectionChangedEventHandler CollectionChanged;

      /// <summary>
      /// Handles any property change on a tracked state, but reports only when Value differs by
      /// object.Equals from the recorded one. Example: with recorded values [5, 6, 7] and the
      /// middle state now holding 9, index 1 is found, 6 is removed, the same state is reinserted
      /// with 9, and a Replace of [6] by [9] at 1 is raised.
      /// </summary>
      private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         var source = sender as IReadOnlyState<TResult>;

         int index = 0;
         // A miss means a structural change cleared the cache; refilling it from list order
         // restores every position at once.
         if (!_indexCache.TryGetValue(source, out index))
         {
            foreach (var o in _eventSources)
            {
               _indexCache[o.Key] = index++;
            }

            index = _indexCache[source];
         }

         if (!object.Equals(_eventSources[index].Value, source.Value))
         {
            // Removing and reinserting the same state keeps the count and every other position
            // unchanged, so the cached indexes stay valid. The removal unsubscribes and the insert
            // subscribes again, which leaves one handler attached.
            var removed = RemoveOldItems(index, 1);

            var newItems = new[] { source };
            AddNewItems(index, newItems);

            var eventArgs =
               new NotifyCollectionChangedEventArgs(
                  NotifyCollectionChangedAction.Replace,
                  new List<TResult>(ConvertItems(newItems)),
                  removed,
                  index);

            OnCollectionChanged(eventArgs);
         }
      }

      /// <summary>
      /// Yields the recorded snapshot values, not fresh reads of each state.
      /// </summary>
      public IEnumerator<TResult> GetEnumerator()
      {
         foreach (KeyValuePair<IReadOnlyState<TResult>, TResult> item in _eventSources)
         {
            yield return item.Value;
         }
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      private IEnumerable<TResult> ConvertItems(IEnumerable items)
      {
         foreach (var item in items)
         {
            var valueSource = (IReadOnlyState<TResult>)item;
            yield return valueSource.Value;
         }
      }

      /// <summary>
      /// Numbers items from baseIndex upward, so each selector call gets the position the item will
      /// occupy.
      /// </summary>
      private IEnumerable<IReadOnlyState<TResult>> SelectItems(IList items, int baseIndex)
      {
         foreach (T item in items)
         {
            yield return _selector(item, baseIndex++);
         }
      }

      /// <summary>
      /// Inserts at increasing positions so the items keep their order; two items at index 3 land
      /// at 3 and 4. Later entries shift right, and their positions are left to the cache rebuild
      /// in Value_PropertyChanged.
      /// </summary>
      private void AddNewItems(int index, IList<IReadOnlyState<TResult>> newItems)
      {
         foreach (var item in newItems)
         {
            item.PropertyChanged += Value_PropertyChanged;
            _eventSources.Insert(index, new KeyValuePair<IReadOnlyState<TResult>, TResult>(item, item.Value));
            _indexCache[item] = index++;
         }
      }

      private List<IReadOnlyState<TResult>> AddNewItems(NotifyCollectionChangedEventArgs args)
      {
         var newItems = new List<IReadOnlyState<TResult>>(SelectItems(args.NewItems, args.NewStartingIndex));
         AddNewItems(args.NewStartingIndex, newItems);
         return newItems;
      }

      /// <summary>
      /// Collects the recorded values of the range before unsubscribing and removing it, so the
      /// caller can report them as old items.
      /// </summary>
      private List<TResult> RemoveOldItems(int index, int count)
      {
         var oldItems = new List<TResult>();
         for (int i = index, end = index + count; i < end; i++)
         {
            oldItems.Add(_eventSources[i].Value);
            _eventSources[i].Key.PropertyChanged -= Value_PropertyChanged;
         }

         _eventSources.RemoveRange(index, count);

         return oldItems;
      }

      private NotifyCollectionChangedEventArgs Add(NotifyCollectionChangedEventArgs args)
      {
         var newItems = AddNewItems(args);
         return new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Add,
            new List<TResult>(ConvertItems(newItems)),
            args.NewStartingIndex);
      }

      private NotifyCollectionChangedEventArgs Remove(NotifyCollectionChangedEventArgs args)
      {
         var oldItems = RemoveOldItems(args.OldStartingIndex, args.OldItems.Count);

         return new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Remove,
            oldItems,
            args.OldStartingIndex);
      }

      private NotifyCollectionChangedEventArgs Replace(NotifyCollectionChangedEventArgs args)
      {
         var oldItems = RemoveOldItems(args.OldStartingIndex, args.OldItems.Count);
         var newItems = AddNewItems(args);

         return new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Replace,
            new List<TResult>(ConvertItems(newItems)),
            oldItems,
            args.NewStartingIndex);
      }

      /// <summary>
      /// Re-selects the moved items at their new index, so the moved positions get new state
      /// objects. Only the converted new items are reported; the removed values are dropped.
      /// </summary>
      private NotifyCollectionChangedEventArgs Move(NotifyCollectionChangedEventArgs args)
      {
         RemoveOldItems(args.OldStartingIndex, args.OldItems.Count);
         var newItems = AddNewItems(args);

         return new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Move,
            new List<TResult>(ConvertItems(newItems)),
            args.NewStartingIndex,
            args.OldStartingIndex);
      }

      /// <summary>
      /// Entry point for source collection changes. Each action is replayed on _eventSources and
      /// translated into an event of TResult values with the same indexes. Any other action, such
      /// as Reset, rebuilds from the source and forwards the original arguments unchanged. It
      /// returns true in every case.
      /// </summary>
      public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
      {
         var args = e as NotifyCollectionChangedEventArgs;
         _indexCache.Clear();

         NotifyCollectionChangedEventArgs eventArgs;
         switch (args.Action)
         {
            case NotifyCollectionChangedAction.Add:
               eventArgs = Add(args);
               break;
            case NotifyCollectionChangedAction.Remove:
               eventArgs = Remove(args);
               break;
            case NotifyCollectionChangedAction.Replace:
               eventArgs = Replace(args);
               break;
            case NotifyCollectionChangedAction.Move:
               eventArgs = Move(args);
               break;
            default:
               Reset();
               eventArgs = args;
               break;
         }

         OnCollectionChanged(eventArgs);

         return true;
      }

      /// <summary>
      /// Count is announced after every collection change, including Replace and Move, where it
      /// stays the same.
      /// </summary>
      private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
      {
         EventHelper.RaiseEvent(CollectionChanged, this, e);
         OnPropertyChanged("Count");
      }

      public int Count
      {
         get { return _eventSources.Count; }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      private void OnPropertyChanged(string propertyName)
      {
         EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
      }
   }
}
