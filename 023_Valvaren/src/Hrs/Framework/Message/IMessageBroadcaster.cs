/*
 * Broadcasts typed main messages to added receivers. CurrentlyBroadcasting reports whether a
 * broadcast is in progress.
 */
namespace Valvaren.Hrs.Framework.Message
{
	public interface IMessageBroadcaster
	{
		void Broadcast<TMainMessage> (TMainMessage mainMessage) where TMainMessage : class, IMainMessage;
		void AddReceiver(IMessageReceiver receiver);
		void RemoveReceiver(IMessageReceiver receiver);
		bool CurrentlyBroadcasting { get; }
	}
}
