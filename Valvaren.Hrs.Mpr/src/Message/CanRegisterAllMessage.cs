/*
 * Main message that carries only its source. A null source throws ArgumentNullException, and
 * Source cannot change after construction.
 */
using System;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class CanRegisterAllMessage : IMainMessage
    {
        public CanRegisterAllMessage(MessageSource source)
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
