/*
 * Argument-free message requesting a redo of a user sculpt action; it carries only its source,
 * which must not be null.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Message
{
	public class RedoUserSculptActionMessage : IMainMessage
	{
		#region Constructors

		public RedoUserSculptActionMessage(MessageSource source)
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
