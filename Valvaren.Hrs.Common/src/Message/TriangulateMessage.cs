using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using System;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// class to model triangulation messages. A triangulation message
    /// is sent when a 3D point is triangulated with respect to two or more
    /// planes
    /// </summary>
    public class TriangulateMessage : IMainMessage
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="source">the message source</param>
        /// <param name="location">location of the triangulated point in patient space</param>
        /// <exception cref="ArgumentNullException">the source argument is null</exception>
        /// <exception cref="ArgumentNullException">the location argument is null</exception>
        public TriangulateMessage(MessageSource source, PatientSpaceLocation location)
        {
            // Source and location are both required; the point itself needs no further check here.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            Source = source;
            // The location is in patient space, so views with different image planes can each map
            // it onto their own planes.
            Location = location;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        /// <see cref="Framework.Message.MessageSource"/>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// location of the triangulated point in patient space
        /// </summary>
        public PatientSpaceLocation Location { get; private set; }
    }
}
