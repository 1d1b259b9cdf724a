using Valvaren.Hrs.Framework.Tools;
using System;

namespace Valvaren.Hrs.Framework.Cache
{
    public static class InvalidatingDerivedState
    {
        /// <summary>
        /// Invalidates an existing <see cref="IReadOnlyState{T}"/> whenever a given condition
        /// evalues to <c>true</c>, which effectivily replaces the existing with an
        /// already invalid state. The condition is specified through the input state
        /// <paramref name="inputIsInvalid"/> which returns <c>true</c> to indicate
        /// the invalidation.
        /// </summary>
        public static IDerivedState<T> InvalidWhen<T>(this IReadOnlyState<T> input, IReadOnlyState<bool> inputIsInvalid)
        {
            PreconditionHelper.CheckNotNull(input, "input");
            PreconditionHelper.CheckNotNull(inputIsInvalid, "inputIsInvalid");

            // While the condition is true the derived value is null, so the adapter below has no
            // state to read and reports itself invalid.
            var adaptee = inputIsInvalid.Derived(o => (o ? null : input));
            // The identity selector adapts whichever state the condition currently yields, passing
            // its validity through.
            var result = new StateWithStateAdapter<IReadOnlyState<T>, T>(adaptee, o => o);

            return result;
        }

        /// <summary>
        /// Invalidates an existing <see cref="IReadOnlyState{T}"/> whenever a given condition
        /// evalues to <c>true</c>, which effectivily replaces the existing with an
        /// already invalid state. The condition is specified through the input state
        /// <paramref name="inputValueIsInvalid"/> which returns <c>true</c> to indicate
        /// the invalidation.
        /// </summary>
        public static IDerivedState<T> InvalidWhen<T>(this IReadOnlyState<T> input, Func<T, bool> inputValueIsInvalid)
        {
            // The predicate is evaluated on the input's own value, so the condition is recomputed
            // whenever the input changes.
            return input.InvalidWhen(input.Derived(inputValueIsInvalid));
        }

        /// <summary>
        /// This method shadows <see cref="IInvalidatingReadOnlyState{T}.TryGetValue"/>
        /// to allow obtaining a <see cref="Nullable{T}"/> which is <c>null</c> when the state
        /// is not valid, thus providing a definition-time method to leverage the
        /// <c>null</c>-coalescing operator.
        /// </summary>
        public static T? GetNullableValue<T>(this IInvalidatingReadOnlyState<T> state) where T : struct
        {
            T value;
            // An invalid state maps to null so callers can write, for example,
            // state.GetNullableValue() ?? 0.
            if (!state.TryGetValue(out value))
                return null;

            return value;
        }

    }
}
