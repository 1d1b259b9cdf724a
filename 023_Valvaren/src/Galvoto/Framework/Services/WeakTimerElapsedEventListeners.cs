using System.Timers;
using System.Windows;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Binds timer Elapsed events to weak listeners, so a subscriber is not kept alive by the timer
    /// it listens to.
    /// </summary>
    public sealed class WeakTimerElapsedEventListeners : WeakEventListeners<Timer, TimerElapsedEventManager, ElapsedEventArgs>
    {
        // Listeners subscribed directly where the runtime's WeakEventManager can't take them.
        private readonly System.Collections.Generic.Dictionary<IWeakEventListener, ElapsedEventHandler> _directHandlers =
            new System.Collections.Generic.Dictionary<IWeakEventListener, ElapsedEventHandler>();

        protected override void ManagerAddListener(Timer source,IWeakEventListener listener)
        {
            try
            {
                TimerElapsedEventManager.AddListener(source, listener);
            }
            catch (System.NotImplementedException)
            {
                // Mono's WindowsBase lacks WeakEventManager.GetCurrentManager: the listener is
                // subscribed directly (held strongly) and gets the events the manager would pass it.
                ElapsedEventHandler handler = (sender, e) => listener.ReceiveWeakEvent(typeof(TimerElapsedEventManager), sender, e);
                _directHandlers[listener] = handler;
                source.Elapsed += handler;
            }
        }
        protected override void ManagerRemoveListener(Timer source,IWeakEventListener listener)
        {
            ElapsedEventHandler handler;
            if (_directHandlers.TryGetValue(listener, out handler))
            {
                _directHandlers.Remove(listener);
                source.Elapsed -= handler;
                return;
            }
            TimerElapsedEventManager.RemoveListener(source, listener);
        }
    }

    /// <summary>
    /// Attaches one Elapsed handler per timer and delivers it to all registered weak listeners.
    /// </summary>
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
