/*
 * Mirrors one native display area into the managed presentation model. CreateDisplayArea finds the
 * matching area on the stage or adds a new one, sets its monitor information, creates the child
 * and add-on synchronizers, and subscribes to the area's view-context collection. Collection
 * changes then create or remove view-context synchronizers. Disposal sends the shutdown work to
 * the application thread, then disposes the base, then the event listener.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;
using System.Windows.Threading;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal sealed partial class DisplayAreaSynchronizer : SynchronizerBase
    {
        /// <summary>
        /// Holds the delegate that CreateDisplayArea attaches to the area's
        /// ViewContexts.CollectionChanged.
        /// </summary>
        private NotifyCollectionChangedEventHandler _collectionChangeHandler = null;
        /// <summary>
        /// The model area being mirrored; it is null until CreateDisplayArea runs and is cleared
        /// again at shutdown.
        /// </summary>
        private Valvaren.Hrs.PresentationModel.DisplayArea _displayArea = null;
        private Valvaren.Hrs.PresentationModel.DisplayArea _desktop = null;
        private readonly UnmanagedEventListener _eventListener;
        private int _threshold;

        private void ShutdownSynchronizer()
        {
            ApplicationThread.FunctionInvoke invoke = new ApplicationThread.FunctionInvoke(this.ShutdownSynchronizerHandler);
            // The handler runs through ApplicationThread using the base class invocation mode, so
            // the model is changed on the application thread.
            ApplicationThread.Execute(SynchronizerBase._InvocationMode,
                                      DispatcherPriority.Normal,
                                      invoke,
                                      null);
        }

        protected override void ShutdownSynchronizerHandler(object[] args)
        {
            // The _disposed flag makes shutdown run once; CollectionChanged checks the same flag,
            // so events that arrive late are ignored.
            if (!this._disposed)
            {
                this._disposed = true;
                this.ShutdownChildrenSynchronizers();
                this.ShutdownAddonSynchronizers();
                this.UnhookNodeFromManagedTreeHandler(null);

                // The fields are cleared only after unhooking, because
                // UnhookNodeFromManagedTreeHandler reads _displayArea to remove it from its stage.
                this._displayArea = null;
                this._desktop = null;
            }
        }

        protected override void UnhookNodeFromManagedTreeHandler(object[] ignored)
        {
            var display = this._displayArea;

            if (null != display)
            {
                var stage = display.Stage;

                if (null != stage)
                {
                    // Removing the area detaches it from the stage only; the area object itself is
                    // not torn down here.
                    stage.DisplayAreas.Remove(this._displayArea);
                }
            }
        }

        protected override unsafe void ChildReplaced(HRS.IRenterixPEPresentationElement* oldElement, HRS.IRenterixPEPresentationElement* newElement)
        {
            // A replacement is handled as a removal of the old element followed by an addition of
            // the new one, in that order.
            this.ChildRemoved(oldElement);
            this.ChildAdded(newElement);
        }

        private void Initialize(object param)
        {
            // This synchronizer is passed as the event target and its unmanaged node as the
            // source.
            this._eventListener.StartListening(this, this._unmanagedNode);
        }

        private void UpdateMonitorInfo(object[] args)
        {
            // The args array holds [0] a visibility flag and [1] a monitor Guid. Nothing changes
            // when the area is hidden, when the Guid is unknown or when no area exists yet.
            bool visible = (bool)args[0];
            var monitorId = (Guid)args[1];

            if (visible)
            {
                MonitorInformation monitorInformation = ApplicationSettings.Instance.DesktopInformation.GetMonitorInformationByGuid(monitorId);

                if (null != monitorInformation)
                {
                    var area = this._displayArea;

                    if (null != area)
                    {
                        (area.MonitorInformation as IReadWriteState<MonitorInformation>).Value = monitorInformation;
                    }
                }
            }
        }

        private void CreateDisplayArea(object[] args)
        {
            // The args array holds [0] the area id, [1] the Stage and [2] the monitor Guid.
            // IndexOf matches a freshly built probe area, so an existing area is found only when
            // DisplayArea equality treats the probe as equal.
            var id = (Guid)args[0];
            var stage = (Stage)args[1];;
            var monitorId = (Guid)args[2];
            var monitorInformation = ApplicationSettings.Instance.DesktopInformation.GetMonitorInformationByGuid(monitorId);
            var index = stage.DisplayAreas.IndexOf(new Valvaren.Hrs.PresentationModel.DisplayArea(id, monitorInformation));

            if (index == -1)
            {
                // On the new-area path, the synchronizers and the collection handler are set up
                // before the area is added to the stage.
                this._displayArea = new Valvaren.Hrs.PresentationModel.DisplayArea(id, monitorInformation);
                this.CreateChildrenSynchronizers();
                this.CreateDefaultAddonSynchronizers();
                var collectionEventHandler = new NotifyCollectionChangedEventHandler(this.CollectionChanged);
                this._collectionChangeHandler = collectionEventHandler;
                this._displayArea.ViewContexts.CollectionChanged += collectionEventHandler;
                stage.DisplayAreas.Add(this._displayArea);
            }
            else
            {
                // An existing area is reused, and its monitor information is overwritten with the
                // new lookup result without a null check.
                var area = stage.DisplayAreas[index];
                this._displayArea = area;
                (area.MonitorInformation as IReadWriteState<MonitorInformation>).Value = monitorInformation;
                this.CreateChildrenSynchronizers();
                this.CreateDefaultAddonSynchronizers();
                var collectionEventHandler = new NotifyCollectionChangedEventHandler(this.CollectionChanged);
                this._collectionChangeHandler = collectionEventHandler;
                this._displayArea.ViewContexts.CollectionChanged += collectionEventHandler;
            }
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!this._disposed)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        this.AddNewViewContextSynchronizers(e.NewItems);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        this.RemoveOldViewContextSynchronizers(e.OldItems);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        this.RemoveAllViewContextSynchronizer();
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // A single-item replace goes to the dedicated replace method. Other
                        // replace shapes fall back to remove-then-add, and both of those calls
                        // accept a null list.
                        if ((null != e.OldItems) && (1 == e.OldItems.Count) &&
                            (null != e.NewItems) && (1 == e.NewItems.Count))
                        {
                            this.ReplaceViewContextSyncronizer(e.OldItems[0] as IViewContext, e.NewItems[0] as IViewContext);
                        }
                        else
                        {
                            this.RemoveOldViewContextSynchronizers(e.OldItems);
                            this.AddNewViewContextSynchronizers(e.NewItems);
                        }
                        break;
                    // Move does not change which view contexts exist, so no synchronizer needs to
                    // change.
                    case NotifyCollectionChangedAction.Move:
                    default:
                        break;
                }
            }
        }

        private unsafe void AddNewViewContextSynchronizers(IList newItems)
        {
            if (null != newItems)
            {
                // The foreach casts each item to IViewContext, so an item of another type throws
                // InvalidCastException.
                foreach (IViewContext ctx in newItems)
                {
                    this.CreateUnmanagedSequenceViewport(ctx, 0);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The nested try/finally blocks make sure base disposal and listener disposal
                // still run when an earlier step throws. The finalizer path disposes only the
                // base.
                try
                {
                    this.ShutdownSynchronizer();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        this._eventListener.Dispose();
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void LinkManagedViewport(object[] args)
        {
            // The args array holds [0] the view context to link and [1] the owner of the linked
            // views.
            IViewContext remoteViewport = (IViewContext)args[0];
            IContextLinkedViews cl = (IContextLinkedViews)args[1];

            var linkedViewports = cl.LinkedViews.Value;

            // Contains keeps a view context from being linked twice.
            if (!linkedViewports.LinkedViews.Contains(remoteViewport))
            {
                var linkedViewportsColl = new System.Collections.Generic.List<IViewContext>(linkedViewports.LinkedViews);

                linkedViewportsColl.Add(remoteViewport);

                // The existing collection is not changed in place; Value is replaced by a new
                // LinkedViewsCollection that holds the old entries plus the new one.
                cl.LinkedViews.Value = new LinkedViewsCollection(linkedViewportsColl);
            }            
        }
    }
}
