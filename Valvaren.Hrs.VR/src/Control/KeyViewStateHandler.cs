/*
 * Copies the key view state carried by a SetKeyViewStateVRMessage into the view's nine read-write
 * states. Most values are copied straight from the message. The display type and the intensity
 * transform are chosen as a pair by comparing three display types: the current one, the message's,
 * and the source view's. Only those two states are also read; the rest are only written.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Control
{
    /// <summary>
    /// Adapts <see cref="SetKeyViewStateVRMessage"/> messages,
    /// to write its contents to state in a <see cref="View"/>.
    /// </summary>
    public class KeyViewStateHandler
    {
        /// <summary>
        /// Each state is written once per handled message. Only the display type and intensity
        /// transform states are also read, to decide which pair to keep.
        /// </summary>
        private readonly IReadWriteState<Matrix44> _patientRotation;
        private readonly IReadWriteState<Zoom> _zoom;
        private readonly IReadWriteState<Vector3> _imagePan;
        private readonly IReadWriteState<VRDisplayType> _displayType;
        private readonly IReadWriteState<Bounds3> _clippedVolumeBounds;
        private readonly IReadWriteState<bool> _showClippedVolumeBounds;
        private readonly IReadWriteState<bool> _showBodyDomainOnly;
        private readonly IReadWriteState<IntensityTransform> _intensityTransform;
        private readonly IReadWriteState<ImmutableCollection<UserSculptAction>> _sculptDomain;

        /// <summary>
        /// Initializes a new instance of <see cref="KeyViewStateHandler"/>
        /// </summary>
        public KeyViewStateHandler(
            IReadWriteState<Matrix44> patientRotation,
            IReadWriteState<Zoom> zoom,
            IReadWriteState<Vector3> imagePan,
            IReadWriteState<VRDisplayType> displayType,
            IReadWriteState<Bounds3> clippedVolumeBounds,
            IReadWriteState<bool> showClippedVolumeBounds,
            IReadWriteState<bool> showBodyDomainOnly,
            IReadWriteState<IntensityTransform> intensityTransform,
            IReadWriteState<ImmutableCollection<UserSculptAction>> sculptDomain)        
        {
            PreconditionHelper.CheckNotNull(patientRotation, "patientRotation");
            PreconditionHelper.CheckNotNull(zoom, "zoom");
            PreconditionHelper.CheckNotNull(imagePan, "imagePan");
            PreconditionHelper.CheckNotNull(displayType, "displayType");
            PreconditionHelper.CheckNotNull(clippedVolumeBounds, "clippedVolumeBounds");
            PreconditionHelper.CheckNotNull(showClippedVolumeBounds, "showClippedVolumeBounds");
            PreconditionHelper.CheckNotNull(showBodyDomainOnly, "showBodyDomainOnly");
            PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");
            PreconditionHelper.CheckNotNull(sculptDomain, "sculptDomain");

            _patientRotation = patientRotation;
            _zoom = zoom;
            _imagePan = imagePan;
            _displayType = displayType;
            _clippedVolumeBounds = clippedVolumeBounds;
            _showClippedVolumeBounds = showClippedVolumeBounds;
            _showBodyDomainOnly = showBodyDomainOnly;
            _intensityTransform = intensityTransform;
            _sculptDomain = sculptDomain;
        }

        /// <summary>
        /// Handles the <see cref="SetKeyViewStateVRMessage"/> message by copying its contents
        /// to state.
        /// </summary>
        /// <param name="message">The message that needs to be handled.</param>
        public void HandleSetKeyViewState(
            SetKeyViewStateVRMessage message)
        {
            // Defaults: the display type and transform carried by the message, used when neither
            // case below applies, e.g. current A, message B, source A gives B with the message
            // transform.
            VRDisplayType displayType = message.DisplayType;
            IntensityTransform intensityTransform = message.IntensityTransform;

            // The source view already used the message's display type, but this view shows another
            // type, so this view keeps its own pair. E.g. current A, message B, source B stays A
            // with the current transform.
            if (message.SourceViewDisplayType != _displayType.Value &&
                message.SourceViewDisplayType == message.DisplayType)
            {
                displayType = _displayType.Value;
                intensityTransform = _intensityTransform.Value;
            }
            // Excludes the case above, since it needs source and message types to differ. E.g.
            // current B, message B, source A switches to A with the source transform, so the two
            // views swap display types.
            if (message.SourceViewDisplayType != message.DisplayType &&
                _displayType.Value == message.DisplayType)
            {
                displayType = message.SourceViewDisplayType;
                intensityTransform = message.SourceIntensityTransform;
            }

            // The display type and intensity transform written here are always the pair chosen
            // together above. All other values are copied from the message unchanged.
            _displayType.Value = displayType;
            _patientRotation.Value = message.PatientRotation;
            _zoom.Value = message.Zoom;
            _imagePan.Value = message.ImagePan;
            _clippedVolumeBounds.Value = message.ClippedVolumeBounds;
            _showClippedVolumeBounds.Value = message.ShowClippedVolumeBounds;
            _showBodyDomainOnly.Value = message.ShowBodyDomainOnly;
            _intensityTransform.Value = intensityTransform;
            _sculptDomain.Value = message.SculptDomain;        
        }
    }
}
