/*
 * Message extension that holds only its sender, so its presence on a message is the whole signal.
 * A null source throws.
 */
using System;

using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class ResetViewMessageExtension : IMessageExtension
    {
        public ResetViewMessageExtension(MessageSource source)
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
