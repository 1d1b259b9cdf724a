using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message will ONLY set the zoom field, so the intent of this message is scale up/down
    /// for fitting purpose.
    /// Zoom to Fit message within the view and broadcasts this information to all the other view types.
    /// </summary>
    public class ZoomToFitMessage : IMainMessage
    {
        public ZoomToFitMessage(MessageSource source, Double scaleFactor)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
            // Only the scale is carried; pan is left to other messages. The factor is not
            // range-checked.
            ScaleFactor = scaleFactor;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// Scale factor to fit the image in the view.
        /// </summary>
        public double ScaleFactor { get; private set; }
    }
}
