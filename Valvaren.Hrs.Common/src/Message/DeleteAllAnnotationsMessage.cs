/*
 * Message that carries only its sender, so its type alone signals the delete-all request. The
 * source must be non-null.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class DeleteAllAnnotationsMessage : IMainMessage
    {
        public DeleteAllAnnotationsMessage(MessageSource source)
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
