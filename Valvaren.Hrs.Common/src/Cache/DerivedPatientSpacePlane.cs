using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// The view's plane in its frame of reference's patient space (the scroll location other views
    /// follow); invalid while the view cuts no plane through the volume.
    /// </summary>
    public class DerivedPatientSpacePlane : SimpleDerivedStateCache<PatientSpacePlane>
    {
        private readonly IFrameOfReference _frameOfReference;
        private readonly IReadOnlyState<AnnotationPlane?> _viewPlane;

        public DerivedPatientSpacePlane(IFrameOfReference frameOfReference, IReadOnlyState<AnnotationPlane?> viewPlane)
        {
            _frameOfReference = PreconditionHelper.CheckNotNull(frameOfReference, "frameOfReference");
            _viewPlane = PreconditionHelper.CheckNotNull(viewPlane, "viewPlane");
            AcceptInput("ViewPlane", _viewPlane);
        }

        protected override bool TryDoComputation(out PatientSpacePlane value)
        {
            var plane = _viewPlane.Value;
            value = plane.HasValue ? new PatientSpacePlane(_frameOfReference, plane.Value, null) : null;
            return value != null;
        }
    }
}
