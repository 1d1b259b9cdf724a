/*
 * Argument-free message asking for the user sculpt actions to be cleared; it carries only its
 * source, which must not be null.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Message
{
	public class ClearUserSculptActionsMessage : IMainMessage
	{
		#region Constructors

		public ClearUserSculptActionsMessage(MessageSource source)
		{
			PreconditionHelper.CheckNotNull(source, "source");
			this.Source = source;
		}

		#endregion

		#region Properties

		public MessageSource Source { get; private set; }

		#endregion
	}
}
