/*
 * Produces the patient orientation labels for a view by describing the view as an annotation plane
 * in patient space and passing that plane to the labels provider. The view-to-patient matrix
 * supplies the plane's across and down directions and its origin. The view size in pixels supplies
 * the plane's extent. The provider is not registered as a cache input, so only a change of matrix
 * or view size triggers recomputation.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
#region Using directives

using System;

using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.DomainObjects.Artifacts;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedPatientOrientationLabels : SimpleDerivedStateCache<PatientOrientationLabels>
	{
		#region Definitions

		private IPatientOrientationLabelsProvider _labelsProvider;
		private IReadOnlyState<Matrix44> _viewToPatient;
		private IReadOnlyState<IntegerSize2> _viewSize;

		#endregion

		public DerivedPatientOrientationLabels( IPatientOrientationLabelsProvider labelsProvider, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<IntegerSize2> viewSize )
		{
			if ( labelsProvider == null )
				throw new ArgumentNullException( "labelsProvider" );

			if ( viewToPatient == null )
				throw new ArgumentNullException( "viewToPatient" );

			if ( viewSize == null )
				throw new ArgumentNullException( "viewSize" );

			this._labelsProvider = labelsProvider;
			this._viewToPatient = viewToPatient;
			this._viewSize = viewSize;

			this.AcceptInput( "ViewToPatient", this._viewToPatient );
			this.AcceptInput( "ViewSize", this._viewSize );
		}

		protected override PatientOrientationLabels DoComputation()
		{
			Matrix44 viewToPatient = this._viewToPatient.Value;
			AnnotationPlane annotationPlane =
				new AnnotationPlane(
					viewToPatient.Transform33( TransformSpaceHelpers.ViewAcross ),
				  viewToPatient.Transform33( TransformSpaceHelpers.ViewDown ),
					viewToPatient.Transform( new Vector3( 0, 0, 0 ) ),
					new Size2( this._viewSize.Value.Width, this._viewSize.Value.Height ) );
			return this._labelsProvider.GetLabels( annotationPlane );
		}

		/// <summary>
		/// When any input is invalid, an empty label set is returned and reported as a usable value
		/// instead of failing the computation.
		/// </summary>
		protected override bool TryDoComputationInvalidInputs( out PatientOrientationLabels value )
		{
			value = new PatientOrientationLabels();
			return true;
		}
	}
}
