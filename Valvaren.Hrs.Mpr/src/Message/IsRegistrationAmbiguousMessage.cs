/*
 * Main message holding only its source. A null source throws ArgumentNullException, and Source is
 * fixed once constructed.
 */
using System;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class IsRegistrationAmbiguousMessage : IMainMessage
    {
        public IsRegistrationAmbiguousMessage(MessageSource source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            Source = source;
        }

        public MessageSource Source { get; private set; }
    }
}
