using System;
using System.ComponentModel;
using System.Windows;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A derived state with an adapter base.
    /// </summary>
    /// <typeparam name="TObject">The sub state within the state class <see cref="TObject"/>.</typeparam>
    /// <typeparam name="TOutput">The type of the output <see cref="TOutput"/>.</typeparam>
    public class StateWithAdapterBase<TObject, TOutput> : DerivedStateCache<TOutput> where TObject : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateWithAdapterBase{TObject,TOutput}"/> class.
        /// </summary>
        /// <param name="sourceState">State of the source.</param>
        /// <param name="createAdapter">The create adapter.</param>
        /// <exception cref="ArgumentNullException">Either sourceState or createAdapter is null.</exception>
        public StateWithAdapterBase(IReadOnlyState<TObject> sourceState, Func<TObject, IDerivedState<TOutput>> createAdapter)
        {
            PreconditionHelper.CheckNotNull(sourceState, "sourceState");
            PreconditionHelper.CheckNotNull(createAdapter, "createAdapter");
            _sourceState = sourceState;

            _createAdapter = createAdapter;
            // Both handlers run the same path, so a change on the source or on the current adapter
            // each triggers a recompute.
            _wrappedAdapterChangedHandler = (s, e) => OnInputChanged();
            _sourceStateChangedHandler = (s, e) => OnInputChanged();
            _eventListeners.AddListener(_sourceState, _sourceStateChangedHandler);

            // Creates a starting adapter over a null object, so _wrappedAdapter is set before any
            // derived constructor calls UpdateWrappedAdapter.
            CreateAdapter(default(TObject));
        }


        /// <summary>
        /// Updates the wrapped adapter.
        /// </summary>
        protected void UpdateWrappedAdapter()
        {
            if (CreateStateWrapperForSourceState())
            {
                // Change handling is sent to the application's dispatcher thread, so
                // Application.Current must exist.
                Application.Current.Dispatcher.ExecuteOnDispatcherThread(OnInputChanged);
            }
        }
           
        /// <summary>
        /// Creates a state wrapper for the source state.
        /// </summary>
        /// <returns> True if active input set changed, false otherwise.</returns>
        protected bool CreateStateWrapperForSourceState()
        {
            var inputSetChanged = false;
            TObject sourceValue;

            lock (_wrappedAdapterLock)
            {
                // A multi-resolution source is read only at its default resolution, and when that
                // value is missing the adapter is built over null.
                var multiResState = _sourceState as IMultiResolutionReadOnlyState<TObject>;
                if (multiResState != null)
                {
                    var defaultResolution = multiResState.DefaultResolution;
                    if (!multiResState.TryGetValueForResolution(defaultResolution, out sourceValue))
                    {
                        sourceValue = null;
                    }
                }
                else
                {
                    sourceValue = _sourceState.Value;
                }

                var sourceSerialNumber = _sourceState.SerialNumber;
                // The last serial number starts as null, so the first real check always builds an
                // adapter over the actual source value and replaces the null-based one from the
                // constructor.
                if (_wrappedAdapter == null || !_sourceStateLastSerialNumber.Equals(sourceSerialNumber))
                {
                    CreateAdapter(sourceValue);
                    _sourceStateLastSerialNumber = sourceSerialNumber;
                    inputSetChanged = true;
                }
            }

            // This comparison runs outside the lock; nothing shown here ever sets the remembered
            // adapter serial number to a value, so it stays null and this test always reports a
            // change.
            if (!_wrappedAdapterLastSerialNumber.Equals(_wrappedAdapter.SerialNumber))
            {
                inputSetChanged = true;
            }

            return inputSetChanged;
        }

        /// <summary>
        /// Changes the active input set.
        /// </summary>
        /// <param name="aborter">The aborter.</param>
        /// <param name="resolution">The resolution.</param>
        /// <returns>
        /// The <see cref="StatusCode"/>.
        /// </returns>
        protected override StatusCode ChangeActiveInputSet(IAborter aborter, Resolution resolution)
        {
            // Success means the same adapter is still in place; Idle means the adapter changed,
            // and the caller's handling of that code is not shown here.
            if (!CreateStateWrapperForSourceState())
            {
                return StatusCode.Success;
            }
            return StatusCode.SuccessWithNoChange;
        }

        /// <summary>
        /// Try does the computation.
        /// </summary>
        /// <param name="aborter">The aborter.</param>
        /// <param name="resolution">The resolution.</param>
        /// <param name="freshStart">If there is no fresh start.</param>
        /// <param name="value">The value <see cref="TOutput"/>.</param>
        /// <returns>
        /// True if the value is computed; false otherwise.
        /// </returns>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out TOutput value)
        {
            bool tryGetValueForResolution;

            lock (_wrappedAdapterLock)
            {
                tryGetValueForResolution = _wrappedAdapter.TryGetValueForResolution(resolution, out value);
            }
            return tryGetValueForResolution;
        }

        /// <summary>
        /// Creates the adapter <see cref="TObject"/>.
        /// </summary>
        /// <param name="source">The source <see cref="TObject"/>.</param>
        private void CreateAdapter(TObject source)
        {
            if (_wrappedAdapter != null)
            {
                _eventListeners.RemoveListener(_wrappedAdapter, _wrappedAdapterChangedHandler);
                // The remembered serial number is reset, so the new adapter is treated as changed.
                _wrappedAdapterLastSerialNumber = null;
            }
            _wrappedAdapter = _createAdapter(source);
            // The weak listener does not keep the adapter alive; only the _wrappedAdapter field
            // does.
            _eventListeners.AddListener(_wrappedAdapter, _wrappedAdapterChangedHandler);
        }

        private readonly IReadOnlyState<TObject> _sourceState;
        private long? _sourceStateLastSerialNumber;
        private readonly EventHandler<PropertyChangedEventArgs> _sourceStateChangedHandler;

        private readonly Func<TObject, IDerivedState<TOutput>> _createAdapter;
        private IDerivedState<TOutput> _wrappedAdapter;
        private long? _wrappedAdapterLastSerialNumber;
        private readonly EventHandler<PropertyChangedEventArgs> _wrappedAdapterChangedHandler;
        private readonly WeakPropertyChangedEventListeners _eventListeners = new WeakPropertyChangedEventListeners();
        private readonly object _wrappedAdapterLock = new object();
    }
}
