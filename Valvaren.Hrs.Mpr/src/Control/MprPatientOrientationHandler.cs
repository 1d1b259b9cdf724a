namespace Valvaren.Hrs.Mpr.Control
{
    using Framework.Control;
    using Helpers;
    using Framework.Message;
    using Framework.Services;
    using Framework.Tools;
    using Framework.Transform;
    using Common.Control;
    using Common.Message;
    using Message;

    /// <summary>
    /// Handles setting patient orientation and zooms to scene fit.
    /// </summary>
    public class MprPatientOrientationHandler
    {
        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;

        private readonly IOrientationMutator _orientationMutator;

        private readonly IZoomToFit _zoomToFit;

        /// <summary>
        /// Initializes a new instance of the <see cref="MprPatientOrientationHandler"/> class.
        /// </summary>
        public MprPatientOrientationHandler(
            IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms,
            IOrientationMutator orientationMutator, 
            IZoomToFit zoomToFit)
        {
            // The checked values are assigned below, so a null argument fails here before any
            // field is set.
            PreconditionHelper.CheckNotNull(registrationTransforms, "registrationTransforms");
            PreconditionHelper.CheckNotNull(orientationMutator, "orientationMutator");
            PreconditionHelper.CheckNotNull(zoomToFit, "zoomToFit");

            _registrationTransforms = registrationTransforms;
            _orientationMutator = orientationMutator;
            _zoomToFit = zoomToFit;
        }

        /// <summary>
        /// Sets the orientation for the patient and to zoom to fit the volume onscreen
        /// </summary>
        public void HandleSetPatientOrientation(SetPatientOrientationMessage message)
        {
            Matrix44 frameOfReferenceRotation;
            // Messages for a frame of reference with no registration to this view are ignored.
            if (_registrationTransforms.Value.TryGetValue(message.FrameOfReferenceId, out frameOfReferenceRotation))
            {
                _orientationMutator.SetOrientation(message.PatientRotation, frameOfReferenceRotation);
                // Zoom runs after the orientation change so the fit is computed for the new
                // orientation.
                _zoomToFit.ZoomToFit();
            }
        }

        /// <summary>
        /// Sets the orientation for the patient only to align it to the anatomical axes
        /// </summary>
        public void HandleVolumeAlignment(VolumeAlignMessage message)
        {
            Matrix44 frameOfReferenceRotation;
            if (_registrationTransforms.Value.TryGetValue(message.FrameOfReferenceId, out frameOfReferenceRotation))
            {
                // Unlike HandleSetPatientOrientation, no zoom to fit follows, so the current zoom
                // and pan are kept.
                _orientationMutator.SetOrientation(message.PatientRotation, frameOfReferenceRotation);
            }
        }
    }
}
