using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// class to model the distribution of a slice change message among views in the same group
    /// </summary>
    public class LinkedScrollMessage : IMainMessage
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="source">the message source</param>
        /// <param name="linkedScrollLocation">the linked slice location</param>
        /// <exception cref="ArgumentNullException">the source must be non-null</exception>
        /// <exception cref="ArgumentNullException">the linkedScrollLocation must be non-null</exception>
        public LinkedScrollMessage(MessageSource source, PatientSpacePlane linkedScrollLocation)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (linkedScrollLocation == null)
            {
                throw new ArgumentNullException("linkedScrollLocation");
            }

            // Both arguments are checked before either is stored, so a failed constructor leaves
            // no partly built message.
            Source = source;
            // The plane is stored as passed, so a change the caller makes to it later is seen by
            // every receiver.
            ScrollPlane = linkedScrollLocation;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        /// <see cref="Framework.Message.MessageSource"/>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// the linked scroll location representing a transformation in patient space
        /// </summary>
        public PatientSpacePlane ScrollPlane { get; private set; }
    }
}
