using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message sets the annotation that has the focus.
    /// </summary>
    public class SetFocusedAnnotationMessage : IMainMessage
    {
        /// <summary>
        /// Create a new SetFocusedAnnotationMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="annotationId">Identifier of the focused annotation</param>
        public SetFocusedAnnotationMessage(MessageSource source, Guid annotationId)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
            // The id is not checked, so Guid.Empty is passed on unchanged; it is not an annotation
            // message, only a main message.
            AnnotationId = annotationId;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// Gets the identifier of the focused annotation.
        /// </summary>
        public Guid AnnotationId { get; private set; }
    }
}
