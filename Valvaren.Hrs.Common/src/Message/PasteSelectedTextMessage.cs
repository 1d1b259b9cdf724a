/*
 * Annotation message that carries text to paste into the given annotation.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class PasteSelectedTextMessage : AnnotationMessage
    {
        public PasteSelectedTextMessage(MessageSource source, Guid annotationId, string pasteText)
            : base(source, annotationId)
        {
            // Null text throws ArgumentNullException, but an empty string is accepted and stored.
            if(pasteText == null)
            {
                throw new ArgumentNullException("pasteText");
            }

            PasteText = pasteText;
        }

        public string PasteText { get; private set; }
    }
}
