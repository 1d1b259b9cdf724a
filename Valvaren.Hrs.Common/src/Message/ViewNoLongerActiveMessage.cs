using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Sent when a photoview goes inactive
    /// </summary>
    public class ViewNoLongerActiveMessage : IMainMessage
    {
        public ViewNoLongerActiveMessage(MessageSource source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Carries no data besides its source.
            Source = source;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }
    }
}
