/*
 * Derives the view's look direction in patient space from the view-to-patient matrix. It keeps
 * returning the previously stored vector while the new direction differs from it by less than
 * epsilon in angle, so tiny matrix changes do not yield a new value.
 */
#region Using directives

using System;

using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedViewDirection : SimpleDerivedStateCache<Vector3>
	{
		#region Definitions

		private IReadOnlyState<Matrix44> _viewToPatient;
		/// <summary>
		/// Starts as the zero vector, which cannot be normalised, so the first computation always
		/// stores the new direction.
		/// </summary>
		private Vector3 _lastViewDirection = new Vector3( 0, 0, 0 );

		#endregion

		public DerivedViewDirection( IReadOnlyState<Matrix44> viewToPatient )
		{
			if ( viewToPatient == null )
				throw new ArgumentNullException( "viewToPatient" );

			this._viewToPatient = viewToPatient;

			this.AcceptInput( "ViewToPatient", this._viewToPatient );
		}

		protected override Vector3 DoComputation()
		{
			Vector3 viewDirection = TransformSpaceHelpers.GetViewLook( this._viewToPatient.Value );

			// Only the angle is compared, so a new vector pointing the same way but with a
			// different length still returns the old one.
			if ( this._lastViewDirection.CanNormalize() && viewDirection.AngleInRadians( this._lastViewDirection ) < Helpers.SingleEpsilon )
				return this._lastViewDirection;

			this._lastViewDirection = viewDirection;
			return this._lastViewDirection;
		}
	}
}
