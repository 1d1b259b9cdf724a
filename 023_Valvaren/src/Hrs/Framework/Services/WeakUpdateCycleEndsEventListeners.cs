/*
 * Lets listeners subscribe weakly to an IUpdateManager's UpdateCycleEndEvent.
 * WeakUpdateCycleEndsEventListeners passes add and remove requests to the static AddListener and
 * RemoveListener of WeakUpdateCycleEndsEventManager. That manager's connect and disconnect
 * overrides attach and detach DeliverEvent on the source's event.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs.Framework.Services
{
    public sealed class WeakUpdateCycleEndsEventListeners : WeakEventListeners<IUpdateManager, WeakUpdateCycleEndsEventManager, EventArgs>
    {
        protected override void ManagerAddListener(IUpdateManager source, IWeakEventListener listener)
        {
            WeakUpdateCycleEndsEventManager.AddListener(source, listener);
        }
        protected override void ManagerRemoveListener(IUpdateManager source, IWeakEventListener listener)
        {
            WeakUpdateCycleEndsEventManager.RemoveListener(source, listener);
        }
    }

    public sealed class WeakUpdateCycleEndsEventManager : WeakEventManagerBase<WeakUpdateCycleEndsEventManager, IUpdateManager>
    {
        protected override void ConnectHandler(IUpdateManager source)
        {
            // Unsubscribing the same DeliverEvent method group removes exactly the delegate added
            // here.
            source.UpdateCycleEndEvent += DeliverEvent;
        }

        protected override void DisconnectHandler(IUpdateManager source)
        {
            source.UpdateCycleEndEvent -= DeliverEvent;
        }
    }
}
