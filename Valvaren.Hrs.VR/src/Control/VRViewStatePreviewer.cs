/*
 * Captures the current state of a VR view and attaches it to an outgoing message as a
 * VRViewStateExtension, so that a linked view can initialise from it. Every input is a read-only
 * state handle, read at the moment AddVRViewStateExtension runs. The message source comes from the
 * injected factory, called once per call, and the frame-of-reference id is fixed at construction.
 * Clip bounds are sent as the box corners mapped into patient space rather than as a volume-space
 * box.
 */
using System;
using System.Linq;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.VR.Message;

namespace Valvaren.Hrs.VR.Control
{
    public class VRViewStatePreviewer
    {
        private readonly Func<MessageSource> _createMessageSource;
        private readonly string _frameOfReferenceId;
        private readonly IReadOnlyState<Matrix44> _volumeToPatient;
        private readonly IReadOnlyState<Matrix44> _patientRotation;
        private readonly IReadOnlyState<Zoom> _zoomModeAndScaleFromModeToMonitorPixels;
        private readonly IReadOnlyState<Vector3> _pan;
        private readonly IReadOnlyState<Bounds3> _clippedVolumeBounds;
        private readonly IReadOnlyState<bool> _showClippedVolumeBounds;
        private readonly IReadOnlyState<bool> _showBodyDomainOnly;

        public VRViewStatePreviewer(
            Func<MessageSource> createMessageSource,
            string frameOfReferenceId,
            IReadOnlyState<Matrix44> volumeToPatient,
            IReadOnlyState<Matrix44> patientRotation,
            IReadOnlyState<Zoom> zoomModeAndScaleFromModeToMonitorPixels,
            IReadOnlyState<Vector3> pan, 
            IReadOnlyState<Bounds3> clippedVolumeBounds, 
            IReadOnlyState<bool> showClippedVolumeBounds, 
            IReadOnlyState<bool> showBodyDomainOnly)
        {
            if (createMessageSource == null) 
                throw new ArgumentNullException("createMessageSource");

            // An empty id is rejected as well as a null one, and both raise ArgumentNullException.
            if (string.IsNullOrEmpty(frameOfReferenceId))
                throw new ArgumentNullException("frameOfReferenceId");

            if (volumeToPatient == null)
                throw new ArgumentNullException("volumeToPatient");

            if (patientRotation == null)
                throw new ArgumentNullException("patientRotation");

            if (zoomModeAndScaleFromModeToMonitorPixels == null)
                throw new ArgumentNullException("zoomModeAndScaleFromModeToMonitorPixels");

            if (pan == null)
                throw new ArgumentNullException("pan");

            if (clippedVolumeBounds == null)
                throw new ArgumentNullException("clippedVolumeBounds");

            if (showClippedVolumeBounds == null)
                throw new ArgumentNullException("showClippedVolumeBounds");

            if (showBodyDomainOnly == null)
                throw new ArgumentNullException("showBodyDomainOnly");

            _createMessageSource = createMessageSource;
            _frameOfReferenceId = frameOfReferenceId;
            _volumeToPatient = volumeToPatient;
            _patientRotation = patientRotation;
            _zoomModeAndScaleFromModeToMonitorPixels = zoomModeAndScaleFromModeToMonitorPixels;

            _pan = pan;
            _clippedVolumeBounds = clippedVolumeBounds;
            _showClippedVolumeBounds = showClippedVolumeBounds;
            _showBodyDomainOnly = showBodyDomainOnly;
        }

        public void AddVRViewStateExtension(IMessage message)
        {
            // The matrix is copied to a local, so the lambda captures the value read now rather
            // than the state handle.
            Matrix44 volumeToPatient = _volumeToPatient.Value;
            var clippedVolumeBoundsInPatientSpace = _clippedVolumeBounds.Value.Corners()
                    .Select(c => volumeToPatient.Transform(c));
                    
            // On the receiving side, InitializeUsingViewStates maps these corner points with its
            // own patientToVolume and builds a Bounds3 from the result, while the zoom travels as
            // the separate factor and mode stored by VRViewState.
            message.AddExtension(new VRViewStateExtension(_createMessageSource(), _frameOfReferenceId, new VRViewState(
                _patientRotation.Value,
                _zoomModeAndScaleFromModeToMonitorPixels.Value,
                _pan.Value,
                new ImmutableCollection<Vector3>(clippedVolumeBoundsInPatientSpace),
                _showClippedVolumeBounds.Value,
                _showBodyDomainOnly.Value)));
        }
    }
}
