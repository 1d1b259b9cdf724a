/*
 * Declares a generic contract that reduces a collection to one result from a per-item transform
 * and a two-argument accumulate function.
 */
namespace Valvaren.Hrs.Framework.Services.Cache
{
    using System.Collections.Generic;
    using System;

    public interface IAggregationResultCache<TCollectionItem, TResult>
    {
        TResult ReverseAggregate(
            IEnumerable<TCollectionItem> collection,
            Func<TCollectionItem, TResult> transform,
            Func<TResult, TResult, TResult> accumulate);
    }
}
