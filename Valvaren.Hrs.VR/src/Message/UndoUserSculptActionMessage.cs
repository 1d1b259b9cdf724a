/*
 * Argument-free message requesting an undo of a user sculpt action; it carries only its source,
 * which must not be null.
 */
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Message
{
	public class UndoUserSculptActionMessage : IMainMessage
	{
		#region Constructors

		public UndoUserSculptActionMessage(MessageSource source)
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
