using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Message to request volume information for a given frame of reference.
    /// </summary>
    public class SurveyMessage : IMainMessage
    {
        /// <summary>
        /// Create a new SurveyMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="frameOfReference">Message frame of reference</param>
        /// <exception cref="ArgumentNullException">if source is null</exception>
        /// <exception cref="ArgumentNullException">if frameOfReference is null</exception>
        public SurveyMessage(MessageSource source, IFrameOfReference frameOfReference)
        {
            // Both arguments are required, so receivers may read FrameOfReference without a null
            // check.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (frameOfReference == null)
            {
                throw new ArgumentNullException("frameOfReference");
            }

            Source = source;
            // Receivers answer with volume information for this frame of reference.
            FrameOfReference = frameOfReference;
        }

        #region IMainMessage Members

        /// <summary>
        ///  Gets the MessageSource associated with this message.
        /// <see cref="Framework.Message.MessageSource"/>
        /// </summary>
        public MessageSource Source
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the volume information.
        /// </summary>
        public IFrameOfReference FrameOfReference
        {
            get;
            private set;
        }

        #endregion IMainMessage Members
    }
}
