/*
 * Main message pairing a source with an IFrameOfReference. Both are required and throw
 * ArgumentNullException when null. Neither can change after construction because the setters are
 * private.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class RemoveActiveSeriesRegistrationMessage : IMainMessage
    {
        public RemoveActiveSeriesRegistrationMessage(MessageSource source, IFrameOfReference frameOfReference)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (frameOfReference == null)
            {
                throw new ArgumentNullException("frameOfReference");
            }

            Source = source;
            FrameOfReference = frameOfReference;
        }

        public MessageSource Source { get; private set; }
        public IFrameOfReference FrameOfReference { get; private set; }
    }
}
