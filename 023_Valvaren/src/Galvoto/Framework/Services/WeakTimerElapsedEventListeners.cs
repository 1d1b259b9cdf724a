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
        protected override void ManagerAddListener(Timer source,IWeakEventListener listener)
        {
            TimerElapsedEventManager.AddListener(source, listener);
        }
        protected override void ManagerRemoveListener(Timer source,IWeakEventListener listener)
        {
            TimerElapsedEventManager.RemoveListener(source, listener);
        }
        protected override System.Action<Timer> SubscribeDirectly(Timer source, IWeakEventListener listener)
        {
            ElapsedEventHandler handler = (sender, e) => listener.ReceiveWeakEvent(typeof(TimerElapsedEventManager), sender, e);
            source.Elapsed += handler;
            return t => t.Elapsed -= handler;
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
