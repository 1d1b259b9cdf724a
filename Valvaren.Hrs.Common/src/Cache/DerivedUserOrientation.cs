/*
 * Works out how a plane orientation differs from the standard one. It compares the labels the
 * provider gives for the plane with the provider's standard labels for the same plane. The plane
 * is built from the inverse of the plane-to-patient matrix, with an origin and 100×100 size that
 * do not depend on any input. The four label positions are matched against eight fixed patterns,
 * each giving a rotation of 0, 90, 180 or 270 plus two flags. Any other arrangement throws
 * NotSupportedException. Recomputation happens only when the plane orientation changes.
 */
#region Using directives

using System;

using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.DomainObjects.Artifacts;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class DerivedUserOrientation : SimpleDerivedStateCache<UserOrientationInfo>
	{
		#region Definitions

		/// <summary>
		/// Not registered as a cache input, so changes inside the provider do not trigger
		/// recomputation.
		/// </summary>
		private IPatientOrientationLabelsProvider _labelsProvider;
		private IReadOnlyState<Matrix44> _planeOrientation;

		#endregion

		public DerivedUserOrientation( IPatientOrientationLabelsProvider labelsProvider, IReadOnlyState<Matrix44> planeOrientation )
		{
			if ( labelsProvider == null )
				throw new ArgumentNullException( "labelsProvider" );

			if ( planeOrientation == null )
				throw new ArgumentNullException( "planeOrientation" );

			this._labelsProvider = labelsProvider;
			this._planeOrientation = planeOrientation;

			this.AcceptInput( "planeOrientation", this._planeOrientation );
		}

		protected override UserOrientationInfo DoComputation()
		{
			Matrix44 planeToPatient = this._planeOrientation.Value;
			// The plane axes are taken through the inverse, patient-to-plane, matrix.
			Matrix44 patientToPlane = planeToPatient.Invert();
			AnnotationPlane annotationPlane = new AnnotationPlane(
				patientToPlane.Transform33( TransformSpaceHelpers.ViewAcross ),
				this._planeOrientation.Value.Invert().Transform33( TransformSpaceHelpers.ViewDown ),
				new Vector3(),
				new Size2(100, 100));

			var standardLabels = this._labelsProvider.GetStandardLabels( annotationPlane );
			var actualLabels = this._labelsProvider.GetLabels( annotationPlane );

			// Only the Label values are compared; all other members of each label are ignored.
			if ( standardLabels.Left.Label == actualLabels.Left.Label
				&& standardLabels.Top.Label == actualLabels.Top.Label
				&& standardLabels.Right.Label == actualLabels.Right.Label
				&& standardLabels.Bottom.Label == actualLabels.Bottom.Label )
			{
				return new UserOrientationInfo();
			}
			else if ( standardLabels.Left.Label == actualLabels.Bottom.Label // not confusion: the left label appears to the bottom after the rotation
				   && standardLabels.Top.Label == actualLabels.Left.Label
				   && standardLabels.Right.Label == actualLabels.Top.Label
				   && standardLabels.Bottom.Label == actualLabels.Right.Label )
			{
				// Each standard label has moved one side counterclockwise (left to bottom, top to
				// left, right to top, bottom to right).
				return new UserOrientationInfo( InitialRotation.Ninety, false, false );
			}
			else if ( standardLabels.Left.Label == actualLabels.Right.Label
				   && standardLabels.Top.Label == actualLabels.Bottom.Label
				   && standardLabels.Right.Label == actualLabels.Left.Label
				   && standardLabels.Bottom.Label == actualLabels.Top.Label )
			{
				// Every standard label sits on the opposite side.
				return new UserOrientationInfo( InitialRotation.OneHundredAndEighty, false, false );
			}
			else if ( standardLabels.Left.Label == actualLabels.Top.Label
				   && standardLabels.Top.Label == actualLabels.Right.Label
				   && standardLabels.Right.Label == actualLabels.Bottom.Label
				   && standardLabels.Bottom.Label == actualLabels.Left.Label )
			{
				// Each standard label has moved one side clockwise (left to top, top to right).
				return new UserOrientationInfo( InitialRotation.TwoHundredAndSeventy, false, false );
			}
			else if ( standardLabels.Left.Label == actualLabels.Left.Label
				   && standardLabels.Top.Label == actualLabels.Bottom.Label
				   && standardLabels.Right.Label == actualLabels.Right.Label
				   && standardLabels.Bottom.Label == actualLabels.Top.Label )
			{
				// Left and right are in place and top and bottom are swapped, which gives rotation
				// Zero with the first flag set.
				return new UserOrientationInfo( InitialRotation.Zero, true, false );
			}
			else if ( standardLabels.Left.Label == actualLabels.Top.Label
				   && standardLabels.Top.Label == actualLabels.Left.Label
				   && standardLabels.Right.Label == actualLabels.Bottom.Label
				   && standardLabels.Bottom.Label == actualLabels.Right.Label )
			{
				// Labels are swapped across the diagonal (left with top, right with bottom), which
				// gives Ninety with the first flag set.
				return new UserOrientationInfo( InitialRotation.Ninety, true, false );
			}
			else if ( standardLabels.Left.Label == actualLabels.Right.Label
				   && standardLabels.Top.Label == actualLabels.Top.Label
				   && standardLabels.Right.Label == actualLabels.Left.Label
				   && standardLabels.Bottom.Label == actualLabels.Bottom.Label )
			{
				// Left and right are swapped and top and bottom are in place, which gives rotation
				// Zero with the second flag set.
				return new UserOrientationInfo( InitialRotation.Zero, false, true );
			}
			else if ( standardLabels.Left.Label == actualLabels.Bottom.Label
				   && standardLabels.Top.Label == actualLabels.Right.Label
				   && standardLabels.Right.Label == actualLabels.Top.Label
				   && standardLabels.Bottom.Label == actualLabels.Left.Label )
			{
				// Labels are swapped across the other diagonal (left with bottom, top with right),
				// which gives Ninety with the second flag set.
				return new UserOrientationInfo( InitialRotation.Ninety, false, true );
			}

			// Reached for any arrangement other than the eight above, so the exception surfaces
			// from the cache computation.
			throw new NotSupportedException( "The defined initial orientation is not supported." );
		}
	}
}
