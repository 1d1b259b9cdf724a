using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Framework.Message
{
    /// <summary>
    /// Adapts notifications from IInvalidatingReadOnlyState objects to a single
    /// message bus notification by packaging the revalidated state or invalid state
    /// notification into a single invalidatingAction.
    /// 
    /// Correctly avoids re-sending notifications when the message bus is still broadcasting a message.
    /// (this relay is likely to be part of a feedback 'cycle')
    /// <remarks>
    /// Object granularity is the weakest part of this design, allowing a generic but weighty implementation,
    /// 
    /// biasing implementation choice of using a weak list instead of dictionary,
    /// - only because we can't known how to compare at the space of listeners.
    /// - We can't know how to compare the TRelayInput objects because we allow inputs
    ///   of different types into a single generator.
    /// However, API usage allows having separate generators for different inputs,
    /// which would have solved the 'weak implementation choice'.
    /// </remarks>
    /// </summary>
    /// 
    public class StateChangeMessageRelay : IDisposable
    {
        private readonly WeakPropertyChangedEventListeners _listeners;
        private readonly List<KeyValuePair<INotifyPropertyChanged, EventHandler<PropertyChangedEventArgs>>> _inputHandlerPairs;
        private bool _disposed;

        public StateChangeMessageRelay()
        {
            this.RelayNotifications = true;
            _listeners = new WeakPropertyChangedEventListeners();
            _inputHandlerPairs = new List<KeyValuePair<INotifyPropertyChanged, EventHandler<PropertyChangedEventArgs>>>();
        }

        /// <summary>
        /// When false, removes the 'change relay' feedback loop from state changes to message broadcasts.
        /// </summary>
        public bool RelayNotifications { get; private set; }
        /// <summary>
        /// Saves and restores the previous flag, so nested calls keep relaying off until the
        /// outermost call finishes.
        /// </summary>
        public void SuppressRelayWhileMutatingInputStates(Action action)
        {
            bool p = RelayNotifications;
            RelayNotifications = false;
            action.Invoke();
            RelayNotifications = p;
        }

        /// <summary>
        /// On each change the listener re-reads the state: a valid value is broadcast, otherwise
        /// onStateInvalid is called.
        /// </summary>
        public static StateChangeMessageRelay Create<TStateValue>(IInvalidatingReadOnlyState<TStateValue> state,
            Action<TStateValue> broadcastValidValueAsMessage, Action onStateInvalid)
        {
            var relay = new StateChangeMessageRelay();
            relay.AcceptRelayInput(state,
                () =>
                    {
                        TStateValue value;
                        if (state.TryGetValue(out value))
                        {
                            broadcastValidValueAsMessage(value);
                        }
                        else
                        {
                            onStateInvalid();
                        }
                    });
            return relay;
        }

        public void AcceptRelayInput<TInput>(
            IInvalidatingReadOnlyState<TInput> input,
            Action listener
            )
        {
            var responder = new EventHandler<PropertyChangedEventArgs>(
                (s, e) => RelayInputNotified(input, listener));
            TInput value; input.TryGetValue(out value); // ensure registered state changes accumulate
            _listeners.AddListener(input, responder);
            // Pairs are kept so Dispose can detach every responder; adding the same input twice
            // gives two entries, and both are removed.
            _inputHandlerPairs.Add(new KeyValuePair<INotifyPropertyChanged, EventHandler<PropertyChangedEventArgs>>(input, responder));
        }
        public void AcceptRelayInput(INotifyPropertyChanged input, Action listener)
        {
            var responder = new EventHandler<PropertyChangedEventArgs>(
                (s, e) => RelayInputNotified(listener));
            _listeners.AddListener(input, responder);
            _inputHandlerPairs.Add(new KeyValuePair<INotifyPropertyChanged, EventHandler<PropertyChangedEventArgs>>(input, responder));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only Dispose(true) detaches listeners; false only sets the flag, and any later
                // call does nothing.
                if (disposing)
                {
                    foreach (var pair in _inputHandlerPairs)
                    {
                        _listeners.RemoveListener(pair.Key, pair.Value);
                    }
                    _inputHandlerPairs.Clear();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Skipped while a broadcast is in progress. Otherwise the listener is queued on the UI
        /// dispatcher and runs later, not inside the change notification.
        /// </summary>
        private void RelayInputNotified(Action listener)
        {
            if (RelayNotifications
                && !MessageBroadcaster.Instance.CurrentlyBroadcasting)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)listener.Invoke);
            }
        }

        /// <summary>
        /// Unlike the untyped overload, this path calls the listener synchronously; it is likewise
        /// skipped while a broadcast is in progress.
        /// </summary>
        private void RelayInputNotified<TInput>(IInvalidatingReadOnlyState<TInput> input, Action listener)
        {
            // The read runs before the RelayNotifications check, so it happens even while relaying
            // is suppressed; the value itself is discarded.
            TInput value; input.TryGetValue(out value);

            if (RelayNotifications
                && !MessageBroadcaster.Instance.CurrentlyBroadcasting)
            {
                listener();
            }
        }
    }
}
