using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message indicates that the annotation has been edited
    /// interactively by the user.
    /// </summary>
    public class SetAnnotationBeingEditedMessage : AnnotationMessage
    {
        /// <summary>
        /// construct a new SetAnnotationBeingEditedMessage
        /// </summary>
        /// <param name="source">the message source</param>
        /// <param name="annotationId">the identifier of the annotation</param>
        /// <param name="beingEdited">boolean indicating if the annotation is being edited</param>
        public SetAnnotationBeingEditedMessage(MessageSource source, Guid annotationId, bool beingEdited) :
            base(source, annotationId)
        {
            // The same message type carries both the start and the end of an edit; receivers must
            // read the flag.
            BeingEdited = beingEdited;
        }

        /// <summary>
        /// determines if the annotation is being edited
        /// </summary>
        public bool BeingEdited { get; private set; }

    }
}
