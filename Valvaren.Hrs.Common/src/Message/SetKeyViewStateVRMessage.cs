/*
 * SetKeyViewStateVRMessage carries a VR key view state in three groups. The first is the source
 * view's display type and intensity transform. The second is the camera values: patient rotation,
 * zoom and pan. The third is the appearance values: display type, clipped volume bounds and their
 * visibility flag, a body-domain flag, an intensity transform and sculpt actions.
 * ViewInitializedMessage carries only its sender.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Message
{
    public class SetKeyViewStateVRMessage : IMainMessage
    {
        public SetKeyViewStateVRMessage(MessageSource source, VRDisplayType sourceViewDisplayType, IntensityTransform sourceIntensityTransform, Matrix44 patientRotation,
            Zoom zoom, Vector3 imagePan, VRDisplayType displayType, Bounds3 clippedVolumeBounds, 
            bool showClippedVolumeBounds, bool showBodyDomainOnly, IntensityTransform intensityTransform, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            // The four reference arguments are checked with PreconditionHelper.CheckNotNull. The
            // returned values are ignored, and the parameters themselves are stored below.
            PreconditionHelper.CheckNotNull(source, "source");
            PreconditionHelper.CheckNotNull(sourceIntensityTransform, "sourceIntensityTransform");
            PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");
            PreconditionHelper.CheckNotNull(sculptDomain, "sculptDomain");

            Source = source;
            // The source view's display type and intensity transform are kept next to the target
            // ones, so both states travel in one message.
            SourceViewDisplayType = sourceViewDisplayType;
            SourceIntensityTransform = sourceIntensityTransform;

            PatientRotation = patientRotation;
            Zoom = zoom;
            ImagePan = imagePan;

            DisplayType = displayType;
            // The bounds are stored whatever showClippedVolumeBounds says. The flag is kept
            // separately and does not alter them.
            ClippedVolumeBounds = clippedVolumeBounds;
            ShowClippedVolumeBounds = showClippedVolumeBounds;
            ShowBodyDomainOnly = showBodyDomainOnly;
            IntensityTransform = intensityTransform;
            SculptDomain = sculptDomain;
        }

        #region camera properties

        public MessageSource Source { get; private set; }

        public VRDisplayType SourceViewDisplayType { get; private set; }

        /// <summary>
        /// Unlike the other properties, this one has a public setter, so its value can be replaced
        /// after construction.
        /// </summary>
        public IntensityTransform SourceIntensityTransform { get; set; }
        public Matrix44 PatientRotation { get; private set; }
        public Zoom Zoom { get; private set; }
        public Vector3 ImagePan { get; private set; }
        #endregion

        #region appearance properties

        public VRDisplayType DisplayType { get; private set; }
        public Bounds3 ClippedVolumeBounds { get; private set; }
        public bool ShowClippedVolumeBounds { get; private set; }
        public bool ShowBodyDomainOnly { get; private set; }
        public IntensityTransform IntensityTransform { get; private set; }
        public ImmutableCollection<UserSculptAction> SculptDomain { get; private set; }
        #endregion
    }

    public class ViewInitializedMessage : IMainMessage
    {
        public ViewInitializedMessage(MessageSource source)
        {
            // Here the result of CheckNotNull is assigned directly, so the check and the store
            // happen in one step.
            Source = PreconditionHelper.CheckNotNull(source, "source");
        }

        public MessageSource Source { get; private set; }
    }
}
