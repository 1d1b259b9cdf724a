using System.ComponentModel;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// Shows a read-only state to WPF bindings as Value: a change of the state is queued on the
    /// view's update target, and the binding hears of it (PropertyChanged) when the update runs.
    /// </summary>
    public class ReadOnlyStateBindingAdapter<T> : INotifyPropertyChanged, IUpdateNotification
    {
        readonly IReadOnlyState<T> _state;
        readonly ReadOnlyStateBindingUpdateTarget _updateTarget;

        public ReadOnlyStateBindingAdapter(IReadOnlyState<T> state, ReadOnlyStateBindingUpdateTarget updateTarget)
        {
            _state = state;
            _updateTarget = updateTarget;
            _state.PropertyChanged += (s, e) => _updateTarget.Queue(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get { return _state.Value; }
        }

        public void PerformUpdate()
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("Value"));
            }
        }
    }
}
