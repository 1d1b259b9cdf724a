/*
 * Cached computed state that intersects a collection of bit volumes into one. The constructor
 * rejects a null collection or null elements. The static constructor registers the type with the
 * shared cache. DoComputation folds pairwise Intersection through ReverseAggregate, using the
 * aggregation cache.
 */
using Valvaren.Hrs.Framework.Tools;
using Ok.Rendering;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public class ComputedDomainIntersection : ComputedAggregatedStateBase<ComputedStateInputTuple<ImmutableCollection<BitVolume>>, BitVolume, BitVolume>
    {
        #region static constructor

        static ComputedDomainIntersection()
        {
            ComputedStateCache.Instance.RegisterType(typeof(ComputedDomainIntersection));
        }

        #endregion

        public ComputedDomainIntersection(ImmutableCollection<BitVolume> bitVolumes)
            : base(new ComputedStateInputTuple<ImmutableCollection<BitVolume>>(bitVolumes.CheckNotNullAndNoNullElements("bitVolumes")))
        {
        }

        protected override BitVolume DoComputation()
        {
            return AggregationResultCache.ReverseAggregate(AggregationCache,
                                                           BitVolumes,
                                                           (BitVolume first, BitVolume second) => first.Intersection(second));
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
