/*
 * Message that carries its sender and an immutable collection of message extensions. Both are
 * checked with PreconditionHelper.CheckNotNull, whose result is assigned directly, so the check
 * and the store happen in one step.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Message
{
    public class PromoteLinkedStateMessage : IMainMessage
    {
        public PromoteLinkedStateMessage(MessageSource source, ImmutableCollection<IMessageExtension> consolidatedExtensions)
        {
            Source = PreconditionHelper.CheckNotNull(source, "source");
            ConsolidatedExtensions = PreconditionHelper.CheckNotNull(consolidatedExtensions, "consolidatedExtensions");
        }

        public MessageSource Source { get; private set; }

        public ImmutableCollection<IMessageExtension> ConsolidatedExtensions { get; private set; }
    }
}
