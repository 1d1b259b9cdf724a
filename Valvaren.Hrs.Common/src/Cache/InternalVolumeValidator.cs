#region Using directives


using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	/// <summary>
	/// Reports true once the validated sequence input computes without error, and false while that
	/// input is invalid.
	/// </summary>
	public class InternalVolumeValidator : SimpleDerivedStateCache<bool>
	{
		#region Definitions

		private readonly IReadOnlyState<VolumeImageSequence> _validatedVolumeImageSequenceState;

		#endregion

		public InternalVolumeValidator( IReadOnlyState<VolumeImageSequence> validatedVolumeImageSequenceState )
		{
			PreconditionHelper.CheckNotNull( validatedVolumeImageSequenceState, "validatedVolumeImageSequenceState" );

			this._validatedVolumeImageSequenceState = validatedVolumeImageSequenceState;

			this.AcceptInput( "ValidatedVolumeImageSequenceState", this._validatedVolumeImageSequenceState );
		}

		protected override bool DoComputation()
		{
			// if still not exception – then the input is valid.
			return true;
		}

		protected override bool TryDoComputationInvalidInputs( out bool value )
		{
			// the input must be recalculated and then we can re-evaluate this derived state.
			value = false;

			// Returning true with false marks the result as available, so consumers read false
			// instead of getting an error.
			return true;
		}
	}
}
