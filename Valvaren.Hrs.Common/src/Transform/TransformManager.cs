using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Common.Transform
{
    /// <summary>
    /// Base of the volume view transform managers (MPR, SPR, VR): holds the patient orientation and
    /// the point of interest the views rotate about; the subclasses build the transforms between
    /// the spaces of their view from them.
    /// </summary>
    public abstract class TransformManager : ITransformManager
    {
        private readonly IReadWriteState<Matrix44> _orientation;
        private readonly IReadWriteState<Vector3> _pointOfInterest;

        protected TransformManager(IReadWriteState<Matrix44> orientation, IReadWriteState<Vector3> pointOfInterest)
        {
            PreconditionHelper.CheckNotNull(orientation, "orientation");
            PreconditionHelper.CheckNotNull(pointOfInterest, "pointOfInterest");
            _orientation = orientation;
            _pointOfInterest = pointOfInterest;
        }

        /// <summary>
        /// Turns a transform given in view space into the patient rotation it stands for: the view
        /// transform is conjugated into patient space through the patient-to-view transform, and
        /// only its rotation is kept.
        /// </summary>
        public static Matrix44 ComputePatientRotation(Matrix44 viewTransform, Matrix44 patientToView)
        {
            return Matrix44.ConnectSpaces(patientToView, viewTransform, patientToView.Invert()).RotationElements();
        }

        public IReadWriteState<Matrix44> Orientation
        {
            get { return _orientation; }
        }

        public IReadWriteState<Vector3> PointOfInterest
        {
            get { return _pointOfInterest; }
        }

        public abstract IReadWriteState<int> ImageErosionInRelativeToViewZoomMode { get; }

        public abstract IReadOnlyState<IntegerSize2> ViewDimensions { get; }

        public abstract ITransforms Transforms { get; }
    }
}
