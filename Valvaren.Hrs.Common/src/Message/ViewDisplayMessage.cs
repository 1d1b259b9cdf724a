using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Message telling whether a view is showing data.
    /// </summary>
    public class ViewDisplayMessage : IMainMessage
    {
        /// <summary>
        /// Create a new ViewDisplayMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="dataShown">true if the view shows data</param>
        public ViewDisplayMessage(MessageSource source, bool dataShown)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
            DataShown = dataShown;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// True when the view shows data, false when it is empty.
        /// </summary>
        public bool DataShown { get; private set; }
    }

}
