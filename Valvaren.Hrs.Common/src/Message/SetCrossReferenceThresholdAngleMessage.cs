using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Sets the cross reference thershold angle
    /// </summary>
    public class SetCrossReferenceThresholdAngleMessage : IMainMessage
    {
        /// <summary>
        /// Create a new SetCrossReferenceThresholdAngleMessage.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="angle">Angle to set in message</param>
        public SetCrossReferenceThresholdAngleMessage(MessageSource source, double angle)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Source = source;
            // The angle is stored without a range check; negative and NaN values pass through
            // unchanged.
            ThresholdAngle = angle;
        }

        #region IMessage Members

        /// <summary>
        /// Gets the message source associated with this message
        /// <see cref="Framework.Message.MessageSource"/>
        /// </summary>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// Threshold angle of reference frame of the view instance,
        /// which triggers change the slice location
        /// </summary>
        public double ThresholdAngle { get; private set; }

        #endregion IMessage Members
    }
}
