using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Message extension telling whether the sending view is active.
    /// </summary>
    public class ViewActiveMessageExtension : IMessageExtension
    {
        /// <summary>
        /// The source must be non-null; the flag is stored as it is.
        /// </summary>
        public ViewActiveMessageExtension(MessageSource source, bool isViewActive)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
            IsViewActive = isViewActive;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// True when the sending view is active.
        /// </summary>
        public bool IsViewActive { get; private set; }
    }
}
