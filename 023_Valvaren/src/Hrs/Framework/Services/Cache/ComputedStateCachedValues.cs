/*
 * Adapts the shared ComputedStateCache to ICachedValueLookup for one computed-state type. Lookups
 * and stores both do nothing unless that type is registered.
 */
using System;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    internal class ComputedStateCachedValues<TValue> : ICachedValueLookup<TValue>
    {
        private readonly ComputedStateCache _computedStateCache;
        private readonly Type _computedStateType;

        public ComputedStateCachedValues(ComputedStateCache computedStateCache, Type computedStateType)
        {
            _computedStateCache = computedStateCache;
            _computedStateType = computedStateType;
        }

	    public bool TryGetValue(ComputedStateInputTuple valueInputs, out TValue value)
        {
            // The value is set first so it is defined even when the registration check
            // short-circuits and reports a miss.
            value = default(TValue);
            return _computedStateCache.IsTypeRegistered(_computedStateType) &&
                   _computedStateCache.TryGetCachedValue(_computedStateType, valueInputs, out value);
        }

	    public void CacheValue(ComputedStateInputTuple valueInputs, TValue value)
        {
            if (_computedStateCache.IsTypeRegistered(_computedStateType))
            {
                _computedStateCache.CacheValue(_computedStateType, valueInputs, value);
            }
        }
    }
}
