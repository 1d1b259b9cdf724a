using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Change notices are dropped while any suppression session is open. When the last one closes,
    /// a single Reset is raised.
    /// </summary>
    public class BulkModifiableObservableCollection<T> : ObservableCollection<T>
    {

        #region Private

        /// <summary>
        /// Lock object to keep the "suppress notifications" count.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// To suppress the event change notification.
        /// </summary>
        private int _suppressNotifications;

        /// <summary>
        /// Private session object that suppresses notifications until disposed.
        /// </summary>
        private class SuppressedCollectionChangeEventSession : IDisposable
        {
            private bool _disposed;
            private readonly BulkModifiableObservableCollection<T> _collection;

            private SuppressedCollectionChangeEventSession(BulkModifiableObservableCollection<T> collection)
            {
                _collection = collection;
            }

            /// <summary>
            /// Create a session object.
            /// </summary>
            /// <param name="collection">BulkModifiableObservableCollection<T></param>
            /// <returns>SuppressedCollectionChangeEventSession</returns>
            public static SuppressedCollectionChangeEventSession Create(BulkModifiableObservableCollection<T> collection)
            {
                // The counter is raised before the session is returned, so suppression starts at
                // creation. The caller must dispose the session, for example with a using block,
                // or notices stay off.
                collection.SuppressNotifications();
                return new SuppressedCollectionChangeEventSession(collection);
            }

            /// <summary>
            /// If some code calls the Dispose method itself, rather than implicitly with a using() block;
            /// then we suppress the finalization as we already did what was needed.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                // A second Dispose does nothing, so each session lowers the counter only once.
                if (!_disposed && disposing)
                {
                    _collection.ReleaseSuppressedNotifications();
                }
                _disposed = true;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BulkModifiableObservableCollection() : base()
        {
        }

        /// <summary>
        /// Constructor for populating list from IEnumarable interface.
        /// </summary>
        public BulkModifiableObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Constructor for populating list from List interface.
        /// </summary>
        public BulkModifiableObservableCollection(List<T> list) : base(list)
        {
        }

        #endregion

        /// <summary>
        /// When population from the user side we need to call this method to suppress the change event.
        /// </summary>
        public IDisposable SuppressCollectionChangedEvents() 
        {
            return SuppressedCollectionChangeEventSession.Create(this);
        }

        /// <summary>
        /// To raise/suppress the event.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            bool releaseNotifications;

            lock (_lockObject)
            {
                // Only the counter is read under the lock. The base call runs outside it, so
                // handlers never run while holding it.
                releaseNotifications = _suppressNotifications == 0;
            }

            if (releaseNotifications)
            {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// To increment the supressNotification count when a suppression session starts.
        /// </summary>
        private void SuppressNotifications()
        {
            lock (_lockObject)
            {
                _suppressNotifications++;
            }
        }

        /// <summary>
        /// To decrement the supressNotification count when a suppression session ends.
        /// </summary>
        private void ReleaseSuppressedNotifications()
        {
            bool notify = false;
            lock (_lockObject)
            {
                // Guard keeps the counter from going below zero.
                if (_suppressNotifications > 0)
                {
                    _suppressNotifications--;
                    // Nested sessions notify only when the outermost one closes. For example, with
                    // two sessions open, the first close goes 2 to 1 with no event, and the second
                    // goes 1 to 0 and raises Reset.
                    if (_suppressNotifications == 0)
                    {
                        notify = true;
                    }
                }
            }

            if (notify)
            {
                // The individual changes were dropped, so listeners get one Reset instead. It goes
                // through the override, which now sees a zero count and passes it on.
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
