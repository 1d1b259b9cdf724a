/*
 * Signals that a view was shown and carries only the source that sent it, which cannot be replaced
 * after construction.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using System;

namespace Valvaren.Hrs.Common.Message
{
    public class ViewShownMessage : IMainMessage
    {
        public ViewShownMessage(MessageSource source)
        {
            // A null source is rejected before any assignment.
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }
    }
}
