/*
 * Finds which patient plane (axial, sagittal or coronal) the current view faces most nearly. The
 * view's look direction comes from the view-to-patient matrix. Its unsigned angle to each plane's
 * look direction is computed, and the plane with the smallest angle is returned together with that
 * angle. The matrix is the only registered input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Common.Model;
using System.Collections;
using Valvaren.Hrs.DomainObjects.Primitives;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    public class DerivedNearestOrthogonalPlane : SimpleDerivedStateCache<NearestOrthogonalPlane>
    {
        /// <summary>
        /// Look directions of the three patient planes in patient space; each one is compared in
        /// both of its signs.
        /// </summary>
        private static readonly Vector3 _AxialLookDirection = new Vector3(0, 0, 1);
        private static readonly Vector3 _CoronalLookDirection = new Vector3(0, 1, 0);
        private static readonly Vector3 _SagittalLookDirection = new Vector3(-1, 0, 0);

        private IReadOnlyState<Matrix44> _viewToPatient;

        public DerivedNearestOrthogonalPlane(IReadOnlyState<Matrix44> viewToPatient)
        {
            if (viewToPatient == null)
            {
                throw new ArgumentNullException("viewToPatient");
            }
            _viewToPatient = viewToPatient;
            AcceptInput("ViewToPatient", _viewToPatient);
        }

        protected override NearestOrthogonalPlane DoComputation()
        {
            // We will compute the angle between our normal and the three orthogonal (patient) plane normals (units of radians, 0..PI) of the current view and select the smallest.

            Vector3 looking = TransformSpaceHelpers.GetViewLook(_viewToPatient.Value);
            // Keyed by angle, so the first key is the smallest. An equal angle overwrites the
            // earlier entry, so on a tie coronal wins over sagittal and sagittal over axial. For a
            // look of (0,0,1), axial gets 0 while sagittal and coronal both get PI/2, so the
            // result is Axial with angle 0.
            SortedList<double, Orientation> sortedResult = new SortedList<double, Orientation>(3);

            double angleAxial = ComputeAngleFromPlane(_AxialLookDirection, looking);
            sortedResult[angleAxial] = Orientation.Axial;

            double angleSagittal = ComputeAngleFromPlane(_SagittalLookDirection, looking);
            sortedResult[angleSagittal] = Orientation.Sagittal;

            double angleCoronal = ComputeAngleFromPlane(_CoronalLookDirection, looking);
            sortedResult[angleCoronal] = Orientation.Coronal;

            double minAngle = sortedResult.Keys[0];
            Orientation orientation = sortedResult[minAngle];

            return new NearestOrthogonalPlane(orientation, minAngle);
        }

        protected static double ComputeAngleFromPlane(Vector3 planeLookDirection, Vector3 patientLookDirection)
        {
            double angle;
            try
            {
                // The smaller of the angles to the direction and to its negation is kept, so a
                // view looking the opposite way scores the same. An ArgumentException gives
                // infinity, so that plane loses to any plane whose angle can be computed.
                double dotProd = Math.Abs(planeLookDirection.AngleInRadians(patientLookDirection));
                double dotProdNeg = Math.Abs(planeLookDirection.Negate().AngleInRadians(patientLookDirection));
                angle = Math.Min(dotProd, dotProdNeg);
            }
            catch (ArgumentException)
            {
                angle = Double.PositiveInfinity;
            }
            return angle;
        }
    }
}
