/*
 * Applies patient-orientation messages to a view through three injected mutators. Both handlers
 * clear the scroll-to-point location and then set the orientation from the message's
 * PatientRotation, passing Matrix44.Identity as the second argument. Only the switch handler then
 * calls ZoomToFit, so a SetPatientOrientationMessage keeps the current zoom while a
 * SwitchToPatientOrientationMessage refits the view.
 */
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.VR.Control
{
    public class VRPatientOrientationHandler
    {
        private readonly IOrientationMutator _orientationMutator;
        private readonly IScrollToPointLocationMutator _scrollToPointMutator;
        private readonly IZoomToFit _zoomToFit;

        public VRPatientOrientationHandler(IOrientationMutator orientationMutator, IScrollToPointLocationMutator scrollToPointMutator, IZoomToFit zoomToFit)
        {
            // Preconditions
            PreconditionHelper.CheckNotNull(orientationMutator, "orientationMutator");
            PreconditionHelper.CheckNotNull(scrollToPointMutator, "scrollToPointMutator");
            PreconditionHelper.CheckNotNull(zoomToFit, "zoomToFit");

            _orientationMutator = orientationMutator;
            _scrollToPointMutator = scrollToPointMutator;
            _zoomToFit = zoomToFit;
        }

        public void HandleSetPatientOrientation(SetPatientOrientationMessage message)
        {
            _scrollToPointMutator.ClearScrollToPointLocation();
            _orientationMutator.SetOrientation(message.PatientRotation, Matrix44.Identity);
        }

        /// <summary>
        /// Handles the message type that VROrientationOverlay broadcasts for its orientation tools.
        /// ZoomToFit runs last, after the new orientation has been set.
        /// </summary>
        public void HandleSwitchPatientOrientation(SwitchToPatientOrientationMessage message)
        {
            _scrollToPointMutator.ClearScrollToPointLocation();
            _orientationMutator.SetOrientation(message.PatientRotation, Matrix44.Identity);
            _zoomToFit.ZoomToFit();
        }
    }
}
