/*
 * Immutable message carrying a user sculpt action and the source that raised it. The constructor
 * rejects a null source or action, and both properties are fixed once set.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Message
{
	public class AddUserSculptActionMessage : IMainMessage
	{
		#region Constructors

		public AddUserSculptActionMessage(MessageSource source, UserSculptAction sculptAction)
		{
			PreconditionHelper.CheckNotNull(source, "source");
			PreconditionHelper.CheckNotNull(sculptAction, "sculptAction");
			this.Source = source;
			this.SculptAction = sculptAction;
		}

		#endregion

		#region Properties

		public MessageSource Source { get; private set; }
		public UserSculptAction SculptAction { get; private set; }

		#endregion
	}
}
