/*
 * Caches one computed value per resolution in a dictionary guarded by a private lock. DoUpdate
 * checks for an abort, then runs TryDoComputation, or TryDoComputationInvalidInputs when inputs
 * are invalid. It stores the result only if it differs from the cached one under the configured
 * comparer. Invalidating a resolution deletes its entry, so reads of it fail until a later update
 * fills it again. Subclasses implement only the computation.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
    public abstract class DerivedStateCache<TValue> : DerivedState<TValue>
    {
        private readonly IEqualityComparer<TValue> _equalityComparer;

        /// <summary>
        /// Uses UpdateType.SingleResolutionOnly, Resolution.Full as the only resolution, and
        /// EqualityComparer&lt;TValue&gt;.Default.
        /// </summary>
        protected DerivedStateCache()
            : this(UpdateType.SingleResolutionOnly, Resolution.Full)
        {
        }

        protected DerivedStateCache(IEqualityComparer<TValue> equalityComparer)
            : this(UpdateType.SingleResolutionOnly, Resolution.Full, equalityComparer)
        {
        }

        protected DerivedStateCache(UpdateType updateType, Resolution defaultResolution, params Resolution[] otherValidResolutions)
            : this(updateType, defaultResolution, EqualityComparer<TValue>.Default, otherValidResolutions)
        {
        }

        protected DerivedStateCache(UpdateType updateType, Resolution defaultResolution, IEqualityComparer<TValue> equalityComparer, params Resolution[] otherValidResolutions)
            : base(updateType, defaultResolution, otherValidResolutions)
        {
            _equalityComparer = equalityComparer;
        }

        #region Derived state implementation

        protected bool TryGetCachedValueForResolution(Resolution resolution, out TValue value)
        {
            lock (_lockObject)
            {
                return _values.TryGetValue(resolution, out value);
            }
        }

        /// <summary>
        /// By default, invalid inputs make the computation fail, which DoUpdate reports as
        /// StatusCode.Failed with the cache left unchanged.
        /// </summary>
        protected virtual bool TryDoComputationInvalidInputs(IAborter aborter, Resolution resolution, bool freshStart,  out TValue value)
        {
             value = default(TValue);
             return false;
        }

        protected abstract bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out TValue value);

        protected sealed override StatusCode DoUpdate(IAborter aborter, Resolution resolution, bool freshStart, bool inputsValid)
        {
            // Abort is checked both before and after computing, so a value computed while an abort
            // happened is discarded rather than cached.
            if (aborter.HasAborted)
                return StatusCode.Aborted;
            TValue value;
            bool result = inputsValid ? TryDoComputation(aborter, resolution, freshStart, out value) : TryDoComputationInvalidInputs(aborter,resolution,freshStart,out value);
            if (aborter.HasAborted)
                return StatusCode.Aborted;
            // A false result maps to Failed with nothing stored; otherwise the change check
            // chooses between Success and SuccessWithNoChange.
            return (result == false) ? StatusCode.Failed : SetValueForResolutionIfChanged(resolution, value);
        }

        protected sealed override void MarkResolutionInvalid(Resolution resolution)
        {
            lock (_lockObject)
            {
                _values.Remove(resolution);
            }
        }

        #endregion

        #region Value retrieval

        protected sealed override bool TryGetValueInternal(Resolution resolution, out TValue value)
        {
            lock (_lockObject)
            {
                return _values.TryGetValue(resolution, out value);
            }
        }

        #endregion

        #region Cache

        /// <summary>
        /// Holds at most one value per resolution, and each access goes through _lockObject.
        /// </summary>
        private readonly Dictionary<Resolution, TValue> _values = new Dictionary<Resolution, TValue>();

        /// <summary>
        /// Example: with 5 cached, computing 5 gives SuccessWithNoChange and no write; computing 6,
        /// or having no entry yet, stores the value and gives Success.
        /// </summary>
        private StatusCode SetValueForResolutionIfChanged(Resolution resolution, TValue value)
        {
            // Do nothing if value is already set at specified resolution
            lock (_lockObject)
            {
                TValue oldValue;
                // The lock taken again inside TryGetCachedValueForResolution is re-entrant on the
                // same thread, so the read and the write stay atomic together without deadlocking.
                if (!TryGetCachedValueForResolution(resolution, out oldValue) || !_equalityComparer.Equals(oldValue, value))
                {
                    _values[resolution] = value;
                    return StatusCode.Success;
                }
            }
            return StatusCode.SuccessWithNoChange;
        }

        #endregion

        private readonly object _lockObject = new object();
    }
}
