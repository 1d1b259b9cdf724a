using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Message extension carrying the zoom of the sending view.
    /// </summary>
    public class ZoomMessageExtension : IMessageExtension
    {
        /// <summary>
        /// The zoom is stored as given.
        /// </summary>
        public ZoomMessageExtension(MessageSource source, Zoom zoom)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
            Zoom = zoom;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// Zoom of the sending view.
        /// </summary>
        public Zoom Zoom { get; private set; }
    }

}
