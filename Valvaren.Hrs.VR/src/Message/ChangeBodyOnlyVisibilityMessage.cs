/*
 * Immutable message asking for the body-only domain to be shown or hidden. A null source throws
 * ArgumentNullException, and the flag is stored as passed.
 */
using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.VR.Message
{
	public class ChangeBodyOnlyVisibilityMessage : IMainMessage
	{
		#region Constructors

		public ChangeBodyOnlyVisibilityMessage(MessageSource source, bool showBodyDomainOnly)
		{
			if (source == null) {
				throw new ArgumentNullException ("source");
			}
			Source = source;
			ShowBodyDomainOnly = showBodyDomainOnly;
		}

		#endregion

		#region Properties

		public bool ShowBodyDomainOnly { get; private set; }
		public MessageSource Source { get; private set; }

		#endregion
	}
}
