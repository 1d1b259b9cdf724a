/*
 * Handles the triangulate tool on a view: when a press starts, the pointer position is mapped into
 * patient space and broadcast as a TriangulateMessage tied to the view's frame of reference. If
 * triangulation mode was off at that moment, the zoom is also set to twice the current
 * image-to-monitor scale factor.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Common.Control
{
    public class TriangulateOverlay : Overlay
    {
        private readonly IReadOnlyState<bool> _triangulationMode;
        private readonly IReadOnlyState<Matrix44> _viewToPatient;
        private readonly IReadOnlyState<double> _zoomScaleFactorFromImageMMToMonitorMM;
        private readonly IZoomImageToViewMutator _zoomMutator;
        private readonly IFrameOfReference _frameOfReference;
        /// <summary>
        /// A single static tool array, shared by every instance and handed to the base constructor.
        /// </summary>
        private static readonly Tool[] _Tools = { CommonTools.Triangulate }; 

        public TriangulateOverlay(IReadOnlyState<bool> triangulationMode, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<double> zoomScaleFactorFromImageMMToMonitorMM, 
            IZoomImageToViewMutator zoomMutator, IFrameOfReference frameOfReference) : base(_Tools)
        {
            // All five dependencies are required, and the checks run before any field is assigned.
            PreconditionHelper.CheckNotNull(triangulationMode, "triangulationMode");
            PreconditionHelper.CheckNotNull(viewToPatient, "viewToPatient");
            PreconditionHelper.CheckNotNull(zoomScaleFactorFromImageMMToMonitorMM, "zoomScaleFactorFromImageMMToMonitorMM");
            PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            PreconditionHelper.CheckNotNull(frameOfReference, "frameOfReference");
            _viewToPatient = viewToPatient;
            _triangulationMode = triangulationMode;
            _zoomScaleFactorFromImageMMToMonitorMM = zoomScaleFactorFromImageMMToMonitorMM;
            _zoomMutator = zoomMutator;
            _frameOfReference = frameOfReference;
            // Of the stored states, only the view-to-patient matrix is registered through
            // AcceptInput.
            AcceptInput("ViewToPatient", _viewToPatient);
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);

            // The 2D pointer point is widened to Vector3 so that the 4x4 matrix can map it into
            // patient coordinates.
            var p = _viewToPatient.Value.Transform((Vector3)inputEvent.Point);
            // The mode is read before the broadcast, so the zoom decision uses the mode as it was
            // at the moment of the press.
            var currentMode = _triangulationMode.Value;

            MessageBroadcaster.Instance.Broadcast(new TriangulateMessage(CreateMessageSource(), new PatientSpaceLocation(_frameOfReference, p)));

            // automatically zoom to 200%
            if (!currentMode)
            {
                // Doubles the current factor instead of setting an absolute value; for example,
                // 1.5 becomes 3.0.
                _zoomMutator.SetZoom(_zoomScaleFactorFromImageMMToMonitorMM.Value * 2.0);
            }
        }
    }
}
