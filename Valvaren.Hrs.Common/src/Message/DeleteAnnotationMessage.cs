/*
 * Message that names one annotation by Guid for deletion and is tagged with its sender. A null
 * source throws. The id is stored unchecked, so Guid.Empty is accepted.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class DeleteAnnotationMessage : IMainMessage
    {
        public DeleteAnnotationMessage(MessageSource source, Guid annotationId)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Source = source;
            AnnotationId = annotationId;
        }

        public MessageSource Source { get; private set; }

        public Guid AnnotationId { get; private set; }
    }
}
