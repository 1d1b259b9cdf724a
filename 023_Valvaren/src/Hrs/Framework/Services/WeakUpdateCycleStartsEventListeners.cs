/*
 * Lets listeners subscribe weakly to an IUpdateManager's UpdateCycleStartEvent.
 * WeakUpdateCycleStartsEventListeners hands adds and removes to
 * WeakUpdateCycleStartsEventManager's static AddListener and RemoveListener. The manager's connect
 * and disconnect overrides hook and unhook DeliverEvent on that event.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs.Framework.Services
{
    public sealed class WeakUpdateCycleStartsEventListeners : WeakEventListeners<IUpdateManager, WeakUpdateCycleStartsEventManager, EventArgs>
    {
        protected override void ManagerAddListener(IUpdateManager source, IWeakEventListener listener)
        {
            WeakUpdateCycleStartsEventManager.AddListener(source, listener);
        }
        protected override void ManagerRemoveListener(IUpdateManager source, IWeakEventListener listener)
        {
            WeakUpdateCycleStartsEventManager.RemoveListener(source, listener);
        }
    }

    public sealed class WeakUpdateCycleStartsEventManager : WeakEventManagerBase<WeakUpdateCycleStartsEventManager, IUpdateManager>
    {
        protected override void ConnectHandler(IUpdateManager source)
        {
            // Because += and -= both use the DeliverEvent method group on the same manager, the
            // later -= removes this subscription.
            source.UpdateCycleStartEvent += DeliverEvent;
        }

        protected override void DisconnectHandler(IUpdateManager source)
        {
            source.UpdateCycleStartEvent -= DeliverEvent;
        }
    }
}
