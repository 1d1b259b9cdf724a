/*
 * Message that carries only its sender, so its type alone signals the request to drop the
 * annotation in progress. A null source throws.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class DeleteInProgressAnnotationMessage : IMainMessage
    {
        public DeleteInProgressAnnotationMessage(MessageSource source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Source = source;
        }

        public MessageSource Source { get; private set; }
    }
}
