/*
 * Folds a list from its last item toward its first, and stops early once a cache already holds the
 * result for the items still left at the front. The cache key for those leading items comes from
 * the function passed to the constructor, and the value is read through the supplied lookup. The
 * static helper calls the generic cache with an identity transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Framework.Services.Cache
{
	internal static class AggregationResultCache
	{
		public static TCollectionItem ReverseAggregate<TCollectionItem>(
			IAggregationResultCache<TCollectionItem, TCollectionItem> resultCache,
			IList<TCollectionItem> collection,
			Func<TCollectionItem, TCollectionItem, TCollectionItem> accumulate)
		{
			// The identity transform folds the items as they are, so item and result types match.
			return resultCache.ReverseAggregate(collection, (o) => o, accumulate);
		}
	}

	internal class AggregationResultCache<TCollectionItem, TResult> : IAggregationResultCache<TCollectionItem, TResult>
	{
		private readonly ICachedValueLookup<TResult> _cachedValueLookup;
		private readonly Func<IEnumerable<TCollectionItem>, ComputedStateInputTuple> _createCachedValueKey;

		public AggregationResultCache(
			ICachedValueLookup<TResult> cachedValueLookup,
			Func<IEnumerable<TCollectionItem>, ComputedStateInputTuple> createCachedValueKey)
		{
			this._cachedValueLookup = cachedValueLookup;
			this._createCachedValueKey = createCachedValueKey;
		}

		public TResult ReverseAggregate(
			IEnumerable<TCollectionItem> collection,
			Func<TCollectionItem, TResult> transform,
			Func<TResult, TResult, TResult> accumulate)
		{
			List<TCollectionItem> collectionItems = collection.ToList();
			TResult result = default(TResult);
			// For [a,b,c,d]: result starts as d, then accumulate(d,c). If [a,b] is cached, the
			// result becomes accumulate(accumulate(d,c), cached) and the loop ends. An empty list
			// returns default.
			for(int index = collectionItems.Count - 1; index >= 0; index--)
			{
				TResult transformedValue = transform(collectionItems[index]);
				if(index == collectionItems.Count - 1)
				{
					result = transformedValue;
				}
				else
				{
					result = accumulate(result, transformedValue);
				}
				int newEndIndex = index;
				TResult cachedValue;
				if(newEndIndex > 0
				   && this.TryGetCachedResult(collectionItems.GetRange(0, newEndIndex), out cachedValue))
				{
					result = accumulate(result, cachedValue);
					break;
				}
			}
			return result;
		}

		private bool TryGetCachedResult(ICollection<TCollectionItem> remainingItems, out TResult value)
		{
			// A single leading item is folded directly and never looked up, so only prefixes of
			// two or more items use the cache.
			if(remainingItems.Count > 1)
			{
				ComputedStateInputTuple cachedValueKey = this._createCachedValueKey(remainingItems);
				if(this._cachedValueLookup.TryGetValue(cachedValueKey, out value))
					return true;
			}
			value = default(TResult);
			return false;
		}
	}
}
