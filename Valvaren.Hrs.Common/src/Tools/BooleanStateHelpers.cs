/*
 * Combines boolean states into derived boolean states: the logical and or the logical or of two
 * states, and the negation of one.
 */
namespace Valvaren.Hrs.Common.Tools
{
    using Valvaren.Hrs.Framework;
    using Valvaren.Hrs.Framework.Cache;

    public static class BooleanStateHelpers
    {
        public static IReadOnlyState<bool> And(this IReadOnlyState<bool> firstState, IReadOnlyState<bool> secondState)
        {
            return DelegateDerivedState.Create(
                firstState, 
                secondState,
                (first, second) => first && second);
        }

        public static IReadOnlyState<bool> Or(this IReadOnlyState<bool> firstState, IReadOnlyState<bool> secondState)
        {
            return DelegateDerivedState.Create(
                firstState,
                secondState,
                (first, second) => first || second);
        }

        /// <summary>
        /// Not lacks the this modifier, so unlike And and Or it is called as
        /// BooleanStateHelpers.Not(state) rather than as an extension method.
        /// </summary>
        public static IReadOnlyState<bool> Not(IReadOnlyState<bool> state)
        {
            return state.Derived(o => !o);
        }
    }
}
