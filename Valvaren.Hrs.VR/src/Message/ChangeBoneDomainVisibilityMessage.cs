/*
 * Message carrying a bone-domain visibility flag and its source; the constructor stores both as
 * passed, with no null check on the source.
 */
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.VR.Message
{
	public class ChangeBoneDomainVisibilityMessage : IMainMessage
	{
		public ChangeBoneDomainVisibilityMessage(MessageSource source, bool isBoneDomainVisible)
		{
			this.Source = source;
			ShowBoneDomainIfVisible = isBoneDomainVisible;
		}

		public bool ShowBoneDomainIfVisible{ get; private set; }
		public MessageSource Source{ get; private set; }
	}
}
