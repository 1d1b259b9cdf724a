/*
 * Keeps one presenter view host per view context of a display area, and creates the hosts only
 * after the area's native window handle has been found. Construction queues a thread-pool loop
 * that polls for the handle and then marshals host creation onto the WPF dispatcher. After that,
 * changes to the view context collection add, update or terminate hosts. The _abortWait flag is
 * shared between the UI thread and the polling thread, so Terminate can cancel a pending wait.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UILogic
{
    public class DisplayAreaListener
    {
        private DisplayArea _displayArea;
        private List<IPresenterViewHost> _viewHosts = new List<IPresenterViewHost>();
        /// <summary>
        /// Native handle of the display area, written by the polling thread through the out
        /// parameter and passed to every host's Execute.
        /// </summary>
        private IntPtr _displayAreaHandle = IntPtr.Zero;
        private bool _waitingForUnmanaged;
        private bool _abortWait;
        private Guid _displayAreaId;

        public DisplayAreaListener(DisplayArea displayArea)
        {
            if (displayArea == null)
            {
                throw new ArgumentNullException("displayArea");
            }

            var id = displayArea.Id;

            _displayArea = displayArea;
            _displayAreaId = _displayArea.Id;
            // For the stage's desktop area, the handle is looked up under the first display area's
            // Id instead, and this indexing requires the stage to have at least one display area.
            if (_displayArea == _displayArea.Stage.Desktop)
            {
                _displayAreaId = _displayArea.Stage.DisplayAreas[0].Id;
            }

            // The field starts at zero, so construction queues the polling loop and passes the
            // lookup Id as its state.
            if (_displayAreaHandle == IntPtr.Zero)
            {
                _waitingForUnmanaged = true;
                ThreadPool.QueueUserWorkItem(WaitForUnmanaged, _displayAreaId);
            }
            else
            {
                CreateHosts();
            }
        }

        public void Terminate()
        {
            _abortWait = true;
            // While the wait is pending, no hosts or subscription exist yet, so there is nothing
            // to undo.
            if (_waitingForUnmanaged)
            {
                return;
            }

            _displayArea.ViewContexts.CollectionChanged -= Update;
            foreach (IPresenterViewHost viewHost in _viewHosts)
            {
                viewHost.Dispose();
            }

            _viewHosts.Clear();
        }

        public IEnumerable<IPresenterViewHost> GetViewHostsByViewContext(IViewContext viewContext)
            => _viewHosts.Where(viewHost => viewHost.ViewContext.Equals(viewContext));

        public DisplayArea DisplayArea { get => _displayArea; }

        private void WaitForUnmanaged(object state)
        {
            var dataAreaId = (Guid) state;
            // Each pass sleeps first, then checks for abort, then tries the lookup; if the handle
            // appears on the third try, hosts are created after roughly 300 ms.
            while (_displayAreaHandle == IntPtr.Zero)
            {
                Thread.Sleep(100);
                if (_abortWait)
                {
                    break;
                }

                UIHelpers.TryGetDisplayAreaInfo(dataAreaId, out _displayAreaHandle);
            }

            if (!_abortWait)
            {
                // Invoke blocks this pool thread until CreateHosts has run on the UI thread, so
                // the waiting flag is cleared only after the hosts exist.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new ThreadStart(CreateHosts));
            }

            _waitingForUnmanaged = false;
        }

        private void CreateHosts()
        {
            // Checked again here because Terminate can run on the UI thread between the end of
            // polling and this dispatched call.
            if (_abortWait)
            {
                return;
            }

            foreach (IViewContext viewContext in _displayArea.ViewContexts)
            {
                var viewHost = UIFactory.Get<IPresenterViewHost>();
                _viewHosts.Add(viewHost);
                viewHost.Execute(viewContext, _displayAreaHandle);
            }

            // Subscribed only after the initial hosts are built, so Update sees only later
            // changes.
            _displayArea.ViewContexts.CollectionChanged += Update;
        }

        private void Update(object sender, NotifyCollectionChangedEventArgs e)
        {
            var newItems = e.NewItems;
            var oldItems = e.OldItems;

            // Reset terminates and drops every host, and anything re-added comes only from
            // NewItems below.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                _viewHosts.RemoveAll(viewHost =>
                {
                    viewHost.Terminate();
                    return true;
                });
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                // A one-for-one replacement of non-sequence contexts is first offered to the
                // existing host. If its Update returns true the host is kept; otherwise the method
                // falls through, terminates that host and creates a new one.
                if (newItems != null && newItems.Count == 1 && oldItems != null && oldItems.Count == 1)
                {
                    var oldViewContext = oldItems[0] as IViewContext;
                    var newViewContext = newItems[0] as IViewContext;
                    // SingleOrDefault throws if more than one host holds the old context.
                    var viewHost = _viewHosts.SingleOrDefault(v => v.ViewContext == oldViewContext);
                    if (oldViewContext != null && newViewContext != null && viewHost != null &&
                        !(oldViewContext is ViewContextSequence) && !(newViewContext is ViewContextSequence))
                    {
                        if (viewHost.Update(newViewContext))
                            return;
                    }
                }
            }

            if (oldItems != null)
            {
                _viewHosts.RemoveAll(viewHost =>
                {
                    if (oldItems.Contains(viewHost.ViewContext))
                    {
                        viewHost.Terminate();
                        return true;
                    }

                    return false;
                });
            }

            if (newItems != null)
            {
                foreach (IViewContext viewContext in newItems)
                {
                    // Contexts that already have a host are skipped, so an item reported twice
                    // gets only one host.
                    if (!_viewHosts.Exists(viewHost => viewHost.ViewContext == viewContext))
                    {
                        var viewHost = UIFactory.Get<IPresenterViewHost>();
                        _viewHosts.Add(viewHost);
                        viewHost.Execute(viewContext, _displayAreaHandle);
                    }
                }
            }
        }
    }
}
