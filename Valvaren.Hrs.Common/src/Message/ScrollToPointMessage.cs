using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
	//
	// Summary:
	//     Scroll message with point of interest.
	public class ScrollToPointMessage : SetPointOfInterestMessage
	{
		//
		// Summary:
		//     Initializes a new instance of the Valvaren.Hrs.Common.Message.ScrollToPointMessage class.
		//
		// Parameters:
		//   source:
		//     message source
		//
		//   pointOfInterest:
		//     point of interest
		//
		//   frameOfReference:
		//     Frame of reference
		public ScrollToPointMessage(MessageSource source, Vector3 pointOfInterest, IFrameOfReference frameOfReference)
			: base(source, pointOfInterest, frameOfReference)
		{
		}
	}
}
