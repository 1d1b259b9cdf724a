namespace Valvaren.Hrs.Framework.Services.Cache
{
    /// <summary>
    /// This class and its sub-classes provide a programming framework aimed at making it easy to construct caching of computed values.
    /// The objective is, for each possible distinct combination of inputs to a computation, to compute a result value precisely once.
    /// The results are cached in a global cache, so typically a sub-class will simply hold a subset of input parameters, which will be appended to the control-type in creating the cache.
    /// </summary>
    public abstract class ComputedStateBase<TInputs, TValue>
        where TInputs : ComputedStateInputTuple
    {
        /// <summary>
        /// Shared store keyed by the concrete subclass type, so two subclasses with equal inputs
        /// never share a result.
        /// </summary>
        private readonly ComputedStateCachedValues<TValue> _cachedValues;
        private readonly TInputs _inputs;
        private bool _valueValid;
        private TValue _value;

        protected ComputedStateBase(TInputs inputs)
        {
            _inputs = inputs;
            _cachedValues = new ComputedStateCachedValues<TValue>(ComputedStateCache.Instance, GetType());
        }

        public TInputs Inputs
        {
            get { return _inputs; }
        }

        public TValue Value
        {
            get
            {
                // The first read looks in the shared cache, computing only on a miss; later reads
                // return the stored field without touching the cache.
                if (!_valueValid)
                {
                    TValue result;
                    if (!_cachedValues.TryGetValue(_inputs, out result))
                    {
                        // A throwing computation leaves the value invalid and nothing cached, so
                        // the next read tries again.
                        result = DoComputation();
                        _cachedValues.CacheValue(_inputs, result);
                    }
                    _value = result;
                    _valueValid = true;
                }
                return _value;
            }
        }

        protected ICachedValueLookup<TValue> CachedValueLookup
        {
            get { return _cachedValues; }
        }

        protected abstract TValue DoComputation();
    }
}
