/*
 * Resets a volume-rendered view: it turns on display of the clipped volume bounds and sets those
 * bounds back to the whole volume's bounds in volume space, read from the current volume
 * properties.
 */
using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Control
{
    public class VRResetViewHandler
    {
        private readonly IReadWriteState<bool> _showClippedVolumeBounds;
        private readonly IReadOnlyState<VolumeProperties> _volumeProperties;
        private readonly IReadWriteState<Bounds3> _clippedVolumeBounds;

        public VRResetViewHandler(
            IReadWriteState<bool> showClippedVolumeBounds, 
            IReadOnlyState<VolumeProperties> volumeProperties,
            IReadWriteState<Bounds3> clippedVolumeBounds
            )
        {
            if ( showClippedVolumeBounds == null )
                throw new ArgumentNullException("showClippedVolumeBounds");
            if ( volumeProperties == null )
                throw new ArgumentNullException("volumeProperties");
            if ( clippedVolumeBounds == null )
                throw new ArgumentNullException("clippedVolumeBounds");
            _showClippedVolumeBounds = showClippedVolumeBounds;
            _volumeProperties = volumeProperties;
            _clippedVolumeBounds = clippedVolumeBounds;
        }

        /// <summary>
        /// The message argument is never read, so every reset request writes the same two values
        /// and repeating it changes nothing. The bounds are copied from the volume properties at
        /// call time, so later changes to the volume reach the clipped bounds only on the next
        /// reset.
        /// </summary>
        public void HandleResetVRView(ResetViewMessage message)
        {
            _showClippedVolumeBounds.Value = true;
            _clippedVolumeBounds.Value = _volumeProperties.Value.VolumeBoundsInVolumeSpace;
        }
    }
}
