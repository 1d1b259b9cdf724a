using System.Collections.Generic;
using System.ComponentModel;

namespace Valvaren.Hrs
{
    public sealed class WeakPropertyChangedEventListeners : WeakEventListeners<INotifyPropertyChanged, PropertyChangedEventManager, PropertyChangedEventArgs>
    {
        // Listeners subscribed directly where the runtime's manager can't take them.
        private readonly Dictionary<System.Windows.IWeakEventListener, PropertyChangedEventHandler> _directHandlers =
            new Dictionary<System.Windows.IWeakEventListener, PropertyChangedEventHandler>();

        protected override void ManagerAddListener(INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
        {
            try
            {
                // An empty property name subscribes to change notifications for every property.
                PropertyChangedEventManager.AddListener(source, listener, string.Empty);
            }
            catch (System.NotImplementedException)
            {
                // Mono's WindowsBase lacks PropertyChangedEventManager.AddListener: the listener is
                // subscribed directly (held strongly) and gets the events the manager would pass it.
                PropertyChangedEventHandler handler = (sender, e) => listener.ReceiveWeakEvent(typeof(PropertyChangedEventManager), sender, e);
                _directHandlers[listener] = handler;
                source.PropertyChanged += handler;
            }
        }

        protected override void ManagerRemoveListener(INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
        {
            PropertyChangedEventHandler handler;
            if (_directHandlers.TryGetValue(listener, out handler))
            {
                _directHandlers.Remove(listener);
                source.PropertyChanged -= handler;
                return;
            }
            PropertyChangedEventManager.RemoveListener(source, listener, string.Empty);
        }
    }
}
