namespace Valvaren.Hrs.Framework.Message
{
	/// <summary>
	/// The core payload of a message, to which extensions can be attached.
	/// </summary>
	public interface IMainMessage
	{
		/// <summary>
		/// Defines what entity sends this main message.
		/// This is checked against message extensions to find unfilled requirements.
		/// </summary>
		MessageSource Source { get; }
	}
}
