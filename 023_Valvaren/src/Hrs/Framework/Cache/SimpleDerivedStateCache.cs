using System.Collections.Generic;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// Derived state cache which cannot be updated incrementally
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    public abstract class SimpleDerivedStateCache<TValue> : DerivedStateCache<TValue>
    {
        /// <summary>
        /// Construct a new instance of <see cref="SimpleDerivedStateCache{TValue}"/>.
        /// Uses <see cref="EqualityComparer{T}.Default"/> to determine instance equality.
        /// </summary>
        protected SimpleDerivedStateCache()
        {
        }

        /// <summary>
        /// Construct a new instance of <see cref="SimpleDerivedStateCache{TValue}"/>.
        /// </summary>
        /// <param name="equalityComparer"><see cref="IEqualityComparer{TValue}"/> to use internally for equality computations.</param>
        protected SimpleDerivedStateCache(IEqualityComparer<TValue> equalityComparer)
            : base(equalityComparer)
        {
        }

        /// <summary>
        /// Compute a new value given the currently active inputs.
        /// </summary>
        /// <returns>The value to cache.</returns>
        protected virtual TValue DoComputation()
        {
            // With no override the cached value is the default of TValue, such as null or zero.
            return default(TValue);
        }

        /// <summary>
        /// Compute a new value given the currently active inputs.
        /// Allows autonomous cancellation by setting
        /// <paramref name="value"/> to the desired return value and returning false.
        /// </summary>
        /// <param name="value">The value to cache.</param>
        /// <returns>true if the operation ran to completion, false otherwise.</returns>
        protected virtual bool TryDoComputation(out TValue value)
        {
            // Returning true means a normal override of DoComputation needs no cancellation logic
            // of its own.
            value = DoComputation();
            return true;
        }

        /// <summary>
        /// Compute a new value given that one or more active inputs are not in <see cref="State.Valid"/> state.
        /// Allows autonomous cancellation by setting
        /// <paramref name="value"/> to the desired return value and returning false.
        /// </summary>
        /// <param name="value">The value to cache.</param>
        /// <returns>true if the operation ran to completion, false otherwise.</returns>
        protected virtual bool TryDoComputationInvalidInputs(out TValue value)
        {
            // By default a cache with any invalid input yields no value and reports the
            // computation as not completed.
            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Change which inputs are active.
        /// </summary>
        protected virtual StatusCode ChangeActiveInputSet()
        {
            // Unspecified is returned when a subclass keeps the active input set unchanged.
            return StatusCode.SuccessWithNoChange;
        }

        #region Seal the implementation of base. Instead expose the above template method.

        /// <summary>
        /// Do computation given that all active inputs are <see cref="State.Valid"/>.
        /// </summary>
        /// <returns>The value to cache.</returns>
        protected sealed override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out TValue value)
        {
            // The aborter, resolution and fresh-start flag are dropped, so a subclass always
            // recomputes the whole value from its inputs.
            return TryDoComputation(out value);
        }

        /// <summary>
        /// Compute a new value given that one or more active inputs are not in <see cref="State.Valid"/> state.
        /// </summary>
        /// <returns>The value to cache.</returns>
        protected sealed override bool TryDoComputationInvalidInputs(IAborter aborter, Resolution resolution,
            bool freshStart, out TValue value)
        {
            // Sealed so that subclasses can only override the parameterless form, keeping the
            // template method the single extension point.
            return TryDoComputationInvalidInputs(out value);
        }

        /// <summary>
        /// Change which inputs are active.
        /// </summary>
        protected sealed override StatusCode ChangeActiveInputSet(IAborter aborter, Resolution resolution)
        {
            // Subclasses change the active inputs without access to the aborter or resolution.
            return ChangeActiveInputSet();
        }
    }
    #endregion Seal the implementation of base. Instead expose the above template method.
}
