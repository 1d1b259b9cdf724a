using System;
using System.Linq;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// This file contains some convenience extension methods for derived states.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Converts an input into a derived state by either returning it, if it's already a derived state,
        /// or derive it from the input by identity function.
        /// </summary>
        /// <typeparam name="TInput"> The type of the input. </typeparam>
        /// <param name="input"> The input to derive from. </param>
        /// <returns> A derived state. </returns>
        public static IDerivedState<TInput> Derived<TInput>(this IReadOnlyState<TInput> input)
        {
            // Returns the input itself when it already is a derived state, and only wraps it with
            // the identity computation otherwise, so repeated calls don't add layers.
            return (input as IDerivedState<TInput>) ?? input.Derived(value => value);
        }

        /// <summary>
        /// Creates a derived state from an input state and a computation.
        /// </summary>
        /// <typeparam name="TInput"> The input value type. </typeparam>
        /// <typeparam name="TOutput"> The output value type. </typeparam>
        /// <param name="input"> The input to derive from. </param>
        /// <param name="computation"> The computation to derive the derived state from the input. </param>
        /// <returns>
        /// The derived state.
        /// </returns>
        public static IDerivedState<TOutput> Derived<TInput, TOutput>(this IReadOnlyState<TInput> input, Func<TInput, TOutput> computation)
        {
            // The computation is not checked here, so a null is passed on to DelegateDerivedState
            // as it is.
            PreconditionHelper.CheckNotNull(input, "input");

            return new DelegateDerivedState<TInput, TOutput>(input, computation);
        }

        /// <summary>
        /// Creates an eager derived state from an input state and a computation.
        /// </summary>
        /// <typeparam name="TInput"> The input value type. </typeparam>
        /// <typeparam name="TOutput"> The output value type. </typeparam>
        /// <param name="input"> The input to derive from. </param>
        /// <param name="computation"> The computation to derive the derived state from the input. </param>
        /// <returns>
        /// The derived state.
        /// </returns>
        public static IDerivedState<TOutput> EagerDerived<TInput, TOutput>(this IReadOnlyState<TInput> input, Func<TInput, TOutput> computation)
        {
            // Always builds a new lazy derived state first and then wraps it as eager.
            return input.Derived(computation).EagerDerived();
        }


        /// <summary>
        /// Converts an input into an eager derived state by either returning it, if it's already a derived state,
        /// or derive it from the input by identity function.
        /// </summary>
        /// <typeparam name="TInput"> The type of the input. </typeparam>
        /// <param name="input"> The input to derive from. </param>
        /// <returns> A derived state. </returns>
        public static IDerivedState<TInput> EagerDerived<TInput>(this IReadOnlyState<TInput> input)
        {
            // An input that already is an EagerDerivedState is returned as it is; anything else
            // goes through Derived() first, so the eager wrapper always receives a derived state.
            return input as EagerDerivedState<TInput> ?? new EagerDerivedState<TInput>(input.Derived());
        }

        /// <summary>
        /// Returns an input state that has the default value, if it's invlid.
        /// </summary>
        /// <typeparam name="TValue"> The type of the value. </typeparam>
        /// <param name="input"> The input to take the value from, unless it's invalid. </param>
        /// <param name="defaultValue"> The default value used if the input is invalid. </param>
        /// <returns> An input state that has the default value, if it's invlid. </returns>
        public static IReadOnlyState<TValue> DefaultValueIfInvalid<TValue>(this IReadOnlyState<TValue> input,
            TValue defaultValue)
        {
            // Each call wraps the default in a new ReadWriteState, so the fallback is a constant
            // that nothing else holds a reference to.
            return input.StateValueIfInvalid(new ReadWriteState<TValue>(defaultValue));
        }

        /// <summary>
        /// Returns an input state that has state from a given default value, if the input is invalid.
        /// </summary>
        /// <typeparam name="TValue"> The type of the value. </typeparam>
        /// <param name="input"> The input to take the value from, unless it's invalid. </param>
        /// <param name="defaultValueState">
        /// The default value state used if there isn't a value for the requested resolution in input.
        /// </param>
        /// <returns> An input state that has the default value, if it's invlid. </returns>
        public static IDerivedState<TValue> StateValueIfInvalid<TValue>(this IReadOnlyState<TValue> input,
            IReadOnlyState<TValue> defaultValueState)
        {
            // Both sides are converted with Derived(), so they satisfy the invalidating-state
            // parameters of the next overload.
            return input.Derived().InvalidatingStateValueIfInvalid(defaultValueState.Derived());
        }

        /// <summary>
        /// Returns an input state that has state from a given default value, if the input is invalid.
        /// </summary>
        /// <typeparam name="TValue"> The type of the value. </typeparam>
        /// <param name="input"> The input to take the value from, unless it's invalid. </param>
        /// <param name="defaultValueState">
        /// The default value state used if the input is invalid.
        /// </param>
        /// <returns> An input state that has the default value, if it's invlid. </returns>
        public static IDerivedState<TValue> InvalidatingStateValueIfInvalid<TValue>(this IInvalidatingReadOnlyState<TValue> input,
                IInvalidatingReadOnlyState<TValue> defaultValueState)
        {
            PreconditionHelper.CheckNotNull(input, "input");
            PreconditionHelper.CheckNotNull(defaultValueState, "defaultValueState");
            return new DefaultValueIfInvalidDerivedState<TValue>(input, defaultValueState);
        }

        /// <summary>
        /// Returns a value for a given resolution or higher if exists and is valid.
        /// </summary>
        /// <typeparam name="TOutput"> The type of the value state. </typeparam>
        /// <param name="input"> The input to retrieve the value from. </param>
        /// <param name="resolution">
        /// The resolution to retrieve the value for.
        /// </param>
        /// <returns> The value that was requested. Or if it doesn't exist or it's not valid the next one up. </returns>
        public static TOutput GetValueForResolutionOrHigherIfValid<TOutput>(this IDerivedState<TOutput> input,
            Resolution resolution)
        {
            PreconditionHelper.CheckNotNull(input, "input");

            // Collects, in the order of Resolution.Resolutions, the resolutions that currently
            // need no update.
            var validResolutions = Resolution.Resolutions.Where(res => !input.DoesResolutionNeedUpdate(res)).ToList();

            // Only the first valid resolution is considered; when it ranks above the requested one
            // it is used, otherwise the requested resolution is fetched even if it is not valid.
            if (validResolutions.Any() && validResolutions.First() > resolution)
            {
                return input.GetValueForResolution(validResolutions.First());
            }
            return input.GetValueForResolution(resolution);
        }
    }
}
