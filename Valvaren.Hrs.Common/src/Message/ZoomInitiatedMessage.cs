using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// A zoom of the view has begun; the zoom state changes follow.
    /// </summary>
    public class ZoomInitiatedMessage : IMainMessage
    {
        public ZoomInitiatedMessage(MessageSource source)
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
