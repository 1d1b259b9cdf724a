/*
 * Immutable message carrying a new bone-domain opacity. Only the source is checked for null; the
 * opacity is stored as given, with no range enforced here.
 */
using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.VR.Message
{
	public class SetBoneDomainOpacityMessage : IMainMessage
	{
		#region Constructors

		public SetBoneDomainOpacityMessage(MessageSource source, double boneDomainOpacity)
		{
			if (source == null) {
				throw new ArgumentNullException ("source");
			}
			Source = source;
			BoneDomainOpacity = boneDomainOpacity;
		}

		#endregion

		#region Properties

		public MessageSource Source { get; private set; }
		public double BoneDomainOpacity { get; private set; }

		#endregion
	}
}
