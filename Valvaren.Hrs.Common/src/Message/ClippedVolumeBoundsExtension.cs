/*
 * Message extension that pairs a sender with a Bounds3 value. The constructor requires a non-null
 * source but stores the bounds exactly as given, with no validation.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
    public class ClippedVolumeBoundsExtension : IMessageExtension
    {
        public ClippedVolumeBoundsExtension(MessageSource source, Bounds3 clippedVolumeBoundsInVolume)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Source = source;
            ClippedVolumeBoundsInVolume = clippedVolumeBoundsInVolume;
        }

        public MessageSource Source { get; private set; }
        public Bounds3 ClippedVolumeBoundsInVolume { get; private set; }
    }
}
