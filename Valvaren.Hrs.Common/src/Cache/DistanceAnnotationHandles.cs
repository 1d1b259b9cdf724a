/*
 * Produces the two handles of a distance annotation in view space. Key 0 is the start point and
 * key 1 is the end point. Each is mapped through the patient-to-view transform held by the base
 * class.
 */
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Cache
{
    public class DistanceAnnotationHandles : AnnotationHandlesBase
    {
        private IReadOnlyState<Distance> _annotation;

        public DistanceAnnotationHandles(IReadOnlyState<Distance> annotation, IReadOnlyState<Matrix44> patientToViewTransform)
            : base(patientToViewTransform)
        {
            _annotation = annotation;
            this.AcceptInput("Annotation", _annotation);
        }

        protected override Dictionary<int, Vector3> DoComputation()
        {
            var annotation = _annotation.Value;
            var points = new Dictionary<int, Vector3>();

            points[0] = PatientToViewTransform.Value.Transform(annotation.Start);
            points[1] = PatientToViewTransform.Value.Transform(annotation.End);

            return points;
        }
    }
}
