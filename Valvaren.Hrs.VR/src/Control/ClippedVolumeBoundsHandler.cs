using System.Linq;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Applies the clipping-box messages of a view group to the view's states: the bounds (sent as
    /// patient-space corners or attached to a message in volume space, kept in volume space),
    /// whether they are shown, and a mode's request that overrides the view's own setting.
    /// </summary>
    public class ClippedVolumeBoundsHandler
    {
        private readonly IReadOnlyState<Matrix44> _patientToVolume;
        private readonly IReadWriteState<Bounds3> _clippedVolumeBoundsInVolume;
        private readonly IReadWriteState<bool> _showClippedVolumeBounds;
        private readonly IReadWriteState<bool?> _modeRequestedShowClippedVolumeBounds;

        public ClippedVolumeBoundsHandler(IReadOnlyState<Matrix44> patientToVolume, IReadWriteState<Bounds3> clippedVolumeBoundsInVolume,
            IReadWriteState<bool> showClippedVolumeBounds, IReadWriteState<bool?> modeRequestedShowClippedVolumeBounds)
        {
            _patientToVolume = PreconditionHelper.CheckNotNull(patientToVolume, "patientToVolume");
            _clippedVolumeBoundsInVolume = PreconditionHelper.CheckNotNull(clippedVolumeBoundsInVolume, "clippedVolumeBoundsInVolume");
            _showClippedVolumeBounds = PreconditionHelper.CheckNotNull(showClippedVolumeBounds, "showClippedVolumeBounds");
            _modeRequestedShowClippedVolumeBounds = PreconditionHelper.CheckNotNull(modeRequestedShowClippedVolumeBounds, "modeRequestedShowClippedVolumeBounds");
        }

        public void HandleSetClippedVolumeBounds(SetClippedVolumeBoundsMessage message)
        {
            var patientToVolume = _patientToVolume.Value;
            _clippedVolumeBoundsInVolume.Value = new Bounds3(message.ClippedVolumeBoundsInPatient.Select(corner => patientToVolume.Transform(corner)).ToList());
        }

        /// <summary>
        /// Takes the clipping box (in volume space) a view of the group attached to the message.
        /// </summary>
        public void UpdateClippedVolumeBoundsFromExtensions(IMessage message)
        {
            foreach (var extension in message.Extensions.OfType<ClippedVolumeBoundsExtension>())
            {
                _clippedVolumeBoundsInVolume.Value = extension.ClippedVolumeBoundsInVolume;
            }
        }

        public void HandleVolumeBoundsVisibilityChanged(ChangeClippedVolumeBoundsVisibilityMessage message)
        {
            _showClippedVolumeBounds.Value = message.Visible;
        }

        public void HandleClippedVolumeBoundsVisibilityOverrideChanged(ChangeModeRequestedClippedVolumeBoundsVisibilityMessage message)
        {
            _modeRequestedShowClippedVolumeBounds.Value = message.OverrideValue;
        }
    }
}
