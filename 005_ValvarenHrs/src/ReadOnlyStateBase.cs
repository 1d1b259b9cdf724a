using System.ComponentModel;


namespace Valvaren.Hrs
{
    /// <summary>
    /// Implements a skeleton features of the IReadOnlyState interface.
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    public abstract class ReadOnlyStateBase<TValue> : IReadOnlyState<TValue>
    {
        /// <summary>
        /// Derived types supply the change notification, the value and the revision count that
        /// consumers rely on.
        /// </summary>
        public abstract event PropertyChangedEventHandler PropertyChanged;

        public abstract TValue Value { get; }

        public abstract long SerialNumber { get; }
    }
}
