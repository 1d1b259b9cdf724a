/*
 * Carries a collection of clipped volume bounds points in patient space, tagged with the message
 * source. The constructor rejects a null source or a null collection, and the private setters keep
 * both values fixed afterwards.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class SetClippedVolumeBoundsMessage : IMainMessage
    {
        public SetClippedVolumeBoundsMessage(MessageSource source, ImmutableCollection<Vector3> clippedVolumeBoundsInPatient)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // An empty collection passes this check, because no count or content is enforced here.
            if (clippedVolumeBoundsInPatient == null)
            {
                throw new ArgumentNullException("clippedVolumeBoundsInPatient");
            }

            Source = source;
            ClippedVolumeBoundsInPatient = clippedVolumeBoundsInPatient;
        }

        /// <summary>
        /// Gets the MessageSource for this message.
        /// </summary>
        public MessageSource Source { get; private set; }

        public ImmutableCollection<Vector3> ClippedVolumeBoundsInPatient { get; private set; }
    }
}
