/*
 * Classifies the angle reported by a nearest-orthogonal-plane state into three bands. Up to 0.1
 * degrees is orthogonal, up to 15 degrees is part oblique, and anything larger is full oblique.
 * Both limits are stored in radians.
 */
using System;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
    public class DerivedObliqueIndicator : SimpleDerivedStateCache<ObliqueIndicator>
    {
        private static readonly double _Tolerance = Helpers.DegreesToRadians(0.1);
        private static readonly double _ObliqueAngleBoundary = Helpers.DegreesToRadians(15);

        private IReadOnlyState<NearestOrthogonalPlane> _nearestOrthogonalPlane;

        public DerivedObliqueIndicator(IReadOnlyState<NearestOrthogonalPlane> nearestOrthogonalPlane)
        {
            if (nearestOrthogonalPlane == null)
            {
                throw new ArgumentNullException("nearestOrthogonalPlane");
            }

            _nearestOrthogonalPlane = nearestOrthogonalPlane;
            this.AcceptInput("NearestOrthogonalPlane", _nearestOrthogonalPlane);
        }

        protected override ObliqueIndicator DoComputation()
        {
            NearestOrthogonalPlane nearestPlane = _nearestOrthogonalPlane.Value;
            // Both limits are inclusive: exactly 0.1 degrees is still orthogonal, and exactly 15
            // degrees is still part oblique.
            if (nearestPlane.AngleFromPlane <= _Tolerance)
            {
                return ObliqueIndicator.Orthogonal;
            }

            if (_nearestOrthogonalPlane.Value.AngleFromPlane <= _ObliqueAngleBoundary)
            {
                return ObliqueIndicator.PartOblique;
            }

            return ObliqueIndicator.FullOblique;
        }
    }
}
