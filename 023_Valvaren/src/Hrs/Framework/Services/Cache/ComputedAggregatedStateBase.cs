/*
 * Extends ComputedStateBase for states whose value is built from a collection. It gives subclasses
 * an aggregation cache created from the base's cached-value lookup and the subclass's own
 * input-tuple builder.
 */
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public abstract class ComputedAggregatedStateBase<TInputs, TAggregatableInput, TValue> : ComputedStateBase<TInputs, TValue> 
        where TInputs : ComputedStateInputTuple
    {
        private readonly IAggregationResultCache<TAggregatableInput, TValue> _resultsCache;

        /// <summary>
        /// Overrides build the input tuple that stands for a given sub-collection. The aggregation
        /// cache uses that tuple to look up results.
        /// </summary>
        protected abstract ComputedStateInputTuple CreateInputsWithCollection(IEnumerable<TAggregatableInput> collection);

        protected ComputedAggregatedStateBase(TInputs inputs) : base(inputs)
        {
            _resultsCache = new AggregationResultCache<TAggregatableInput, TValue>(CachedValueLookup,
                                                                                   CreateInputsWithCollection);
        }

        protected IAggregationResultCache<TAggregatableInput, TValue> AggregationCache
        {
            get { return _resultsCache; }
        }
    }
}
