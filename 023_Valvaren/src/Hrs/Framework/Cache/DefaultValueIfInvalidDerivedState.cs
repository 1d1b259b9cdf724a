/*
 * Derived state whose value comes from the input state when that state reports one, and otherwise
 * from a second state that supplies a default. Both states are registered as inputs, so a change
 * to either one reaches the base cache.
 */
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A derived state that uses the default value if the input is invalid.
    /// </summary>
    public sealed class DefaultValueIfInvalidDerivedState<TValue> : SimpleDerivedStateCache<TValue>
    {
        // ReSharper disable SuggestBaseTypeForParameter
        #region Constructor

        public DefaultValueIfInvalidDerivedState(
            IInvalidatingReadOnlyState<TValue> input, IInvalidatingReadOnlyState<TValue> defaultValueState)
        {
            PreconditionHelper.CheckNotNull(input, "input");
            PreconditionHelper.CheckNotNull(defaultValueState, "defaultValueState");

            _input = input;
            _defaultValueState = defaultValueState;

            AcceptInput("Input", input);
            AcceptInput("DefaultValue", defaultValueState);
        }

        #endregion

        #region Implementation of SimpleDerivedStateCache<TValue>

        protected override bool TryDoComputation(out TValue value)
        {
            return TryDoComputationInvalidInputs(out value);
        }

        protected override bool TryDoComputationInvalidInputs(out TValue value)
        {
            // The input is tried first. The default state is read only when the input reports no
            // value, and the result is false only when neither reports one.
            return (_input.TryGetValue(out value)) || (_defaultValueState.TryGetValue(out value));
        }

        #endregion

        private readonly IInvalidatingReadOnlyState<TValue> _input;
        private readonly IInvalidatingReadOnlyState<TValue> _defaultValueState;
    }
}
