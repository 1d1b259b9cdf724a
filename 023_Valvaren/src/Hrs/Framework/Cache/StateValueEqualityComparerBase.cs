/*
 * Base for comparers that judge two states equal by the values they hold, leaving value comparison
 * and value hashing to the abstract TValue overloads. Values are read through
 * TryGetValueFromState, which uses the default resolution for multi-resolution states and the
 * Value property otherwise. A null state, or one without a valid value, is never equal to
 * anything, not even itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// Base class for equality comparers that compare the <see cref="IReadOnlyState{TValue}.Value"/>
    /// of a state.
    /// </summary>
    /// <typeparam name="TValue">
    /// The value the state holds.
    /// </typeparam>
    public abstract class StateValueEqualityComparerBase<TValue> : IEqualityComparer<IReadOnlyState<TValue>>, IEqualityComparer
    {
        #region Constructor

        protected StateValueEqualityComparerBase()
        {
        }

        #endregion

        #region IEqualityComparer implementation

        bool IEqualityComparer.Equals(object x, object y)
        {
            // Objects that are not states of this type become null through as, so they compare
            // unequal.
            return Equals(x as IReadOnlyState<TValue>, y as IReadOnlyState<TValue>);
        }

        public bool Equals(IReadOnlyState<TValue> x, IReadOnlyState<TValue> y)
        {
            TValue firstValue, secondValue;

            // The final call resolves to the abstract TValue overload, not to object.Equals.
            return x != null && y != null &&
                   TryGetValueFromState(x, out firstValue) && TryGetValueFromState(y, out secondValue) &&
                   Equals(firstValue, secondValue);
        }

        int IEqualityComparer.GetHashCode(object obj)
        {
            return GetHashCode(obj as IReadOnlyState<TValue>);
        }

        public int GetHashCode(IReadOnlyState<TValue> obj)
        {
            TValue value;
            // Hashes by value when one can be read and is non-null. Otherwise it falls back to the
            // state's instance id, or to a constant for null or non-IState input; this is enough,
            // because such states never compare equal.
            if (obj != null && TryGetValueFromState(obj, out value) && value != null)
            {
                return GetHashCode(value);
            }
            var state = obj as IState;
            if (state != null)
            {
                return InstanceHelper.InstanceIdFromState(state);
            }
            return 41 /*arbitrary choice. since equals returns false, we dont have to chose the same code for different objects*/;
        }

        #endregion

        #region Public Methods and Operators

        public abstract bool Equals(TValue x, TValue y);
        public abstract int GetHashCode(TValue obj);

        #endregion

        #region Private Methods and Operators

        private static bool TryGetValueFromState(IReadOnlyState<TValue> state, out TValue value)
        {
            var mrState = state as IMultiResolutionReadOnlyState<TValue>;
            if (mrState != null)
            {
                // A multi-resolution state can lack a valid value at its default resolution, and
                // then the read fails.
                return mrState.TryGetValueForResolution(((IMultiResolutionState)mrState).DefaultResolution, out value);
            }

            // Other states always report success with whatever Value returns.
            value = state.Value;
            return true;
        }

        #endregion
    }
}
