/*
 * Message tagged with its sender and a frame of reference id. Both are required before the message
 * can be built.
 */
using System;

using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class ResetViewMessage : IMainMessage
    {
        public ResetViewMessage(MessageSource source, string frameOfReferenceId)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // IsNullOrEmpty rejects an empty id as well as null, with ArgumentNullException in
            // both cases. SwitchToPatientOrientationMessage, by contrast, rejects only null.
            if (String.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }

            Source = source;
            FrameOfReferenceId = frameOfReferenceId;
        }

        public MessageSource Source { get; private set; }
        public string FrameOfReferenceId { get; private set; }
    }
}
