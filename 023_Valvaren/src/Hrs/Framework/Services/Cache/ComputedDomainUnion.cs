/*
 * Cached computed state that unions a collection of bit volumes into one. The constructor rejects
 * a null collection or null elements. The static constructor registers the type with the shared
 * cache. DoComputation folds pairwise Union through ReverseAggregate, using the aggregation cache.
 */
using Valvaren.Hrs.Framework.Tools;
using Ok.Rendering;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public class ComputedDomainUnion : ComputedAggregatedStateBase<ComputedStateInputTuple<ImmutableCollection<BitVolume>>, BitVolume, BitVolume>
    {
        #region static constructor

        static ComputedDomainUnion()
        {
            ComputedStateCache.Instance.RegisterType(typeof(ComputedDomainUnion));
        }

        #endregion

        public ComputedDomainUnion(ImmutableCollection<BitVolume> bitVolumes)
            : base(new ComputedStateInputTuple<ImmutableCollection<BitVolume>>(bitVolumes.CheckNotNullAndNoNullElements("bitVolumes")))
        {
        }

        protected override BitVolume DoComputation()
        {
            return AggregationResultCache.ReverseAggregate(AggregationCache,
                                                           BitVolumes,
                                                           (BitVolume first, BitVolume second) => first.Union(second));
        }

        /// <summary>
        /// Wraps a sub-collection in a tuple shaped like this state's own inputs, so that results
        /// for sub-collections are looked up under matching keys.
        /// </summary>
        protected override ComputedStateInputTuple CreateInputsWithCollection(IEnumerable<Ok.Rendering.BitVolume> collection)
	    {
            return new ComputedStateInputTuple<ImmutableCollection<BitVolume>>(new ImmutableCollection<BitVolume>(collection));
        }

        private ImmutableCollection<BitVolume> BitVolumes
        {
            get { return Inputs.Input0; }
        }
    }
}
