using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// The measurement domain of a point analysis: one voxel-sized pixel whose centre is the
    /// point, so MeasurementData samples the volume value at the point.
    /// </summary>
    public class PointMeasurementDomain : SimpleDerivedStateCache<MeasurementDomain>
    {
        private readonly IReadOnlyState<Matrix44> _volumeToPatient;
        private readonly IReadOnlyState<PointAnalysis> _point;

        public PointMeasurementDomain(IReadOnlyState<Matrix44> volumeToPatient, IReadOnlyState<PointAnalysis> pointAnnotation)
        {
            _volumeToPatient = volumeToPatient;
            _point = pointAnnotation;
            AcceptInput("VolumeToPatient", _volumeToPatient);
            AcceptInput("Point", _point);
        }

        protected override MeasurementDomain DoComputation()
        {
            // The patient length of one volume unit along x is the pixel size, as for the ellipse.
            double voxelSize = _volumeToPatient.Value.Transform22(new Vector2(1, 0)).Magnitude();
            var pixelCornerInPatient = _point.Value.Point - new Vector3(voxelSize / 2, voxelSize / 2, 0);
            var measurementToPatient = Matrix44.Translate(pixelCornerInPatient).Multiply(Matrix44.Scale(new Vector3(voxelSize, voxelSize, voxelSize)));
            return new MeasurementDomain(measurementToPatient, new IntegerBounds2(0, 1, 0, 1));
        }
    }
}
