using System;
using System.ComponentModel;

namespace Valvaren.Hrs
{
    public sealed class WeakPropertyChangedEventListeners : WeakEventListeners<INotifyPropertyChanged, PropertyChangedEventManager, PropertyChangedEventArgs>
    {
        protected override void ManagerAddListener(INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
        {
            // An empty property name subscribes to change notifications for every property.
            PropertyChangedEventManager.AddListener(source, listener, string.Empty);
        }

        protected override void ManagerRemoveListener(INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
        {
            PropertyChangedEventManager.RemoveListener(source, listener, string.Empty);
        }

        protected override Action<INotifyPropertyChanged> SubscribeDirectly(INotifyPropertyChanged source, System.Windows.IWeakEventListener listener)
        {
            PropertyChangedEventHandler handler = (sender, e) => listener.ReceiveWeakEvent(typeof(PropertyChangedEventManager), sender, e);
            source.PropertyChanged += handler;
            return s => s.PropertyChanged -= handler;
        }
    }
}
