/*
 * Watches one named property on a source object and republishes its changes as a "Dirty"
 * notification from this object. The constructor registers a handler on the source through
 * WeakPropertyChangedEventListeners. When that property changes, the serial number advances and
 * then subscribers are notified. Subscribers attach and detach through a lock-free event accessor.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
    public class PropertyChangedNotifier : IState, INotifyPropertyChanged
    {
        private PropertyChangedEventHandler _backingPropertyChanged;

        private readonly WeakPropertyChangedEventListeners _weakListeners = new WeakPropertyChangedEventListeners();
        /// <summary>
        /// The delegate registered with the source is kept in this field for the instance's
        /// lifetime.
        /// </summary>
        private readonly EventHandler<PropertyChangedEventArgs> _handler;
        private readonly string _propertyName;

        /// <exception cref="global::System.ArgumentNullException">
        ///   <para>source</para>
        ///   <para>- or -</para>
        ///   <para>propertyName</para>
        /// </exception>
        public PropertyChangedNotifier(INotifyPropertyChanged source, string propertyName)
        {
            if (source == null)
                throw new global::System.ArgumentNullException("source");
            if (propertyName == null)
                throw new global::System.ArgumentNullException("propertyName");

            _handler = OnSourcePropertyChanged;
            _weakListeners.AddListener(source, _handler);

            _propertyName = propertyName;

            _serialNumber = InstanceHelper.NewSerialNumber;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add {
                PropertyChangedEventHandler oldEventHandler, currentEventHandler = _backingPropertyChanged;
                do {
                    oldEventHandler = currentEventHandler;
                    // Compare-and-swap loop: the combined delegate is published only if no other
                    // thread replaced the field since the snapshot. Otherwise the loop retries
                    // with the value CompareExchange returned.
                    var newEventHandler = (PropertyChangedEventHandler)global::System.Delegate.Combine(oldEventHandler, value);
                    currentEventHandler = Interlocked.CompareExchange(ref _backingPropertyChanged, newEventHandler, oldEventHandler);
                }
                while (currentEventHandler != oldEventHandler);
            }
            remove {
                PropertyChangedEventHandler oldEventHandler, currentEventHandler = _backingPropertyChanged;
                do {
                    oldEventHandler = currentEventHandler;
                    // Removing the last subscriber leaves the field null.
                    var newEventHandler = (PropertyChangedEventHandler)global::System.Delegate.Remove(oldEventHandler, value);
                    currentEventHandler = Interlocked.CompareExchange(ref _backingPropertyChanged, newEventHandler, oldEventHandler);
                }
                while (currentEventHandler != oldEventHandler);
            }
        }

        private long _serialNumber;
        public long SerialNumber
        {
            get { return _serialNumber; }
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Ordinal string equality; any other property name, including null, is ignored.
            if (args.PropertyName == _propertyName)
            {
                // The serial number is advanced before raising, so handlers read the new value.
                _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);

                // Subscribers receive this object as sender and the Dirty property name rather
                // than the source's property name.
                _backingPropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(NotifyProperty.Dirty));
            }
        }
    }
}
