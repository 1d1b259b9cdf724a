/*
 * Accepts every message, whatever its source, exactly while the given boolean state is true; the
 * state's value is read again on each call.
 */
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Message
{
    public class IsTrueMessageFilter : IMessageFilter
    {
        private readonly IReadOnlyState<bool> _acceptMessage;


        public IsTrueMessageFilter(IReadOnlyState<bool> acceptMessage)
        {
            PreconditionHelper.CheckNotNull(acceptMessage, "acceptMessage");

            _acceptMessage = acceptMessage;
        }

        public bool AcceptMessage(MessageSource source)
        {
            return _acceptMessage.Value;
        }
    }
}
