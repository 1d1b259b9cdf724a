/*
 * Abstract base for point-of-interest messages. It stores the sender and combines the raw point
 * with its frame of reference into a PatientSpaceLocation.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
   public abstract class SetPointOfInterestMessage : IMainMessage
   {
      protected SetPointOfInterestMessage(MessageSource source, Vector3 pointOfInterest, IFrameOfReference frameOfReference)
      {
         if (source == null) { throw new ArgumentNullException("source"); }
         if (frameOfReference == null) { throw new ArgumentNullException("frameOfReference"); }

         Source = source;
         // The point is exposed only through PatientSpaceLocation, together with its frame.
         // Because a null frame throws above, a derived message cannot carry a point without a
         // frame.
         PatientSpaceLocation = new PatientSpaceLocation(frameOfReference, pointOfInterest);
      }

      public MessageSource Source { get; private set; }
      public PatientSpaceLocation PatientSpaceLocation { get; private set; }
   }
}
