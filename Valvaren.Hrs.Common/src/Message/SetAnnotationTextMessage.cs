using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message indicates the new text in an annotation.
    /// </summary>
    public class SetAnnotationTextMessage : AnnotationMessage
    {
        /// <summary>
        /// construct a new SetAnnotationTextMessage
        /// </summary>
        /// <param name="source">The message source</param>
        /// <param name="annotationId">Identifier of the annotation</param>
        /// <param name="newText">Set the text on the annotation.</param>
        /// <exception cref="ArgumentNullException">
        /// If the newText is null.</exception>
        public SetAnnotationTextMessage(MessageSource source, Guid annotationId, string newText) :
            base(source, annotationId)
        {
            // Null is rejected but an empty string is accepted, so clearing the text is sent as an
            // empty string.
            if (newText == null)
                throw new ArgumentNullException("newText");

            // Replaces the whole annotation text rather than describing an edit.
            NewText = newText;
        }

        /// <summary>
        /// gets the text changes made to the annotation.
        /// </summary>
        public string NewText { get; private set; }
    }
}
