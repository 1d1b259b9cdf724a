using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Message indicating the view has become hidden.
    /// </summary>
    public class ViewHiddenMessage : IMainMessage
    {
        public ViewHiddenMessage(MessageSource source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Carries no data besides its source; the message type alone signals that the view is
            // hidden.
            Source = source;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }
    }
}
