/*
 * Lets listeners subscribe weakly to the Elapsed event of a System.Timers.Timer.
 * WeakTimerElapsedEventListeners sends add and remove requests to TimerElapsedEventManager, whose
 * connect and disconnect overrides attach and detach DeliverEvent on the timer. When
 * VolumeServiceHelpers.IsMono is set, it subscribes each listener directly to Elapsed instead. On
 * both paths the listener receives the event tagged with the TimerElapsedEventManager type.
 */
using System.Timers;
using System.Windows;

namespace Valvaren.Hrs.Framework.Services
{
    public sealed class WeakTimerElapsedEventListeners : WeakEventListeners<Timer, TimerElapsedEventManager, ElapsedEventArgs>
    {
        // Under Mono, whose WindowsBase lacks WeakEventManager.GetCurrentManager, a listener is
        // subscribed directly (held strongly) with the handler kept here.
        private readonly System.Collections.Generic.Dictionary<IWeakEventListener, ElapsedEventHandler> _monoHandlers =
            new System.Collections.Generic.Dictionary<IWeakEventListener, ElapsedEventHandler>();

        protected override void ManagerAddListener(Timer source,IWeakEventListener listener)
        {
            if (VolumeServiceHelpers.IsMono)
            {
                // The lambda passes typeof(TimerElapsedEventManager) as the manager type, so
                // ReceiveWeakEvent sees the same manager type on both paths.
                ElapsedEventHandler handler = (sender, e) => listener.ReceiveWeakEvent(typeof(TimerElapsedEventManager), sender, e);
                _monoHandlers[listener] = handler;
                source.Elapsed += handler;
                return;
            }
            TimerElapsedEventManager.AddListener(source, listener);
        }
        protected override void ManagerRemoveListener(Timer source,IWeakEventListener listener)
        {
            if (VolumeServiceHelpers.IsMono)
            {
                // The listener must have been added first; otherwise the dictionary indexer throws
                // KeyNotFoundException.
                source.Elapsed -= _monoHandlers[listener];
                _monoHandlers.Remove(listener);
                return;
            }
            TimerElapsedEventManager.RemoveListener(source, listener);
        }
    }

    public sealed class TimerElapsedEventManager : WeakEventManagerBase<TimerElapsedEventManager, Timer>
    {
        protected override void ConnectHandler(Timer source)
        {
            source.Elapsed += DeliverEvent;
        }

        protected override void DisconnectHandler(Timer source)
        {
            source.Elapsed -= DeliverEvent;
        }
    }
}
