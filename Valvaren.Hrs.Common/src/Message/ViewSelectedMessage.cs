using System;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Message indicates that the user has selected the view
    /// </summary>
    public class ViewSelectedMessage : IMainMessage
    {
        public ViewSelectedMessage(MessageSource source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Carries no data besides its source; the type alone signals the selection.
            Source = source;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }
    }
}
