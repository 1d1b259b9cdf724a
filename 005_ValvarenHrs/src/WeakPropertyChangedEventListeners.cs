/*
 * Supplies the add and remove steps that the WeakEventListeners base uses for property-changed
 * listeners. Outside Mono they go through PropertyChangedEventManager with an empty property name;
 * under Mono a forwarding lambda that calls ReceiveWeakEvent is attached and tracked per listener.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Valvaren.Hrs
{
    public sealed class WeakPropertyChangedEventListeners : WeakEventListeners<INotifyPropertyChanged, PropertyChangedEventManager, PropertyChangedEventArgs>
    {
        // Under Mono, whose WindowsBase lacks PropertyChangedEventManager.AddListener, a listener is
        // subscribed directly (held strongly) with the handler kept here.
        private readonly Dictionary<System.Windows.IWeakEventListener, PropertyChangedEventHandler> _monoHandlers =
            new Dictionary<System.Windows.IWeakEventListener, PropertyChangedEventHandler>();

        protected override void ManagerAddListener(INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
        {
            if (Framework.Services.VolumeServiceHelpers.IsMono)
            {
                PropertyChangedEventHandler handler = (sender, e) => listener.ReceiveWeakEvent(typeof(PropertyChangedEventManager), sender, e);
                // One handler is stored per listener, and removal needs that same delegate
                // instance for -= to detach it.
                _monoHandlers[listener] = handler;
                source.PropertyChanged += handler;
                return;
            }
            // An empty property name subscribes the listener to every property change of the
            // source.
            PropertyChangedEventManager.AddListener(source, listener, string.Empty);
        }

        protected override void ManagerRemoveListener(INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
        {
            if (Framework.Services.VolumeServiceHelpers.IsMono)
            {
                // The dictionary lookup throws KeyNotFoundException for a listener that was never
                // added under Mono.
                source.PropertyChanged -= _monoHandlers[listener];
                _monoHandlers.Remove(listener);
                return;
            }
            PropertyChangedEventManager.RemoveListener(source, listener, string.Empty);
        }
    }
}
