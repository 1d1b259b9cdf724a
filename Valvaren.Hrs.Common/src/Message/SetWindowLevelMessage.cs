/*
 * Message that carries a sender and a lookup table. A null for either throws
 * ArgumentNullException, so receivers can rely on both being set.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class SetWindowLevelMessage : IMainMessage
    {
        public MessageSource Source { get; private set; }

        public Lut Lut { get; private set; }


        public SetWindowLevelMessage(MessageSource source, Lut lut)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            if (lut == null) { throw new ArgumentNullException("lut"); }

            Source = source;
            Lut = lut;
        }
    }
}
