using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message indicates the change of the end of an annotation.
    /// </summary>
    public class SetAnnotationEndMessage : AnnotationMessage
    {
        /// <summary>
        /// construct a new SetAnnotationEndMessage
        /// </summary>
        /// <param name="source">The message source</param>
        /// <param name="annotationId">Identifier of the annotation</param>
        /// <param name="end">New location for the end of the annotation</param>
        public SetAnnotationEndMessage(MessageSource source, Guid annotationId, Vector3 end) :
            base(source, annotationId)
        {
            // Only the end point is carried; the start of the annotation is sent separately in a
            // SetAnnotationStartMessage.
            End = end;
        }

        /// <summary>
        /// gets new end 
        /// </summary>
        public Vector3 End { get; private set; }

    }
}
