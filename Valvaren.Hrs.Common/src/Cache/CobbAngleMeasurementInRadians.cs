namespace Valvaren.Hrs.Common.Cache
{
    using DomainObjects.Annotations;
    using Framework.Cache;

    /// <summary>
    ///     Provides the <c>Cobb Angle</c> measurement in radians for a <c>CobbAngle</c> annotation.
    /// </summary>
    public class CobbAngleMeasurementInRadians : SimpleDerivedStateCache<double>
    {
        /// <summary>
        /// <see cref="CobbAngle"/> annotation.
        /// </summary>
        private IReadOnlyState<CobbAngle> _annotation;

        /// <summary>
        /// Initializes a new instance of the <see cref="CobbAngleMeasurementInRadians"/> class.
        /// </summary>
        /// <param name="annotation"><see cref="CobbAngle"/> annotation.</param>
        public CobbAngleMeasurementInRadians(IReadOnlyState<CobbAngle> annotation)
        {
            _annotation = annotation;

            this.AcceptInput("Annotation", _annotation);
        }

        /// <summary>
        /// Computes the <c>Cobb angle</c> measurement.
        /// </summary>
        /// <returns>The cobb angle measurement or <c>Double.NaN</c> if the measurement is invalid.</returns>
        protected override double DoComputation()
        {
            var annotation = _annotation.Value;

            // The two vertebral lines
            var cobbLineA = new Line3(annotation.StartA, annotation.EndA);
            // Line A runs from StartA to EndA, and line B from StartB to EndB.
            var cobbLineB = new Line3(annotation.StartB, annotation.EndB);

            // The direction of the vertebral lines
            Vector3 directionA = cobbLineA.Direction;
            Vector3 directionB = cobbLineB.Direction;

            // The cobb angle is invalid if its lines are not suitable for normalization,
            // or if the angle between them is not valid.
            if (!directionA.CanNormalize() || !directionB.CanNormalize() || !directionA.AngleInRadiansIsValid(directionB))
            {
                return double.NaN;
            }

            // The direction between the midpoints of the vertebral lines
            Vector3 directionMidpoints = new Line3(
                directionA.ScalarMultiply(0.5) + cobbLineA.Start,
                directionB.ScalarMultiply(0.5) + cobbLineB.Start)
                .Direction;

            // Two perpendicular vectors
            Vector3 perpendicularA = directionA.CrossProduct(directionMidpoints);
            // Each cross product is the normal of the plane holding that line and the line between
            // the midpoints.
            Vector3 perpendicularB = directionB.CrossProduct(directionMidpoints);

            // The cobb angle is the angle between the vertebral lines
            double cobbAngle = directionA.AngleInRadians(directionB);

            // The angle is modified if perpendicularA and perpendicularB are facing in different directions
            if (perpendicularA.DotProduct(perpendicularB) < 0)
            {
                // Opposite-facing normals mean the lines tilt away from each other across the gap,
                // so the supplement is used. For example, 2.8 radians becomes about 0.34.
                cobbAngle = System.Math.PI - cobbAngle;
            }

            return cobbAngle;
        }
    }
}
