using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Services;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Concrete class for cached read write state. Unlike CachedPrimary state, this class is concrete
    /// and can be used on its own. Values are read from the cache, while new values are set on the
    /// primary state in the main application thread. A pending set that has not run yet is aborted
    /// when a newer value is set.
    /// </summary>
    /// <typeparam name="TValue">The type of the value</typeparam>
    public class CachedReadWriteState<TValue> : EagerDerivedState<TValue>, IReadWriteState<TValue>
    {
        private readonly object _lockObject = new object();
        private readonly IReadWriteState<TValue> _state;
        private DispatcherOperation _setStateValueDispatcherOperation;

        public CachedReadWriteState(IReadWriteState<TValue> state)
            : base(state.Derived())
        {
            PreconditionHelper.CheckNotNull(state, "state");
            _state = state;
        }

        /// <summary>
        /// The value getter from cache. The setter sets the
        /// primary state in the main application thread
        /// </summary>
        public new TValue Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // The lock keeps a set on another thread from replacing the operation between the
                // abort and the new dispatch.
                lock (_lockObject)
                {
                    if (_setStateValueDispatcherOperation != null)
                    {
                        // Drops a still-queued earlier write, so when sets come fast only the
                        // latest value reaches the primary state.
                        _setStateValueDispatcherOperation.Abort();
                        _setStateValueDispatcherOperation = null;
                    }

                    // Writes to the primary state always run on the application's dispatcher
                    // thread, whichever thread calls the setter.
                    _setStateValueDispatcherOperation = Application.Current.Dispatcher.ExecuteOnDispatcherThread(() =>
                    {
                        _state.Value = value;
                    });
                }
            }
        }
    }
}
