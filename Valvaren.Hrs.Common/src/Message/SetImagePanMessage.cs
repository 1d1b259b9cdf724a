using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// This message sets on manipulated Pan along the XY image.
    /// </summary>
    public class SetImagePanMessage : IMainMessage
    {
        /// <summary>
        /// The source must be non-null; the pan vector is taken as it is.
        /// </summary>
        public SetImagePanMessage(MessageSource source, Vector2 imagePan)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
            ImagePan = imagePan;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source
        {
            get;
            private set;
        }

        /// <summary>
        /// Pan offset in the image plane.
        /// </summary>
        public Vector2 ImagePan
        {
            get;
            private set;
        }
    }
}
