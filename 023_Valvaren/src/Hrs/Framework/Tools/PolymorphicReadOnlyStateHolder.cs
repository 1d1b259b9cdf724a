/*
 * Presents an IReadOnlyState of a derived type as a read-only state of its base type. Value is
 * read straight from the wrapped state. Any property change from the wrapped state, whatever the
 * property, advances this holder's own serial number. The holder then raises a Value change from
 * itself.
 */
using System.ComponentModel;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Tools
{
    public class PolymorphicReadOnlyStateHolder<TBase, TDerived> : ReadOnlyStateBase<TBase>
        where TDerived : TBase
    {
        private IReadOnlyState<TDerived> _primaryState;
        private long _serialNumber;
        private readonly WeakPropertyChangedEventListeners _propertyChangedListeners = new WeakPropertyChangedEventListeners();
        private readonly System.EventHandler<PropertyChangedEventArgs> _handler;

        public PolymorphicReadOnlyStateHolder(IReadOnlyState<TDerived> primaryState)
        {
            // The holder keeps its own serial number, starting from a fresh one, rather than
            // reusing the wrapped state's.
            _serialNumber = InstanceHelper.NewSerialNumber;
            _primaryState = primaryState;
            _handler = ForwardPropertyChangedEvent;
            _propertyChangedListeners.AddListener(_primaryState, _handler);
        }

        public override event PropertyChangedEventHandler PropertyChanged;

        public override TBase Value
        {
            get { return _primaryState.Value; }
        }

        public override long SerialNumber
        {
            get { return _serialNumber; }
        }

        private void ForwardPropertyChangedEvent(object sender, PropertyChangedEventArgs e)
        {
            _serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(NotifyProperty.Value));
        }
    }
}
