using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.VR.Control;

namespace Valvaren.Hrs.VR.Transform
{
    /// <summary>
    /// Mutates the state of a VR view based on state of a linked &lt;see cref="VRViewControl"/&gt;,
    /// using a combination of mutators.
    /// </summary>
    public class VRLinkedStateMutator : ILinkedStateMutator
    {
        private readonly IOrientationMutator _orientationMutator;
        private readonly IPanMutator _imagePanMutator;
        private readonly IZoomModeAndFactorAboutPointMutator _zoomMutator;

        /// <summary>
        /// Initializes a new instance of the <see cref="VRLinkedStateMutator"/> class.
        /// </summary>
        /// <param name="orientationMutator">The orientation mutator.</param>
        /// <param name="imagePanMutator">The image pan mutator.</param>
        /// <param name="zoomMutator">The zoom mutator.</param>
        public VRLinkedStateMutator(IOrientationMutator orientationMutator, IPanMutator imagePanMutator, IZoomModeAndFactorAboutPointMutator zoomMutator)
        {
            PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            PreconditionHelper.CheckNotNull(imagePanMutator, "imagePanMutator");
            PreconditionHelper.CheckNotNull(orientationMutator, "orientationMutator");

            _zoomMutator = zoomMutator;
            _imagePanMutator = imagePanMutator;
            _orientationMutator = orientationMutator;
        }

        /// <summary>
        /// Mutates this view using state derived from the linked &lt;see cref="VRViewControl"/&gt;
        /// </summary>
        /// <param name="viewState">View state used to mutate this view's gantry, image pan, zoom and frame of reference</param>
        /// <param name="transform">Frame of reference transform</param>
        public void UpdateFromLinkedView(IViewState viewState, Matrix44 transform)
        {
            // A view state of any other type is silently ignored, so linking a VR view to a non-VR
            // view leaves this view unchanged rather than failing.
            var controlState = viewState as VRViewState;
            if (controlState != null)
            {
                // Orientation is applied first and pan and zoom afterwards; each mutator writes
                // its own state, so the order only matters if those states feed one another.
                _orientationMutator.SetOrientation(controlState.PatientRotation,transform);
                _imagePanMutator.SetImagePan(controlState.Pan);
                // The zoom is applied with no anchor point and an identity transform, so only the
                // zoom mode and factor are copied from the linked view, not the point it zoomed
                // about.
                _zoomMutator.SetZoomAboutPoint(
                    new Zoom(controlState.ZoomModeToMonitorPixels, controlState.ZoomMode),
                    null, Matrix44.Identity);
            }
        }
    }
}
