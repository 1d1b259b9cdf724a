/*
 * Message that carries only its sender. The source is checked with PreconditionHelper.CheckNotNull
 * before it is stored, and the returned value is ignored.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Message
{
    public class RotationInitiatedMessage : IMainMessage
    {
        public RotationInitiatedMessage(MessageSource source)
        {
            PreconditionHelper.CheckNotNull(source, "source");

            Source = source;
        }

        public MessageSource Source { get; private set; }
    }
}
