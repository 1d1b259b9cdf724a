/*
 * Main message holding only its source. A null source throws ArgumentNullException, and Source
 * cannot be reassigned later.
 */
using System;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class RemoveAllRegistrationMessage : IMainMessage
    {
        public RemoveAllRegistrationMessage(MessageSource source)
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
