/*
 * Annotation message for cutting an annotation's selected text. It adds no data to
 * AnnotationMessage.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class CutSelectedTextMessage : AnnotationMessage
    {
        public CutSelectedTextMessage(MessageSource source, Guid annotationId)
            : base(source, annotationId)
        {
        }
    }
}
