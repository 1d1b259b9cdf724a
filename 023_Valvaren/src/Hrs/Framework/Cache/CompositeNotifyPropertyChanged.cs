using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Valvaren.Hrs.Framework.Tools;


namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    ///     Raises <see cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged" /> whenever any of its inputs raise
    ///     <see
    ///         cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged" />
    ///     .
    /// </summary>
    /// <remarks>
    ///     Inputs are passed to the constructor and cannot be changed afterwards.
    /// </remarks>
    public class CompositeNotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        ///     Event Invoker for the <see cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged" />
        ///     event.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        ///     The event handler to hook to the source events.
        /// </summary>
        private readonly EventHandler<PropertyChangedEventArgs> _propertyChangedHandler;

        /// <summary>
        ///     A collection of objects to monitor for property changes.
        /// </summary>
        private readonly ImmutableCollection<INotifyPropertyChanged> _inputs;

        /// <summary>
        ///     A helper to manage the events on all inputs weakly.
        /// </summary>
        private readonly WeakPropertyChangedEventListeners _eventListeners;

        /// <summary>
        ///     Creates a new instance of this class.
        /// </summary>
        /// <param name="inputs">The objects to monitor for property changes.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="inputs" /> is null or contains a null element.</exception>
        public CompositeNotifyPropertyChanged(params INotifyPropertyChanged[] inputs)
        {
            // Checked before any listener is attached, so a null element throws without leaving
            // some inputs hooked.
            PreconditionHelper.CheckNotNullAndNoNullElements(inputs, "inputs");
            _inputs = ImmutableCollection.Create(inputs);

            _eventListeners = new WeakPropertyChangedEventListeners();
            // Kept in a field so every input is hooked to one delegate instance that lives as long
            // as this object.
            _propertyChangedHandler = OnPropertyChanged;

            // With an empty array nothing is hooked and the event is never raised.
            foreach (var input in _inputs)
            {
                _eventListeners.AddListener(input, _propertyChangedHandler);
            }
        }

        /// <summary>
        ///     Raised when any of the inputs raise their <see cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged" />
        ///     event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                var initialValue = _propertyChanged;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = initialValue;
                    var newComparand = (PropertyChangedEventHandler) Delegate.Combine(comparand, value);
                    // Delegates are immutable, so Combine builds a new list. The swap succeeds
                    // only if no other thread replaced the field since it was read; otherwise the
                    // loop retries against the newer list, so concurrent subscriptions are never
                    // lost without a lock.
                    initialValue = Interlocked.CompareExchange(ref _propertyChanged, newComparand, comparand);
                } while (initialValue != comparand);
            }
            remove
            {
                var initialValue = _propertyChanged;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = initialValue;
                    var newComparand = (PropertyChangedEventHandler) Delegate.Remove(comparand, value);
                    // Same retry loop as add. Removing a handler that is not subscribed leaves the
                    // list unchanged.
                    initialValue = Interlocked.CompareExchange(ref _propertyChanged, newComparand, comparand);
                } while (initialValue != comparand);
            }
        }


        /// <summary>
        ///     Invoked when a <c>PropertyChanged</c> event is raised on one of the <see cref="_inputs" />.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="args">Will be forwarded to this object's listeners.</param>
        private void OnPropertyChanged(Object sender, PropertyChangedEventArgs args)
        {
            // The sender is replaced by this object, so subscribers cannot tell which input
            // changed.
            EventHelper.RaiseEvent(_propertyChanged, this, args);
        }
    }
}
