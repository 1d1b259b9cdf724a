/*
 * Annotation message that carries a patient-space displacement for the annotation. It has the same
 * shape as MoveAnnotationCalloutMessage and differs from it only in type.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class MoveAnnotationMessage : AnnotationMessage
    {
        public MoveAnnotationMessage(MessageSource source, Guid annotationId, Vector3 locationDeltaInPatient)
            : base(source, annotationId)
        {
            LocationDeltaInPatient = locationDeltaInPatient;
        }

        public Vector3 LocationDeltaInPatient { get; private set; }
    }
}
