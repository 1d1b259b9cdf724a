/*
 * Derives the scroll step size as a percentage of the slab thickness, never smaller than the voxel
 * dimension. Each input is clamped first, so negative values count as zero and the percentage is
 * read as a fraction between 0 and 1. Invalid inputs give a step of 0.
 */
#region Using directives

using System;
using System.Linq;

using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Artifacts;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using SystemMath = System.Math;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedScrollStepSize : SimpleDerivedStateCache<double>
	{
		#region Definitions

		private IReadOnlyState<double> _voxelDimensionMM;
		private IReadOnlyState<double> _slabThickness;
		private IReadOnlyState<double> _slabStepPercentage;

		#endregion

		public DerivedScrollStepSize( IReadOnlyState<double> voxelDimensionMM, IReadOnlyState<double> slabThickness, IReadOnlyState<double> slabStepPercentage )
		{
			if ( voxelDimensionMM == null )
				throw new ArgumentNullException( "voxelDimensionMM" );

			if ( slabThickness == null )
				throw new ArgumentNullException( "slabThickness" );

			if ( slabStepPercentage == null )
				throw new ArgumentNullException( "slabStepPercentage" );

			this._voxelDimensionMM = voxelDimensionMM;
			this._slabThickness = slabThickness;
			this._slabStepPercentage = slabStepPercentage;

			this.AcceptInput( "VoxelDimensionMM", this._voxelDimensionMM );
			this.AcceptInput( "ViewToVolume", this._slabThickness );
			this.AcceptInput( "VolumeToPatient", this._slabStepPercentage );
		}

		protected override double DoComputation()
		{
			double minStepSize = Helpers.Clamp( this._voxelDimensionMM.Value, 0, Double.MaxValue );
			// Read as a fraction: 0.5 means half the slab thickness.
			double stepPercentage = Helpers.Clamp( this._slabStepPercentage.Value, 0, 1 );
			double slabThickness = Helpers.Clamp( this._slabThickness.Value, 0, Double.MaxValue );
			// Example: voxel 0.6, slab 10 and percentage 0.5 give max(5, 0.6) = 5; with a slab of
			// 1 the result is max(0.5, 0.6) = 0.6.
			double result = SystemMath.Max( stepPercentage * slabThickness, minStepSize );
			return result;
		}

		/// <summary>
		/// Zero is reported as a valid value rather than failing the computation.
		/// </summary>
		protected override bool TryDoComputationInvalidInputs( out double value )
		{
			value = 0;
			return true;
		}
	}
}
