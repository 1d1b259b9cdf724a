/*
 * Computes the patient-space positions that a scroll through the volume can stop at. These are
 * points along the normalised view direction through the intersection point, spaced by the scroll
 * step, covering the volume's extent along that direction. An extra end point is added where the
 * extent is not a whole number of steps. The class records each input's serial number itself. If
 * only the intersection point moved, and it moved onto a position already in the list, the
 * previous list is returned unchanged rather than rebuilt on a shifted grid. Invalid inputs yield
 * an empty list.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using SystemMath = System.Math;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedScrollPositions : SimpleDerivedStateCache<ImmutableCollection<Vector3>>
	{
		#region Definitions

		private readonly IReadOnlyState<Vector3> _intersectionPoint;
		private readonly IReadOnlyState<Double> _scrollStepSize;
		private readonly IReadOnlyState<Bounds3> _volumeBounds;
		private readonly IReadOnlyState<Matrix44> _volumeToPatient;
		private readonly IReadOnlyState<Vector3> _viewDirection;
		/// <summary>
		/// Serial numbers of every input as seen at the last computation; null until the first run.
		/// </summary>
		private Dictionary<IState, Int64> _stateSerialNumbers;
		/// <summary>
		/// Last list produced; it starts empty and is reset to empty before each full
		/// recomputation.
		/// </summary>
		private ImmutableCollection<Vector3> _lastValue = ImmutableCollection<Vector3>.Empty;

		#endregion

		public DerivedScrollPositions( IReadOnlyState<Vector3> intersectionPoint, IReadOnlyState<Double> scrollStepSize, IReadOnlyState<Bounds3> volumeBounds,
			IReadOnlyState<Vector3> viewDirection, IReadOnlyState<Matrix44> volumeToPatient )
		{
			PreconditionHelper.CheckNotNull( intersectionPoint, "intersectionPoint" );
			PreconditionHelper.CheckNotNull( scrollStepSize, "scrollStepSize" );
			PreconditionHelper.CheckNotNull( volumeBounds, "volumeBounds" );
			PreconditionHelper.CheckNotNull( viewDirection, "viewDirection" );
			PreconditionHelper.CheckNotNull( volumeToPatient, "volumeToPatient" );

			this._intersectionPoint = intersectionPoint;
			this._scrollStepSize = scrollStepSize;
			this._volumeBounds = volumeBounds;
			this._viewDirection = viewDirection;
			this._volumeToPatient = volumeToPatient;

			this.AcceptInput( "IntersectionPoint", this._intersectionPoint );
			this.AcceptInput( "ScrollStepSize", this._scrollStepSize );
			this.AcceptInput( "VolumeBounds", this._volumeBounds );
			this.AcceptInput( "VolumeToPatient", this._volumeToPatient );
			this.AcceptInput( "ViewDirection", this._viewDirection );
		}

		protected override ImmutableCollection<Vector3> DoComputation()
		{
			// The check must run before SaveSerialNumbers, which overwrites the recorded numbers
			// it compares against.
			bool recalculationRequired = this.IsRecalculationRequired();

			this.SaveSerialNumbers();

			if ( !recalculationRequired )
				return this._lastValue;

			// Cleared first so that any early return below leaves an empty cached list rather than
			// a stale one.
			this._lastValue = ImmutableCollection<Vector3>.Empty;

			Matrix44 volumeToPatientMatrix = this._volumeToPatient.Value;
			Vector3 intersectionPoint = this._intersectionPoint.Value;
			double scrollStepSize = this._scrollStepSize.Value;

			Vector3 unitStepVectorInPatient = this._viewDirection.Value.Normalize();
			Bounds3 volumeBounds = this._volumeBounds.Value;

			// A zero step would make the step indices below divide by zero, so no positions are
			// produced.
			if ( Helpers.IsEqual( scrollStepSize, 0, Helpers.SingleEpsilon ) )
				return ImmutableCollection<Vector3>.Empty;

			double minExtentInPatient = Double.PositiveInfinity;
			double maxExtentInPatient = Double.NegativeInfinity;

			// Each corner of the bounds is mapped to patient space and projected onto the view
			// direction relative to the intersection point. The minimum and maximum are the signed
			// distances the volume reaches behind and ahead of that point.
			foreach ( Vector3 volumeCubeNode in volumeBounds.Nodes() )
			{
				Vector3 nodeInPatient = volumeToPatientMatrix.Transform( volumeCubeNode );
				Vector3 nodeFromIntersectionPoint = nodeInPatient.Subtract( intersectionPoint );
				double nodeDirectedExtentInPatient = nodeFromIntersectionPoint.ExtentInDirection( unitStepVectorInPatient );
				minExtentInPatient = SystemMath.Min( nodeDirectedExtentInPatient, minExtentInPatient );
				maxExtentInPatient = SystemMath.Max( nodeDirectedExtentInPatient, maxExtentInPatient );
			}

			// Near-zero extents are snapped to zero so that rounding noise does not create an
			// extra end position.
			if ( SystemMath.Abs( minExtentInPatient ) < Helpers.SingleEpsilon )
				minExtentInPatient = 0;

			if ( SystemMath.Abs( maxExtentInPatient ) < Helpers.SingleEpsilon )
				maxExtentInPatient = 0;

			// Both extents at zero means the volume has no depth along the view direction.
			if ( minExtentInPatient == 0 && maxExtentInPatient == 0 )
				return ImmutableCollection<Vector3>.Empty;

			const double epsilonPercentage = 0.005;

			// Example: a 2 mm step gives a tolerance of 0.01 mm on each side.
			double startOfVolumeWithEpsilonTolerance = minExtentInPatient - scrollStepSize * epsilonPercentage; // for tolerance within +/- 0.5% of spacing

			double endOfVolumeWithEpsilonTolerance = maxExtentInPatient + scrollStepSize * epsilonPercentage; // for tolerance within +/- 0.5% of spacing;

			// Equal signs mean the tolerant range lies wholly on one side of the intersection
			// point. The point is then outside the volume along the view direction, and no
			// positions are produced.
			if ( SystemMath.Sign( startOfVolumeWithEpsilonTolerance ) == SystemMath.Sign( endOfVolumeWithEpsilonTolerance ) )
				return ImmutableCollection<Vector3>.Empty;

			// The casts truncate toward zero, so both indices stay inside the extent. Example:
			// step 2, min -5, max 7 give indices -2 to 3, which is six positions at -4, -2, 0, 2,
			// 4 and 6 mm from the point.
			int startStepIndex = ( Int32 )( minExtentInPatient / scrollStepSize );
			int endStepIndex = ( Int32 )( maxExtentInPatient / scrollStepSize );
			int count = endStepIndex - startStepIndex + 1;
			IList<Vector3> result = Enumerable.Range( startStepIndex, count ).Select( i => intersectionPoint + unitStepVectorInPatient.ScalarMultiply( i * scrollStepSize ) ).ToList();

			// Continuing the example, 7 % 2 = 1 is above epsilon, so a last position is added
			// exactly at 7 mm.
			if ( maxExtentInPatient > 0 && maxExtentInPatient % scrollStepSize > Helpers.SingleEpsilon ) // adding extra position if the volume faces the last position boundary
			{
				result.Add( intersectionPoint + unitStepVectorInPatient.ScalarMultiply( maxExtentInPatient ) );
			}

			// The C# remainder keeps the sign of the dividend, hence Abs. With min -5, -5 % 2 =
			// -1, so a first position at -5 mm is inserted, making eight positions in all.
			if ( minExtentInPatient < 0 && SystemMath.Abs( minExtentInPatient % scrollStepSize ) > Helpers.SingleEpsilon ) // adding extra position if the volume faces the last position boundary
			{
				result.Insert( 0, intersectionPoint + unitStepVectorInPatient.ScalarMultiply( minExtentInPatient ) );
			}

			this._lastValue = new ImmutableCollection<Vector3>( result );

			return this._lastValue;
		}

		protected override bool TryDoComputationInvalidInputs( out ImmutableCollection<Vector3> value )
		{
			value = ImmutableCollection<Vector3>.Empty;
			return true;
		}

		private void SaveSerialNumbers()
		{
			this._stateSerialNumbers = new Dictionary<IState, long>();
			// Inputs holds the references registered through AcceptInput in the constructor.
			foreach ( Reference<IState> reference in this.Inputs )
			{
				this._stateSerialNumbers.Add( reference.RefersTo, reference.RefersTo.SerialNumber );
			}
		}

		/// <summary>
		/// Returns true on first use, or when any input other than the intersection point has
		/// changed. It also returns true when the intersection point changed to a value not within
		/// epsilon of a listed position.
		/// </summary>
		private bool IsRecalculationRequired()
		{
			if ( this._stateSerialNumbers == null || this._lastValue == null )
				return true;

			foreach ( Reference<IState> reference in this.Inputs )
			{
				IState otherState = reference.RefersTo;

				if ( this._stateSerialNumbers[ otherState ] != otherState.SerialNumber )
				{
					if ( otherState == this._intersectionPoint )
					{
						// A point moved onto an existing position keeps the same grid, so the
						// cached list is still correct for it.
						if ( this._lastValue.Contains(
							this._intersectionPoint.Value,
							Helpers.SingleEpsilon ) )
							continue;
						else
							return true;
					}
					return true;
				}
			}

			return false;
		}
	}
}
