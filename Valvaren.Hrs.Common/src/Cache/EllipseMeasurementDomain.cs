/*
 * Builds the measurement domain for an ellipse region of interest: a transform plus an integer
 * pixel box that covers the ellipse. The transform starts from Matrix44.Camera at the ellipse
 * centre, using the cross product of the scaled axes and the longer axis. It is shifted within the
 * camera plane by the volume origin's position, then scaled by the volume's voxel size. It is
 * finally combined with a translation so the returned box starts at zero.
 */
using System;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
    public class EllipseMeasurementDomain : SimpleDerivedStateCache<MeasurementDomain>
    {
        private IReadOnlyState<Matrix44> _volumeToPatient;
        private IReadOnlyState<EllipseROI> _ellipse;

        public EllipseMeasurementDomain(IReadOnlyState<Matrix44> volumeToPatient, IReadOnlyState<EllipseROI> ellipseAnnotation)
        {
            _volumeToPatient = volumeToPatient;
            _ellipse = ellipseAnnotation;
            AcceptInput("volumeToPatient", _volumeToPatient);
            AcceptInput("Ellipse", _ellipse);
        }

        protected override MeasurementDomain DoComputation()
        {
            var annotation = _ellipse.Value;

            var across = annotation.AcrossAxis.ScalarMultiply(annotation.AcrossAxisMagnitude);
            var up = annotation.UpAxis.ScalarMultiply(annotation.UpAxisMagnitude);
            // A zero-length axis means a degenerate ellipse. In that case, an identity transform
            // and a 0 by 0 box are returned.
            if (across.IsZero() || up.IsZero())
            {
                return new MeasurementDomain(Matrix44.Identity, new IntegerBounds2(0,0,0,0));
            }

            var camNormal = up.CrossProduct(across);
            // The longer axis becomes the camera's up vector; when the lengths are equal, across
            // is kept.
            var camUp = across;
            if (up.Magnitude() > across.Magnitude())
            {
                camUp = up;
            }

            var cameraTransform = Matrix44.Camera(annotation.Center, camNormal, camUp);

            // Handle volume offset
            var volume2Patient = _volumeToPatient.Value;
            var volumePlaneOriginInPatient = volume2Patient.Transform(new Vector3(0, 0, 0));

            var worldToCamera = cameraTransform.Invert();
            var cameraPatientPlaneOrigin = worldToCamera.Transform(volumePlaneOriginInPatient);
            // Z is dropped, so the translation applied next moves only within the camera plane.
            cameraPatientPlaneOrigin = new Vector3(cameraPatientPlaneOrigin.X, cameraPatientPlaneOrigin.Y, 0);

            var offsetTransform = cameraTransform.Multiply(Matrix44.Translate(cameraPatientPlaneOrigin));

            // Handle volume scale (to get mm --> voxel scale in measurement bitmap
            var reference = new Vector2(1, 0);
            reference = _volumeToPatient.Value.Transform22(reference);

            // The scale is the length of a unit X step under Transform22. For example, a matrix
            // that maps (1,0) to (0.7,0) gives 0.7, and that factor is used on all three axes.
            var volumeVoxelScale = reference.Magnitude();

            var scaleMatrix = Matrix44.Scale(new Vector3(volumeVoxelScale, volumeVoxelScale, volumeVoxelScale));

            offsetTransform = offsetTransform.Multiply(scaleMatrix);

            var cameraCenter = offsetTransform.Invert().Transform(annotation.Center);

            var halfDimensionX = camUp.Magnitude();

            // The box is square, with half its side equal to the longer semi-axis length converted
            // to voxels. For example, 7 at a scale of 0.7 gives 10, so a centre X of 3.5 spans
            // floor(-6.5) = -7 to ceil(13.5) = 14.
            halfDimensionX *= 1.0 / volumeVoxelScale;
            
            var measurementBounds = new IntegerBounds2((int)Math.Floor(cameraCenter.X - halfDimensionX), (int)Math.Ceiling(cameraCenter.X + halfDimensionX), (int)Math.Floor(cameraCenter.Y - halfDimensionX), (int)Math.Ceiling(cameraCenter.Y + halfDimensionX));

            // The transform is combined with a translation by the box's left-top corner, so the
            // returned bounds can start at (0,0).
            var shiftToMakeZero = Matrix44.Translate(new Vector3(measurementBounds.LeftTop, 0));

            return new MeasurementDomain(offsetTransform.Multiply(shiftToMakeZero), new IntegerBounds2(0, measurementBounds.Width, 0, measurementBounds.Height));
        }
    }
}
