/*
 * An immutable snapshot of one VR view's presentation: rotation, zoom, pan, clip bounds and two
 * display flags. VRViewStatePreviewer builds it, and VRViewInitializationHandler reads it when
 * another view initialises. The properties are set only in the constructor.
 */
using Valvaren.Hrs.Common.Control;

namespace Valvaren.Hrs.VR.Control
{
    public class VRViewState : IViewState
    {
        public VRViewState(
            Matrix44 patientRotation,
            Zoom zoom,
            Vector3 pan,
            ImmutableCollection<Vector3> clippedVolumeBounds,
            bool showClippedVolumeBounds,
            bool showBodyDomainOnly)
        {
            PatientRotation = patientRotation;
            // The Zoom value is split into its factor and its mode, so a receiver needs both to
            // restore the same zoom.
            ZoomModeToMonitorPixels = zoom.Factor;
            ZoomMode = zoom.Mode;
            Pan = pan;
            ClippedVolumeBounds = clippedVolumeBounds;
            ShowClippedVolumeBounds = showClippedVolumeBounds;
            ShowBodyDomainOnly = showBodyDomainOnly;
        }

        public Matrix44 PatientRotation { get; private set; }
        public double ZoomModeToMonitorPixels { get; private set; }
        public ZoomMode ZoomMode { get; private set; }
        public Vector3 Pan { get; private set; }
        /// <summary>
        /// Holds points rather than a Bounds3. The previewer fills it with the clip box corners,
        /// already mapped with volumeToPatient.
        /// </summary>
        public ImmutableCollection<Vector3> ClippedVolumeBounds { get; private set; }
        public bool ShowClippedVolumeBounds { get; private set; }
        public bool ShowBodyDomainOnly { get; private set; }
    }
}
