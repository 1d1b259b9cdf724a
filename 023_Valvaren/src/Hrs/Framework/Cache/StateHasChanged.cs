/*
 * Reports whether a state's serial number changed since the previous computation; each computation
 * compares against the stored number and then stores the current one, and both the valid- and
 * invalid-input paths compute this and report success.
 */
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    public class StateHasChanged  : SimpleDerivedStateCache<bool>
    {
        private readonly IState _state;
        private long _previousStateSerialNumber;

        public StateHasChanged(IState state)
        {
            PreconditionHelper.CheckNotNull(state, "state");

            _state                    = state;
            // Seeding with the current number makes the first computation false unless the state
            // changed after construction.
            _previousStateSerialNumber = state.SerialNumber;
            
            AcceptInput("State", state);
        }

        protected override bool TryDoComputation(out bool value)
        {
            DoComputation(out value);
            return true;
        }

        protected override bool TryDoComputationInvalidInputs(out bool value)
        {
            DoComputation(out value);
            return true;
        }

        private void DoComputation(out bool value)
        {
            var stateSerialNumber = _state.SerialNumber;

            value = !_previousStateSerialNumber.Equals(stateSerialNumber);

            _previousStateSerialNumber = stateSerialNumber;
        }
    }
}
