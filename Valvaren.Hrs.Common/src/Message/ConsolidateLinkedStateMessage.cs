using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Asks the linked views to take on one common state again (after a change that only one view made, such as a flip or rotation).
    /// </summary>
    public class ConsolidateLinkedStateMessage : IMainMessage
    {
        public ConsolidateLinkedStateMessage(MessageSource source)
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
