using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    /// <summary>
    /// Process-wide cache of computed results, keyed first by computed-state type and then by input
    /// tuple. A type must be registered before values are cached or read. Each type keeps its own
    /// count and age limits. All maps are guarded by _lockCache.
    /// </summary>
    public class ComputedStateCache
    {
        public const Int32 DefaultMaxCacheCount = 6;
        /// <summary>
        /// With a non-negative tick count, now minus Int64.MaxValue is negative, so no entry is
        /// ever old enough to expire. Only the count limit evicts.
        /// </summary>
        public const Int64 DefaultMaxCacheAge = Int64.MaxValue;

        // there will be only one instance of the cache system at a given time
        // do not create instance
        private static ComputedStateCache _Instance;

        // time at which cache was last purged
        private Int64 _lastPurged;

        // constructor
        private ComputedStateCache()
        {
            // Construction counts as a purge, so the first automatic purge waits a full period.
            _lastPurged = Ticks.TickCount;
        }

        // static instance reference
        public static ComputedStateCache Instance
        {
            get { return _Instance ?? System.Threading.Interlocked.CompareExchange(ref _Instance, new ComputedStateCache(), null) ?? _Instance; }
        }

        /// <summary>
        /// Registers a computed state type in the ComputedStateCache. This function establishes the
        /// constaints which need to be followed by all instances of that type, as e.g. what
        /// the lifetime for a cached value is etc.
        /// </summary>
        /// <param name="computedStateType">
        /// This function call will fail if a computed state type is already registered in the ComputedStateCache
        /// </param>
        public Boolean RegisterType(Type computedStateType)
        {
            return RegisterType(computedStateType, DefaultMaxCacheCount, DefaultMaxCacheAge);
        }

        /// <summary>
        /// Registers a computed state type in the ComputedStateCache.This function 
        /// establishes the constaints which need to be followed by all instances
        /// of that type.
        /// </summary>
        /// 
        /// <param name="computedStateType">
        /// Type of the computable state that needs to be cached
        /// </param>
        /// 
        /// <param name="maxCacheCount">
        /// Maximum number of instances of "computedStateType" that can be held
        /// at any given time. This can be set by the computed state to strike
        /// a fair balance between using cached results and memory constraints
        /// </param>
        /// 
        /// <param name="maxCacheAge">
        /// Maximum lifetime of an instance of the computable state. If the
        /// lifetime exceeds the specified "maxCacheAge", the instance
        /// will be automatically purged from the cache. This can be used to
        /// control the size of the cache, and deal with automatic purging without
        /// knowing the actual memory usage of the ComputedStates or the 
        /// underlying storage technology.
        /// </param>
        /// 
        /// <returns>
        /// True if this is the first registration. Otherwise, there is already
        /// another caching scheme for "computedStateType", which is not modified.
        /// </returns>
        public Boolean RegisterType(Type computedStateType, Int32 maxCacheCount, Int64 maxCacheAge)
        {
            lock (_lockCache)
            {
                // A repeated registration returns false and keeps the existing limits. The new
                // limits are ignored.
                if (IsTypeRegistered(computedStateType))
                {
                    return false;
                }

                _cache.Add(computedStateType, new Dictionary<ComputedStateInputTuple, Entry>());
                _maxCacheCount.Add(computedStateType, maxCacheCount);
                _maxCacheAge.Add(computedStateType, maxCacheAge);
                return true;
            }
        }

        /// <summary>
        /// Checks if the ComputedState caching scheme is setup to cache instances of that type
        /// </summary>
        /// <param name="computedStateType">Computed State type</param>
        /// <returns>True if caching scheme has been setup for this type using RegisterType function. False otherwise</returns>
        public Boolean IsTypeRegistered(Type computedStateType)
        {
            lock (_lockCache)
            {
                return _cache.ContainsKey(computedStateType);
            }
        }

        public void CacheValue<TValue>(Type computedStateType, ComputedStateInputTuple inputTuple, TValue value)
        {
            lock (_lockCache)
            {
                // Replaces any entry for an equal tuple and resets its LastUsed.
                GetCacheForType(computedStateType)[inputTuple] = new Entry(value);
            }

            // Called after releasing the lock. PurgeAutomatically takes the lock again itself.
            PurgeAutomatically();
        }

        public Boolean TryGetCachedValue<TValue>(Type computedStateType, ComputedStateInputTuple inputTuple, out TValue value)
        {
            Boolean success;
            Dictionary<ComputedStateInputTuple, Entry> valueCache;

            lock (_lockCache)
            {
                valueCache = GetCacheForType(computedStateType);
                Entry e;
                if (valueCache.TryGetValue(inputTuple, out e))
                {
                    // Entry is a struct, so the updated copy has to be written back. Otherwise the
                    // new LastUsed is lost and the entry ages as if unused.
                    e.LastUsed = Ticks.TickCount;
                    valueCache[inputTuple] = e;
                    // Throws InvalidCastException if TValue does not match the stored value's
                    // type.
                    value = (TValue)e.Value;
                    success = true;
                }
                else
                {
                    value = default(TValue);
                    success = false;
                }
            }

            PurgeAutomatically();

            return success;
        }

        public void Purge()
        {
            Int64 now = Ticks.TickCount;

            Type computedStateType;
            Int64 maxCacheAge;

            lock (_lockCache)
            {
                foreach (KeyValuePair<Type, Dictionary<ComputedStateInputTuple, Entry>> kvp in _cache)
                {
                    computedStateType = kvp.Key;
                    Int32 maxCacheCount = _maxCacheCount[computedStateType];
                    maxCacheAge = _maxCacheAge[computedStateType];

                    Dictionary<ComputedStateInputTuple, Entry> valueCache = kvp.Value;

                    // Sorted least recently used first. ToList copies the pairs, so removing from
                    // valueCache inside the loop is allowed.
                    List<KeyValuePair<ComputedStateInputTuple, Entry>> toBeReaped = valueCache.OrderBy(o => o.Value.LastUsed).ToList();

                    Int64 maxLastUsed = now - maxCacheAge;
                    // Count is read live, so each removal brings it closer to the limit. TakeWhile
                    // stops at the first entry that is neither expired nor over the limit. For
                    // example, a limit of 6 with eight fresh entries removes the two oldest.
                    Boolean ShouldBeReaped(KeyValuePair<ComputedStateInputTuple, Entry> o)
                    {
                        return o.Value.LastUsed < maxLastUsed || valueCache.Count > maxCacheCount;
                    }

                    foreach (var o in toBeReaped.TakeWhile(ShouldBeReaped))
                    {
                        valueCache.Remove(o.Key);
                    }
                }

                // Manual purges also reset the automatic timer.
                _lastPurged = Ticks.TickCount;
            }
        }

        public void Clear()
        {
            lock (_lockCache)
            {
                foreach (Dictionary<ComputedStateInputTuple, Entry> valueCache in _cache.Values)
                {
                    // Only Clear disposes cached values; Purge removes them without calling
                    // Dispose. Registrations and limits are kept.
                    foreach (Object computedState in valueCache.Values.Select(o => o.Value))
                    {
                        if (computedState is IDisposable disposableComputedState)
                            disposableComputedState.Dispose();
                    }

                    valueCache.Clear();
                }
            }
        }

        internal static Int64 AutomaticPurgePeriod
        {
            // Five seconds in TimeSpan ticks of 100 ns, which is 50,000,000.
            get { return TimeSpan.FromSeconds(5).Ticks; }
        }

        private struct Entry
        {
            public Entry(Object value)
                : this()
            {
                LastUsed = Ticks.TickCount;
                Value = value;
            }

            public Int64 LastUsed { get; set; }
            public Object Value { get; set; }
        }

        private Dictionary<ComputedStateInputTuple, Entry> GetCacheForType(Type computedStateType)
        {
            try
            {
                lock (_lockCache)
                {
                    // For an unregistered type, the KeyNotFoundException becomes an
                    // InvalidOperationException naming the type.
                    return _cache[computedStateType];
                }
            }
            catch (KeyNotFoundException knfe)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "The type {0} must be registered using RegisterType first", computedStateType), knfe);
            }
        }

        private void PurgeAutomatically()
        {
            // Purge is entered while this lock is held. Monitor locks are re-entrant, so Purge's
            // own lock on _lockCache does not block.
            lock (_lockCache)
            {
                Int64 timeSinceLastPurge = Ticks.TickCount - _lastPurged;
                if (timeSinceLastPurge > AutomaticPurgePeriod)
                {
                    Purge();
                }
            }
        }

        private readonly Dictionary<Type, Dictionary<ComputedStateInputTuple, Entry>> _cache = new Dictionary<Type, Dictionary<ComputedStateInputTuple, Entry>>();
        private readonly Dictionary<Type, Int32> _maxCacheCount = new Dictionary<Type, Int32>();
        private readonly Dictionary<Type, Int64> _maxCacheAge = new Dictionary<Type, Int64>();
        private readonly Object _lockCache = new Object();
    }
}
