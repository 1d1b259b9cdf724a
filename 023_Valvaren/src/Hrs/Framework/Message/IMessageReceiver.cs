using System;

namespace Valvaren.Hrs.Framework.Message
{
	public interface IMessageReceiver
	{
		/// <summary>
		/// This gets called when a message is virgin (no one handled it yet)
		/// Can be called after receiving that same message later on
		/// </summary>
		void PreviewMessage<TMainMessage>(Message<TMainMessage> message) where TMainMessage : class, IMainMessage;
		/// <summary>
		/// Called to deliver a message for handling, after any preview.
		/// </summary>
		void ReceiveMessage<TMainMessage>(Message<TMainMessage> message) where TMainMessage : class, IMainMessage;
		/// <summary>
		/// Identifies the clinical logic the receiver belongs to.
		/// </summary>
		Guid ClinicalLogicId { get; }
	}
}
