/*
 * Message extension pairing a source with an IFrameOfReference. Each is checked in turn, and
 * either one being null throws ArgumentNullException. Both are fixed after construction.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class RemoveAllRegistrationExtension : IMessageExtension
    {
        public RemoveAllRegistrationExtension(MessageSource source, IFrameOfReference frameOfReference)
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
