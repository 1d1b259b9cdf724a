/*
 * Decides from a message's source whether that message is accepted.
 */
namespace Valvaren.Hrs.Framework.Message
{
	public interface IMessageFilter
	{
		bool AcceptMessage(MessageSource source);
	}
}
