using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs
{
	/// <summary>
	/// The collection serializes, but the dispatcher does not, so after deserialization _dispatcher
	/// is bound again to the application's dispatcher, or to the current thread's if there is none.
	/// </summary>
	[Serializable()]
    public class DispatcherObservableCollection<T> : ObservableCollection<T>
    {
		[NonSerialized]
        private Dispatcher _dispatcher;

	    /// <summary>
	    /// Binds to the application's dispatcher, so Application.Current must exist when this
	    /// constructor runs.
	    /// </summary>
	    public DispatcherObservableCollection()
        {
            _dispatcher = Application.Current.Dispatcher;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherObservableCollection{T}"/> class.
        /// </summary>
        /// <param name="dispatcher">The dispatcher of the thread the collection will be changed in.</param>
        public DispatcherObservableCollection(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public DispatcherObservableCollection(List<T> list, Dispatcher dispatcher) : base(list)
        {
            _dispatcher = dispatcher;
        }

        public DispatcherObservableCollection(List<T> list) : base(list)
        {
            _dispatcher = Application.Current.Dispatcher;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _dispatcher = Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Verifies that collection changes are made in the dispatcher's thread.
        /// </summary>
        /// <param name="e">
        /// Event info.
        /// </param>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Throws InvalidOperationException when a change is raised off the dispatcher's
            // thread, before any subscriber is notified.
            _dispatcher.VerifyAccess();
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Replaces the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        protected override void SetItem(int index, T item)
        {
            // Null items are rejected. For a value type T the test is never true, so those items
            // always pass.
            if (item == null)
            {
                throw new ArgumentException("T is reference type and therefore cannot be null.");
            }

            base.SetItem(index, item);
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        protected override void InsertItem(int index, T item)
        {
            // The same null rule as SetItem, applied to Add and Insert.
            if (item == null)
            {
                throw new ArgumentException("T is reference type and therefore cannot be null.");
            }

            base.InsertItem(index, item);
        }
    }
}
