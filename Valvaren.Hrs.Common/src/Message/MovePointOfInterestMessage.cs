/*
 * Declares a message type that holds exactly the same point, frame and source data as its base
 * message, adding no members.
 */
namespace Valvaren.Hrs.Common.Message
{
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.Framework.Message;

    public class MovePointOfInterestMessage : SetPointOfInterestMessage
    {
        /// <summary>
        /// Hands all three arguments unchanged to the base constructor and stores nothing itself.
        /// </summary>
        public MovePointOfInterestMessage(MessageSource source, Vector3 pointOfInterest, IFrameOfReference frameOfReference) : base(source, pointOfInterest, frameOfReference)
        {
        }
    }
}
