/*
 * Exposes a source sequence as TResult values by running the converter on each item every time it
 * is enumerated, without storing results. The source is either fixed or read from a state object.
 * In the latter case any property change on that state swaps in its current Value through
 * UpdateCollection, which moves the weak collection subscription to the new sequence and raises
 * Reset. Collection changes from an observable source arrive in ReceiveWeakEvent and are forwarded
 * with their items passed through the converter. Because nothing is cached, the converted items in
 * events and in enumeration come from separate converter calls.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Linq;

namespace Valvaren.Hrs.LinqTracking.Internal
{
   internal class CollectionTracker<T, TResult> : IEnumerable<TResult>, INotifyCollectionChanged, INotifyPropertyChanged, IWeakEventListener
   {
      /// <summary>
      /// Set only by the second constructor; null when the source is fixed.
      /// </summary>
      private IReadOnlyState<IEnumerable<T>> _sourceContainer;
      private IEnumerable<T> _source;
      /// <summary>
      /// The current source if it raises collection changes, kept so the weak subscription can be
      /// removed when the source is replaced.
      /// </summary>
      private INotifyCollectionChanged _variableCollection;
      private Func<T, TResult> _itemConverter;

      public CollectionTracker(IEnumerable<T> source, Func<T, TResult> itemConverter)
      {
         _source = source;
         _itemConverter = itemConverter;

         UpdateCollection(_source);
      }

      /// <summary>
      /// Chains to the first constructor with the state's current Value, then listens to the state;
      /// the empty property name subscribes to every property change it raises.
      /// </summary>
      public CollectionTracker(IReadOnlyState<IEnumerable<T>> sourceContainer, Func<T, TResult> itemConverter)
         : this(sourceContainer.Value, itemConverter)
      {
         _sourceContainer = sourceContainer;
         PropertyChangedEventManager.AddListener(_sourceContainer, this, string.Empty);
      }

      /// <summary>
      /// Unsubscribes from the previous source before switching, so only the current sequence can
      /// send changes. Reset is raised before the new subscription is added. A source that does not
      /// implement INotifyCollectionChanged is still enumerated but sends no changes.
      /// </summary>
      private void UpdateCollection(IEnumerable<T> source)
      {
         if (_variableCollection != null)
         {
            CollectionChangedEventManager.RemoveListener(_variableCollection, this);
         }

         _source = source;
         OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

         _variableCollection = source as INotifyCollectionChanged;
         if (_variableCollection != null)
         {
            CollectionChangedEventManager.AddListener(_variableCollection, this);
         }
      }

      private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         UpdateCollection(_sourceContainer.Value);
      }

      public event NotifyCollectionChangedEventHandler CollectionChanged;

      private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
      {
         EventHelper.RaiseEvent(CollectionChanged, this, e);
      }

      /// <summary>
      /// A null source enumerates as empty.
      /// </summary>
      public IEnumerator<TResult> GetEnumerator()
      {
         if (_source != null)
         {
            foreach (T item in _source)
            {
               yield return _itemConverter.Invoke(item);
            }
         }
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "_source is only referenced due to weak event pattern implementation")]
      public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
      {
         // Container changes and collection changes share this entry point, and the manager type
         // tells them apart.
         if (managerType == typeof(PropertyChangedEventManager))
         {
            Source_PropertyChanged(sender, e as PropertyChangedEventArgs);
            return true;
         }
         // With no subscribers nothing is converted, so the converter does not run for changes
         // nobody receives.
         if (CollectionChanged != null)
         {
            NotifyCollectionChangedEventArgs args = e as NotifyCollectionChangedEventArgs;
            NotifyCollectionChangedEventArgs eventArgs;
            switch (args.Action)
            {
               case NotifyCollectionChangedAction.Add:
                  eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<TResult>(ConvertItems(args.NewItems)), args.NewStartingIndex);
                  break;
               case NotifyCollectionChangedAction.Remove:
                  eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<TResult>(ConvertItems(args.OldItems)), args.OldStartingIndex);
                  break;
               case NotifyCollectionChangedAction.Replace:
                  eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new List<TResult>(ConvertItems(args.NewItems)), new List<TResult>(ConvertItems(args.OldItems)), args.NewStartingIndex);
                  break;
               case NotifyCollectionChangedAction.Move:
                  eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, new List<TResult>(ConvertItems(args.NewItems)), args.NewStartingIndex, args.OldStartingIndex);
                  break;
               // Reset carries no items to convert and is forwarded as is.
               default:
                  eventArgs = args;
                  break;
            }
            OnCollectionChanged(eventArgs);
         }

         return true;
      }

      /// <summary>
      /// Casts each item to T, so items of another type throw InvalidCastException.
      /// </summary>
      private IEnumerable<TResult> ConvertItems(IEnumerable items)
      {
         foreach (var item in items)
         {
            yield return _itemConverter.Invoke((T)item);
         }
      }

      /// <summary>
      /// Enumerates the source through LINQ Count, so the cost depends on the source; a null source
      /// counts as 0.
      /// </summary>
      public int Count
      {
         get
         {
            if (_source != null)
            {
               return _source.Count();
            }

            return 0;
         }
      }

      public event PropertyChangedEventHandler PropertyChanged;
   }
}
