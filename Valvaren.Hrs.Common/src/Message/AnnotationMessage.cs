using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// The base of the messages that change one annotation, named by its id.
    /// </summary>
    public abstract class AnnotationMessage : IMainMessage
    {
        protected AnnotationMessage(MessageSource source, Guid annotationId)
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
