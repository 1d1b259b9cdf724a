using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message indicates the change of the location of an annotation.
    /// </summary>
    public class SetAnnotationStartMessage : AnnotationMessage
    {
        /// <summary>
        /// construct a new SetAnnotationStartMessage
        /// </summary>
        /// <param name="source">The message source</param>
        /// <param name="annotationId">Identifier of the annotation</param>
        /// <param name="start">New start location</param>
        public SetAnnotationStartMessage(MessageSource source, Guid annotationId, Vector3 start) :
            base(source, annotationId)
        {
            // Only the start point is carried; the end is sent separately in a
            // SetAnnotationEndMessage.
            Start = start;
        }

        /// <summary>
        /// gets new start 
        /// </summary>
        public Vector3 Start { get; private set; }

    }
}
