using System;
using System.ComponentModel;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// A read-only state as WPF bindings see it: a change of the state is queued on the view's
    /// update target, and the adapter tells its bindings (PropertyChanged of Value) when the update
    /// runs, on the UI thread.
    /// </summary>
    public class ReadOnlyStateBindingAdapter<T> : IReadOnlyState<T>, IUpdateNotification, IDisposable
    {
        readonly IReadOnlyState<T> _state;
        readonly ReadOnlyStateBindingUpdateTarget _updateTarget;
        long _serialNumber;

        public ReadOnlyStateBindingAdapter(IReadOnlyState<T> state, ReadOnlyStateBindingUpdateTarget updateTarget)
        {
            _state = state;
            _updateTarget = updateTarget;
            _state.PropertyChanged += StatePropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get { return _state.Value; }
        }

        public long SerialNumber
        {
            get { return _serialNumber; }
        }

        public void PerformUpdate()
        {
            _serialNumber++;
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("Value"));
            }
        }

        public void Dispose()
        {
            _state.PropertyChanged -= StatePropertyChanged;
        }

        void StatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _updateTarget.Queue(this);
        }
    }
}
