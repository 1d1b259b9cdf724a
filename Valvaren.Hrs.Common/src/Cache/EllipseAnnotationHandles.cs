/*
 * Produces eight view-space handles for an ellipse-like annotation, laid out as a 3 by 3 grid
 * around its centre with the centre itself left out. The unit up and across axes are scaled by
 * their magnitudes and offset from the patient-space centre. The results are then mapped through
 * the base class's patient-to-view transform.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
    public class EllipseAnnotationHandles<TEllipseAnnotation> : AnnotationHandlesBase where TEllipseAnnotation : IEllipseAnnotation
    {
        private IReadOnlyState<TEllipseAnnotation> _annotation;

        public EllipseAnnotationHandles(IReadOnlyState<TEllipseAnnotation> annotation, IReadOnlyState<Matrix44> patientToViewTransform)
            : base(patientToViewTransform)
        {
            if (annotation == null)
            {
                throw new ArgumentNullException("annotation");
            }

            _annotation = annotation;
            this.AcceptInput("Annotation", _annotation);
        }

        protected override Dictionary<int, Vector3> DoComputation()
        {
            var annotation = _annotation.Value;
            var points = new Dictionary<int, Vector3>();

            Vector3 up = annotation.NormalizedUpAxisInPatient.ScalarMultiply(annotation.UpAxisMagnitude);
            Vector3 across = annotation.NormalizedAcrossAxisInPatient.ScalarMultiply(annotation.AcrossAxisMagnitude);

            // Keys run row by row. Keys 0 to 2 lie on the up side, going from minus to plus
            // across. Keys 3 and 4 lie on the centre row, and keys 5 to 7 on the down side. For
            // example, centre (0,0,0), up (0,2,0) and across (3,0,0) put key 0 at (-3,2,0) before
            // the transform.
            points[0] = PatientToViewTransform.Value.Transform((annotation.CenterInPatient + up) - across);
            points[1] = PatientToViewTransform.Value.Transform((annotation.CenterInPatient + up));
            points[2] = PatientToViewTransform.Value.Transform((annotation.CenterInPatient + up) + across);
            points[3] = PatientToViewTransform.Value.Transform((annotation.CenterInPatient - across));
            points[4] = PatientToViewTransform.Value.Transform((annotation.CenterInPatient + across));
            points[5] = PatientToViewTransform.Value.Transform((annotation.CenterInPatient - up) - across);
            points[6] = PatientToViewTransform.Value.Transform((annotation.CenterInPatient - up));
            points[7] = PatientToViewTransform.Value.Transform((annotation.CenterInPatient - up) + across);

            return points;
        }
    }
}
