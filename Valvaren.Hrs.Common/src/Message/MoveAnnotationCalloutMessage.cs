/*
 * Annotation message that carries a patient-space displacement for an annotation's callout. The
 * vector is stored unchecked, and AnnotationMessage holds the source and id.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class MoveAnnotationCalloutMessage : AnnotationMessage
    {
        public MoveAnnotationCalloutMessage(MessageSource source, Guid annotationId, Vector3 locationDeltaInPatient)
            : base(source, annotationId)
        {
            LocationDeltaInPatient = locationDeltaInPatient;
        }

        public Vector3 LocationDeltaInPatient { get; private set; }
    }
}
