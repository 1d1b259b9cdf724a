/*
 * Main message holding only its source. The source is checked with PreconditionHelper before it is
 * stored and cannot change afterwards.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
namespace Valvaren.Hrs.Mpr.Message
{
    public class RegisterAllMessage : IMainMessage
    {
        public RegisterAllMessage(MessageSource source)
        {
            PreconditionHelper.CheckNotNull(source, "source");
            Source = source;
        }

        public MessageSource Source { get; private set; }
    }
}
