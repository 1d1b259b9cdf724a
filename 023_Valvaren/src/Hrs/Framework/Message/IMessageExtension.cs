/*
 * An extension attached to a message, tagged with its sending source.
 */
namespace Valvaren.Hrs.Framework.Message
{
	public interface IMessageExtension
	{
		MessageSource Source { get; }
	}
}
