/*
 * Wraps an IPrimaryState so that reads come from an eagerly derived cache built from
 * state.Derived(). Writes to Value, Source and Algorithm go straight to the wrapped state, and
 * Root is read from it. The constructor subscribes weakly to the wrapped state's property changes.
 * Of those changes, only Algorithm and Source are re-raised by this object under the same name.
 * ExtensionData and Clone reject any use with NotSupportedException.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Threading;

namespace Valvaren.Hrs.Framework.Tools
{
    using Framework.Cache;

    public class CachedPrimaryState<TValue> : EagerDerivedState<TValue>, IPrimaryState<TValue>, IState, INotifyPropertyChanged, System.ICloneable, IExtensibleDataObject, IDispatcherObject
    {
        private readonly IPrimaryState<TValue> _state;
        private readonly WeakPropertyChangedEventListeners _eventListeners = new WeakPropertyChangedEventListeners();
        private readonly System.EventHandler<PropertyChangedEventArgs> _inputChanged;

        public CachedPrimaryState(IPrimaryState<TValue> state)
            : base(state.Derived())
        {
            PreconditionHelper.CheckNotNull(state, "state");
            _state = state;
            // The handler is kept in a field, so this object holds the registered delegate for as
            // long as it lives.
            _inputChanged = OnInputNotified;
            _eventListeners.AddListener(_state, _inputChanged);
        }

        public IPrimaryState<TValue> Source
        {
            get { return _state.Source; }
            set { _state.Source = value; }
        }

        public IReadOnlyState<TValue> Algorithm
        {
            get { return _state.Algorithm; }
            set { _state.Algorithm = value; }
        }

        public IPrimaryState<TValue> Root
        {
            get { return _state.Root; }
        }

        /// <summary>
        /// Reads return the base's cached value, while writes go to the wrapped state rather than
        /// to the cache.
        /// </summary>
        public new TValue Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                _state.Value = value;
            }
        }

        public ExtensionDataObject ExtensionData
        {
            get { throw new System.NotSupportedException("Serialization is not supported."); }
            set { throw new System.NotSupportedException("Serialization is not supported."); }
        }

        public Dispatcher Dispatcher
        {
            // The cast requires the wrapped state to also implement IDispatcherObject; if it does
            // not, InvalidCastException is thrown.
            get { return ((IDispatcherObject)_state).Dispatcher; }
        }

        public object Clone()
        {
            throw new System.NotSupportedException("Cloning is not supported.");
        }

        private void OnInputNotified(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Algorithm" ||
                e.PropertyName == "Source")
            {
                OnPropertyChanged(e.PropertyName);
            }
        }
    }
}
