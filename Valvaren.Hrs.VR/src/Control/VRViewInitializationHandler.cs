/*
 * Brings a VR view's shared states to a starting point when the view is initialised or reset.
 * HandleViewInitialize first applies an optional policy extension, which resets rotation,
 * clipping, zoom and window level and may also reset the intensity transform and sculpt actions.
 * It then copies state from another view's VRViewStateExtension if the message carries one that
 * the filter accepts. HandleResetView runs the full reset. All data lives in the injected
 * read-only and read-write state handles shared with the view; this class holds nothing else
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.VR.Message;
using Valvaren.Hrs.Common;

namespace Valvaren.Hrs.VR.Control
{
    public class VRViewInitializationHandler
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(VRViewInitializationHandler));

        private readonly IMessageFilter _thisGroupNotThisViewFilter;
        private readonly IVolume3d _volume;

        private readonly IReadOnlyState<VRDisplayType> _displayType;
        private readonly IReadOnlyState<Modality> _modality;
        private readonly IReadOnlyState<bool> _useDefaultIntensityTransform;
        private readonly IReadOnlyState<Matrix44> _patientToVolume;

        private readonly ICrossReferencePlanesMutator _crossReferencePlanesMutator;
        private readonly IScrollToPointLocationMutator _scrollToPointMutator;
        private readonly IUserSculptMutator _userSculptMutator;
        private readonly IReadWriteState<Matrix44> _patientRotation;
        private readonly IReadWriteState<WindowLevel> _windowLevel;
        private readonly IReadWriteState<IntensityTransform> _intensityTransform;
        private readonly IReadWriteState<KeyValuePair<string, PresetAltKey>?> _intensityTransformPresetKey;
        private readonly IReadOnlyState<VolumeProperties> _volumeProperties;
        private readonly IReadWriteState<Bounds3> _clippedVolumeBounds;
        private readonly IReadWriteState<bool> _showClippedVolumeBounds;
        private readonly IReadWriteState<bool> _showBodyDomainOnly;

        private readonly IReadWriteState<PatientSpaceLocation> _thisGroupScrollToPointLocation;

        private readonly ILinkedStateMutator _linkedStateMutator;
        private readonly IZoomToFit _zoomToFit;

        public VRViewInitializationHandler(
            IMessageFilter thisGroupNotThisViewFilter,
            IVolume3d volume,

            ILinkedStateMutator linkedStateMutator,
            ICrossReferencePlanesMutator crossReferencePlanesMutator,
            IScrollToPointLocationMutator scrollToPointMutator,
            IUserSculptMutator userSculptMutator,

            IReadOnlyState<VRDisplayType> displayType,
            IReadOnlyState<Modality> modality,
            IReadOnlyState<bool> useDefaultIntensityTransform,
            IReadOnlyState<Matrix44> patientToVolume,

            IReadWriteState<Matrix44> patientRotation,
            IReadWriteState<WindowLevel> windowLevel,
            IReadWriteState<IntensityTransform> intensityTransform,
            IReadWriteState<KeyValuePair<string, PresetAltKey>?> intensityTransformPresetKey,
            IReadOnlyState<VolumeProperties> volumeProperties,
            IReadWriteState<Bounds3> clippedVolumeBounds,
            IReadWriteState<bool> showClippedVolumeBounds,
            IReadWriteState<bool> showBodyDomainOnly,
            IReadWriteState<PatientSpaceLocation> thisGroupScrollToPointLocation,
            IZoomToFit zoomToFit)
        {
            // Preconditions
            PreconditionHelper.CheckNotNull(thisGroupNotThisViewFilter, "thisGroupFilter");

            PreconditionHelper.CheckNotNull(volume, "volume");


            PreconditionHelper.CheckNotNull(linkedStateMutator, "linkedStateMutator");
            PreconditionHelper.CheckNotNull(crossReferencePlanesMutator, "crossReferencePlanesMutator");
            PreconditionHelper.CheckNotNull(scrollToPointMutator, "scrollToPointMutator");
            PreconditionHelper.CheckNotNull(userSculptMutator, "userSculptMutator");

            PreconditionHelper.CheckNotNull(displayType, "displayType");
            PreconditionHelper.CheckNotNull(modality, "modality");
            PreconditionHelper.CheckNotNull(useDefaultIntensityTransform, "useDefaultIntensityTransform");
            PreconditionHelper.CheckNotNull(patientToVolume, "patientToVolume");

            PreconditionHelper.CheckNotNull(patientRotation, "patientRotation");
            PreconditionHelper.CheckNotNull(windowLevel, "windowLevel");
            PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");
            PreconditionHelper.CheckNotNull(intensityTransformPresetKey, "intensityTransformPresetKey");
            PreconditionHelper.CheckNotNull(volumeProperties, "volumeProperties");
            PreconditionHelper.CheckNotNull(clippedVolumeBounds, "clippedVolumeBounds");
            PreconditionHelper.CheckNotNull(showClippedVolumeBounds, "showClippedVolumeBounds");
            PreconditionHelper.CheckNotNull(showBodyDomainOnly, "showBodyDomainOnly");

            PreconditionHelper.CheckNotNull(thisGroupScrollToPointLocation, "thisGroupScrollToPointLocation");

            PreconditionHelper.CheckNotNull(zoomToFit, "zoomToFit");

            _thisGroupNotThisViewFilter = thisGroupNotThisViewFilter;
            _volume = volume;

            _displayType = displayType;
            _modality = modality;
            _useDefaultIntensityTransform = useDefaultIntensityTransform;
            _patientToVolume = patientToVolume;

            _crossReferencePlanesMutator = crossReferencePlanesMutator;
            _scrollToPointMutator = scrollToPointMutator;
            _userSculptMutator = userSculptMutator;
            _linkedStateMutator = linkedStateMutator;

            _patientRotation = patientRotation;
            _windowLevel = windowLevel;
            _intensityTransform = intensityTransform;
            _intensityTransformPresetKey = intensityTransformPresetKey;
            _volumeProperties = volumeProperties;
            _clippedVolumeBounds = clippedVolumeBounds;
            _showClippedVolumeBounds = showClippedVolumeBounds;
            _showBodyDomainOnly = showBodyDomainOnly;

            _thisGroupScrollToPointLocation = thisGroupScrollToPointLocation;

            _zoomToFit = zoomToFit;
        }

        /// <summary>
        /// Order matters here: the policy runs before the view states, because
        /// InitializeUsingViewStates overwrites the linked state, both display flags and the clip
        /// bounds, which the policy reset may have just set.
        /// </summary>
        public void HandleViewInitialize(Framework.Message.Message<ViewInitializeMessage> message)
        {
            _Log.InfoFormat(CultureInfo.InvariantCulture, "ViewInitialize {0} view (id {1}, group {2})", 
                message.MainMessage.Source.ViewType, 
                message.MainMessage.Source.Id,
                message.MainMessage.Source.ViewLinkId.UniqueGroupId);
            
            _Log.Debug(message);


            // Initialize view extensions
            var policyMessage = message.Extensions.OfType<PolicyMessageExtension>().SingleOrDefault();
            // SingleOrDefault throws if more than one PolicyMessageExtension is attached. With
            // none, the policy step is skipped and only a linked view state, if any, is applied.
            if (policyMessage != null)
            {
                _Log.InfoFormat(CultureInfo.InvariantCulture, " - Apply Policy: {0}", policyMessage.PolicyId);
                ApplyPolicy(policyMessage);
            }

            InitializeUsingViewStates(message);
        }

        /// <summary>
        /// Clears the cross-reference planes and the scroll-to-point location, then always resets
        /// everything, including the intensity transform and sculpt actions.
        /// </summary>
        public void HandleResetView()
        {
            _crossReferencePlanesMutator.ClearCrossReferencePlanes();
            _scrollToPointMutator.ClearScrollToPointLocation();

            ResetView(true);
        }

        /// <summary>
        /// Maps the policy id to a reset. ShowWholeVolume always resets everything, and the three
        /// show-only policies do so only when the current transform counts as a default.
        /// ApplyDisplayProtocol skips the rotation and bounds-visibility steps. Any other id throws
        /// InvalidOperationException.
        /// </summary>
        private void ApplyPolicy(PolicyMessageExtension policy)
        {
            _Log.InfoFormat(CultureInfo.InvariantCulture, " - Apply Policy: {0} (using {1})", policy.PolicyId, policy.GetType());

            // Check for image-specific default transform because we may come from sculpt/clip presentation type
            bool isDefaultPreset = 
                _useDefaultIntensityTransform.Value || // Show brain policy
                _intensityTransform.Value == null || 
                _intensityTransform.Value == ViewContextVR.DefaultIntensityTransform;

            // Example: arriving with ShowClipOnly while a user-chosen transform is active, with
            // the default flag false and the transform neither null nor the VR default, gives
            // isDefaultPreset false. ResetView(false) then keeps that transform and the sculpt
            // actions, but still resets rotation, clip bounds, zoom and window level.
            switch (policy.PolicyId)
            {
                case PolicyId.ShowWholeVolume:
                    ResetView(true);
                    break;

                case PolicyId.ShowBodyDomainOnly: // Show Brain
                case PolicyId.ShowSculptOnly:
                case PolicyId.ShowClipOnly:
                    ResetView(isDefaultPreset);
                    break;

                case PolicyId.ApplyDisplayProtocol:
                    ResetViewOnApplyDisplayProtocol(isDefaultPreset);
                    break;

                default:
                    throw new InvalidOperationException("Unsupported policy for view initialization: " + policy.PolicyId);
            }
        }

        /// <summary>
        /// A full reset sets the anterior rotation and makes the clipped bounds visible, then runs
        /// the steps it shares with display-protocol application.
        /// </summary>
        private void ResetView(bool resetEverything)
        {
            _patientRotation.Value = PlaneOrientation.AnteriorOrientation;
            _showClippedVolumeBounds.Value = true;

            ResetViewOnApplyDisplayProtocol(resetEverything);
        }

        /// <summary>
        /// Clears this group's scroll-to-point location and restores the clip bounds to the whole
        /// volume in volume space. When asked, it also restores the default intensity transform and
        /// drops all sculpt actions together with their undo and redo history. Body-domain-only
        /// display is then turned on and the view zoomed to fit. The window level is replaced only
        /// when both a reference image and its default LUT exist; otherwise it is left as it was.
        /// </summary>
        private void ResetViewOnApplyDisplayProtocol(bool resetEverything)
        {
            _thisGroupScrollToPointLocation.Value = null;
            _clippedVolumeBounds.Value = _volumeProperties.Value.VolumeBoundsInVolumeSpace;

            if (resetEverything)
            {
                SetDefaultIntensityTransform();
                _userSculptMutator.ClearUserSculptActions();
            }

            _showBodyDomainOnly.Value = true;
            _zoomToFit.ZoomToFit();

            if (_volume.RefImage != null && _volume.RefImage.DefaultLut != null)
            {
                _windowLevel.Value = CreateWindowLevel(_volume.RefImage.DefaultLut);
            }
        }

        private void SetDefaultIntensityTransform()
        {
            // Looks up the default preset from the volume's bone-segmentation setting, the display
            // type and the modality. The transform and its preset key are written together so that
            // the key describes the transform now in use.
            var state = DefaultPresets.GetDefaultPreset(_volume.DoBoneSegmentation, _displayType.Value, _modality.Value);

            _intensityTransform.Value = state.Value;
            _intensityTransformPresetKey.Value = state.Key;
   
        }

        private static WindowLevel CreateWindowLevel(Lut lut)
        {
            return new WindowLevel(lut.Window, lut.Level);
        }

        /// <summary>
        /// Only the first extension the filter accepts is used. With none, whatever the policy set
        /// or the view already held stays unchanged.
        /// </summary>
        private void InitializeUsingViewStates(IMessage message)
        {
            // Filter VRViewStateExtension's - admit only those from different view and same link group
            var viewStateExtension =
                message.Extensions.OfType<VRViewStateExtension>()
                    .FirstOrDefault(
                        ex => _thisGroupNotThisViewFilter.AcceptMessage(ex.Source));


            if (viewStateExtension != null)
            {
                VRViewState viewState = viewStateExtension.CurrentState;

                // The linked state is updated with an identity matrix before the display flags and
                // clip bounds are copied from the same snapshot.
                _linkedStateMutator.UpdateFromLinkedView(viewState, Matrix44.Identity);

                _showClippedVolumeBounds.Value = viewState.ShowClippedVolumeBounds;
                _showBodyDomainOnly.Value = viewState.ShowBodyDomainOnly;

                // The matrix is read once into a local so the lambda maps every point with the
                // same value, and ToList runs the mapping immediately. The points are the corner
                // list sent by the other view's VRViewStatePreviewer, and a Bounds3 is built from
                // them after mapping.
                Matrix44 patientToVolume = _patientToVolume.Value;
                var clippedVolumeBoundsInPatientSpace =
                    viewState.ClippedVolumeBounds
                        .Select(c => patientToVolume.Transform(c)).ToList();

                _clippedVolumeBounds.Value = new Bounds3(clippedVolumeBoundsInPatientSpace);
            }
        }
    }
}
