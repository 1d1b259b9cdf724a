/*
 * Attaches the current clipped-volume bounds to a message as an extension, together with a message
 * source produced by the supplied delegate.
 */
using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control
{
    public class ClippedVolumeBoundsPreviewer
    {
        private readonly Func<MessageSource> _messageSourceDelegate;
        private readonly IReadOnlyState<Bounds3> _clippedVolumeBoundsInVolume;

        /// <summary>
        /// Both arguments are checked for null here, so AttachClippedVolumeBoundsExtension uses
        /// them without further checks.
        /// </summary>
        public ClippedVolumeBoundsPreviewer(Func<MessageSource> messageSourceDelegate, IReadOnlyState<Bounds3> clippedVolumeBoundsInVolume)
        {
            if (messageSourceDelegate == null)
            {
                throw new ArgumentNullException("messageSourceDelegate");
            }
            if (clippedVolumeBoundsInVolume == null)
            {
                throw new ArgumentNullException("clippedVolumeBoundsInVolume");
            }
            _messageSourceDelegate = messageSourceDelegate;
            _clippedVolumeBoundsInVolume = clippedVolumeBoundsInVolume;
        }

        public void AttachClippedVolumeBoundsExtension(IMessage message)
        {
            // The delegate is invoked and the bounds state is read on each call, so every message
            // carries the values current at that moment.
            message.AddExtension(new ClippedVolumeBoundsExtension(_messageSourceDelegate(), _clippedVolumeBoundsInVolume.Value));
        }
    }
}
