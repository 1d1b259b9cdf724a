using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// A scroll of the view has begun (a drag or a step); annotation editing in the view ends.
    /// </summary>
    public class ScrollInitiatedMessage : IMainMessage
    {
        public ScrollInitiatedMessage(MessageSource source)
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
