/*
 * Exposes one named property of a volume states object as a derived, cached state value. Create
 * chains three functions. The innermost calls the named getter on whatever IVolumeStates instance
 * the factory returns at that moment. The middle one records availability failures.
 * TryDoComputation, the outermost, turns a VolumeServiceAvailabilityException into a failed
 * computation instead of an exception. The state notifier supplies the Dispatcher and Notify
 * members and is registered with the base cache as an input.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Threading;

using Valvaren.Hrs.Framework.Cache;


namespace Valvaren.Hrs.Framework.Services.Cache {
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "SimpleDerivedStateCache is designed for sharing between views - it's not unusual to not call Dispose.")]
    internal class VolumeServiceClientState<TValue> : SimpleDerivedStateCache<TValue>, IStateNotifier {
        /// <summary>
        /// The exception state is shared with the caller. Only the first availability failure is
        /// stored in it, and that failure stays until someone else resets the state.
        /// </summary>
        public static IInvalidatingReadOnlyState<TValue> Create(
                object parent, string stateName, System.Func<IVolumeStates> statesInstance,
                IStateNotifier stateNotifier, Dispatcher dispatcher, 
                IReadWriteState<VolumeServiceAvailabilityException> exception) {
            return new VolumeServiceClientState<TValue>(
                    parent, stateNotifier, 
                    CreateExceptionRecordingAccessor(dispatcher, CreateAccessor(statesInstance, stateName), exception));
        }

        public Dispatcher Dispatcher { get { return _notifier.Dispatcher; } }

        public void Notify() {
            _notifier.Notify();
        }

        public VolumeServiceClientState(object parent, IStateNotifier stateNotifier, System.Func<TValue> stateGetter) {
            _parent = parent;
            _getter = stateGetter;
            _notifier = stateNotifier;

            // Registers the notifier with the base cache as an input under the name
            // "StateNotifier".
            this.AcceptInput("StateNotifier", _notifier);
        }

        /// <summary>
        /// A VolumeServiceAvailabilityException gives false and default(TValue). Any other
        /// exception from the getter propagates.
        /// </summary>
        protected override bool TryDoComputation(out TValue value) {
            try {
                value = _getter();
            } catch (VolumeServiceAvailabilityException) {
                value = default(TValue);
                return false;
            }
            return true;
        }

        private static System.Func<TValue> CreateExceptionRecordingAccessor(Dispatcher dispatcher, 
                System.Func<TValue> queryServiceState, IReadWriteState<VolumeServiceAvailabilityException> exception) {
            return () => {
                try {
                    return queryServiceState();
                } catch (VolumeServiceAvailabilityException ex) {
                    // The write is handed to the dispatcher and only happens if no exception is
                    // recorded yet. For example, if two reads fail in a row, only the first
                    // exception is kept.
                    dispatcher.ExecuteOnDispatcherThread(
                        () => { if (exception.Value == null) { exception.Value = ex; } });
                    // The rethrow lets TryDoComputation see the failure and report no value.
                    throw;
                }
            };
        }

        private static System.Func<TValue> CreateAccessor(
                System.Func<IVolumeStates> getInstance, string stateName) {
            System.Func<IVolumeStates, TValue> accessor = CreateReflectiveAccessor(stateName);
            return () => accessor(getInstance());
        }
        
        private static System.Func<IVolumeStates, TValue> CreateReflectiveAccessor(string stateName) {
            return (volumeStates) => {
                try {
                    // The getter is looked up again on every read, not once per state, because
                    // this call sits inside the lambda.
                    var method = ReflectionHelpers.CreateGetter<IVolumeStates, TValue>(stateName);
                    return (TValue)method.Invoke(volumeStates, null);
                } catch (TargetInvocationException ex) {
                    // Unwrapping the reflection wrapper lets callers catch the real exception
                    // type, such as VolumeServiceAvailabilityException.
                    throw ex.InnerException;
                }
            };
        }

        private readonly object _parent;
        private readonly System.Func<TValue> _getter;
        private readonly IStateNotifier _notifier;
    }
}
