/*
 * Prepares an MPR view when a view-initialize message arrives. If the message carries a policy
 * extension, the view is first reset and may take values from that policy. It then adopts state
 * from MprViewStateExtension entries sent by other views. Those entries from other groups take
 * priority over ones from this group, and the first entry whose view type matches this view is
 * passed to the linked-state handler. Resets go through the injected mutators and states, and the
 * display-protocol reset runs inside every full reset.
 */
using System;
using System.Linq;
using System.Globalization;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Common.Control;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Keeps MPR specific code out and maintains atomicity in the design by isolating relevant functionality inside this
    /// one class.
    /// </summary>
    /// <remarks>
    /// An atomic beast is subject to maintainability issues. This is mainly to facilitate unit testing because both ceph
    /// UI/Workstation and Kheops infrastrucuture are volatile, at the time of writing, and we don't have enough time
    /// to unit test all classes as they're refactored.
    /// </remarks>
    public class MprViewInitializationHandler
    {
        /// <summary>
        /// Every dependency is checked for null before any is stored, so a failed check leaves no
        /// half-built handler.
        /// </summary>
        public MprViewInitializationHandler(IMessageFilter thisGroupFilter, IVolume3d volume, IInvalidatingReadOnlyState<Vector3> defaultIntersectionPoint, IIntersectionPointMutator intersectionPointMutator, IViewpointMutator viewpointMutator, IOrientationMutator orientationMutator, IImageRotationMutator imageRotationMutator, ISlabThicknessMutator slabThicknessMutator, ILinkedStateHandler linkedStateHandler, IReadOnlyState<ViewType> viewType, IReadWriteState<Lut> lut, IReadWriteState<ProjectionMode> projectionMode, IReadOnlyState<VolumeProperties> volumeProperties, IReadWriteState<Bounds3> clippedVolumeBounds, IReadWriteState<Boolean> showClippedVolumeBounds, IZoomToFit zoomToFit)
        {
            PreconditionHelper.CheckNotNull(thisGroupFilter, "thisGroupFilter");
            PreconditionHelper.CheckNotNull(volume, "volume");
            PreconditionHelper.CheckNotNull(defaultIntersectionPoint, "defaultIntersectionPoint");
            PreconditionHelper.CheckNotNull(intersectionPointMutator, "intersectionPointMutator");
            PreconditionHelper.CheckNotNull(viewpointMutator, "viewpointMutator");
            PreconditionHelper.CheckNotNull(orientationMutator, "orientationMutator");
            PreconditionHelper.CheckNotNull(imageRotationMutator, "imageRotationMutator");
            PreconditionHelper.CheckNotNull(slabThicknessMutator, "slabThicknessMutator");
            PreconditionHelper.CheckNotNull(linkedStateHandler, "linkedStateHandler");
            PreconditionHelper.CheckNotNull(viewType, "viewType");
            PreconditionHelper.CheckNotNull(lut, "lut");
            PreconditionHelper.CheckNotNull(projectionMode, "projectionMode");
            PreconditionHelper.CheckNotNull(volumeProperties, "volumeProperties");
            PreconditionHelper.CheckNotNull(clippedVolumeBounds, "clippedVolumeBounds");
            PreconditionHelper.CheckNotNull(showClippedVolumeBounds, "showClippedVolumeBounds");
            PreconditionHelper.CheckNotNull(zoomToFit, "zoomToFit");

            _thisGroupFilter = thisGroupFilter;
            _volume = volume;
            _defaultIntersectionPoint = defaultIntersectionPoint;
            _intersectionPointMutator = intersectionPointMutator;
            _viewpointMutator = viewpointMutator;
            _orientationMutator = orientationMutator;
            _imageRotationMutator = imageRotationMutator;
            _slabThicknessMutator = slabThicknessMutator;
            _linkedStateHandler = linkedStateHandler;
            _viewType = viewType;
            _lut = lut;
            _projectionMode = projectionMode;
            _volumeProperties = volumeProperties;
            _clippedVolumeBounds = clippedVolumeBounds;
            _showClippedVolumeBounds = showClippedVolumeBounds;
            _zoomToFit = zoomToFit;
        }

        /// <summary>
        /// Order matters: the policy reset runs first, so any adopted view state is applied after
        /// it and takes precedence.
        /// </summary>
        public void HandleViewInitialize(Message<ViewInitializeMessage> initializeThisViewMessage)
        {
            _Log.InfoFormat(CultureInfo.InvariantCulture, "ViewInitialize {0} view (id {1}, group {2})", initializeThisViewMessage.MainMessage.Source.ViewType, initializeThisViewMessage.MainMessage.Source.Id, initializeThisViewMessage.MainMessage.Source.ViewLinkId.UniqueGroupId);
            _Log.Debug(initializeThisViewMessage);

            // SingleOrDefault gives null when there is no policy extension and throws when there
            // is more than one.
            PolicyMessageExtension pme = initializeThisViewMessage.Extensions.OfType<PolicyMessageExtension>().SingleOrDefault();
            if (pme != null)
            {
                ApplyPolicy(pme);
            }

            InitializeUsingViewStates(initializeThisViewMessage);
        }

        /// <summary>
        /// Each case resets the view and then overrides some values from the policy. Unknown policy
        /// IDs throw.
        /// </summary>
        private void ApplyPolicy(PolicyMessageExtension policy)
        {
            _Log.InfoFormat(CultureInfo.InvariantCulture, " - Apply Policy: {0} (using {1})", policy.PolicyId, policy.GetType());
            switch (policy.PolicyId)
            {
                case PolicyId.ResetView:
                    ResetView(resetLut: true);
                    break;
                case PolicyId.ResetViewOnDisplayProtocol:
                    ResetViewOnApplyDisplayProtocol();
                    break;
                // Both IDs share one branch. The concrete extension type, not the ID, decides what
                // is copied.
                case PolicyId.CopyMprToGroup:
                case PolicyId.CopyValuesToGroupOnFloatingDisplayArea:
                    var policyExtension1 = policy as CopyMprToGroupPolicyExtension;
                    var policyExtension2 = policy as CopyValuesToGroupOnFloatingDisplayAreaPolicyExtension;
                    // Copies the full MPR position, orientation and rendering settings. Setting
                    // the intersection point and orientation after the reset keeps the reset from
                    // overwriting them.
                    if (policyExtension1 != null)
                    {
                        ResetView(resetLut: true);
                        _intersectionPointMutator.SetIntersectionPoint(policyExtension1.IntersectionPoint, Matrix44.Identity);
                        _orientationMutator.SetOrientation(policyExtension1.Orientation, Matrix44.Identity);
                        _lut.Value = policyExtension1.Lut;
                        _projectionMode.Value = policyExtension1.ProjectionMode;
                        _slabThicknessMutator.SetSlabThickness(policyExtension1.SlabThicknessMm);
                    }
                    else if (policyExtension2 != null)
                    {
                        ResetView(resetLut: true);
                        _lut.Value = policyExtension2.Lut;
                        _projectionMode.Value = policyExtension2.ProjectionMode;
                        _slabThicknessMutator.SetSlabThickness(policyExtension2.SlabThicknessMm);
                    }
                    else if (policy is Copy2DToGroupPolicyExtension)
                    {
                        ResetView(resetLut: false);
                    }
                    else
                    {
                        // Reached when the ID is one of the two copy policies but the extension is
                        // none of the three known types.
                        throw new NotSupportedException(policy.GetType() + " not supported");
                    }
                    break;
                case PolicyId.CopyLegacyDisplayProtocolValues:
                    ResetView(resetLut: true);
                    // The direct cast assumes this ID always comes with that extension type. Only
                    // the LUT is copied.
                    var policyExtension3 = (CopyLegacyDisplayProtocolValuesPolicyExtension)policy;
                    _lut.Value = policyExtension3.Lut;
                    break;
                default:
                    throw new InvalidOperationException("Unsupported policy for view initialization: " + policy.PolicyId);
            }
        }

        /// <summary>
        /// Full reset: position, viewpoint, zoom and clip bounds come first, then orientation,
        /// rotation, LUT, slab and projection.
        /// </summary>
        private void ResetView(bool resetLut)
        {
            ResetViewOnApplyDisplayProtocol();

            _orientationMutator.SetOrientation(Matrix44.Identity, Matrix44.Identity);
            _imageRotationMutator.SetImageRotation(0);
            // Default LUT should be always be set unless there is no value. It is important that LUT is in a valid value for initialize.
            if (resetLut && _volume.RefImage != null && _volume.RefImage.DefaultLut != null)
                _lut.Value = _volume.RefImage.DefaultLut;
            // Zero goes through the mutator, which maps it to no slab mode.
            _slabThicknessMutator.SetSlabThickness(0);
            // Average is the default projection after any full reset.
            _projectionMode.Value = ProjectionMode.Average;
        }

        /// <summary>
        /// Resets only position, viewpoint, zoom and clip bounds. Orientation, LUT and slab are
        /// left as they are.
        /// </summary>
        private void ResetViewOnApplyDisplayProtocol()
        {
            // Reset intersection point before +fitwindow
            Vector3? defaultIntersectionPoint = _defaultIntersectionPoint.GetNullableValue();
            // When no default intersection point is available, the current one is kept.
            if (defaultIntersectionPoint.HasValue)
                _intersectionPointMutator.SetIntersectionPoint(defaultIntersectionPoint.Value, Matrix44.Identity);

            // The viewpoint is cleared before zoom to fit, so the fit uses the reset intersection
            // point.
            _viewpointMutator.SetViewpoint(null, false);
            _zoomToFit.ZoomToFit();

            // Before setting the bounds, the above processing and view rendering must be complete.
            // Otherwise the pan distance and zoom stored when showing bounds will be incorrect.
            _clippedVolumeBounds.Value = _volumeProperties.Value.VolumeBoundsInVolumeSpace;
            // Bounds are shown only after they have been set to the whole volume.
            _showClippedVolumeBounds.Value = true;
        }

        /// <summary>
        /// Splits incoming view states into those from other groups and those from this group.
        /// </summary>
        private void InitializeUsingViewStates(IMessage message)
        {
            // An ImmutableCollection is built so the set is enumerated once and reused for both
            // splits below.
            var allViewStates = ImmutableCollection.Create(message.Extensions.OfType<MprViewStateExtension>());

            // Use states of messages from a different group, if possible
            // Group by UniqueGroupId and put them into a single list, in case we receive more than one 
            // message per different group. This can happen when restoring a Survey
            var otherGroupsViewStates = ImmutableCollection.Create(allViewStates.Where(o => !_thisGroupFilter.AcceptMessage(o.Source)).GroupBy(e => e.Source.ViewLinkId.UniqueGroupId).SelectMany(o => o));

            // If message is from a view of the same "ViewType", then use that view message
            // Otherwise, use a view from this group
            var thisGroupsViewStates = ImmutableCollection.Create(allViewStates.Except(otherGroupsViewStates));
            // For example, a message with two states from this group and one from another group
            // gives this group two states and other groups one.
            InitializeUsingViewStates(thisGroupsViewStates, otherGroupsViewStates);
        }

        /// <summary>
        /// Chooses the states to adopt from and hands the best one to the linked-state handler.
        /// </summary>
        private void InitializeUsingViewStates(ImmutableCollection<MprViewStateExtension> thisGroupsViewStates, ImmutableCollection<MprViewStateExtension> otherGroupsViewStates)
        {
            // If message is from a view of the same "ViewType", then use that view message
            // Otherwise, use a view from this group
            var viewStateExtensions = thisGroupsViewStates.Any() && !otherGroupsViewStates.Any() ? thisGroupsViewStates : otherGroupsViewStates;

            // Only a state from a view with this view's type can be adopted. If none matches, the
            // view keeps its reset values. For example, other-group states [A, B] with only B
            // matching this type makes B the chosen state.
            MprViewStateExtension viewStateExtension = viewStateExtensions.Where(HasSameTypeAsThisView).FirstOrDefault();
            if (viewStateExtension != null)
            {
                // The chosen state, the remaining candidates and this group's first state (or
                // null) are passed on to find a matching state to adopt.
                _linkedStateHandler.FindAndAdoptMatchingState(viewStateExtension, ImmutableCollection.Create(viewStateExtensions.Except(new[] { viewStateExtension })), thisGroupsViewStates.FirstOrDefault());
            }
        }

        /// <summary>
        /// Compares the sender's view type with this view's current type.
        /// </summary>
        private bool HasSameTypeAsThisView(IMessageExtension viewStateExtension)
        {
            return viewStateExtension.Source.ViewType == _viewType.Value;
        }

        private readonly IMessageFilter _thisGroupFilter;
        private readonly IVolume3d _volume;
        private readonly IInvalidatingReadOnlyState<Vector3> _defaultIntersectionPoint;
        private readonly IIntersectionPointMutator _intersectionPointMutator;
        private readonly IViewpointMutator _viewpointMutator;
        private readonly IOrientationMutator _orientationMutator;
        private readonly IImageRotationMutator _imageRotationMutator;
        private readonly ISlabThicknessMutator _slabThicknessMutator;
        private readonly ILinkedStateHandler _linkedStateHandler;
        private readonly IReadOnlyState<ViewType> _viewType;
        private readonly IReadWriteState<Lut> _lut;
        private readonly IReadWriteState<ProjectionMode> _projectionMode;
        private readonly IReadOnlyState<VolumeProperties> _volumeProperties;
        private readonly IReadWriteState<Bounds3> _clippedVolumeBounds;
        private readonly IReadWriteState<bool> _showClippedVolumeBounds;
        private readonly IZoomToFit _zoomToFit;

        /// <summary>
        /// Static: the log is shared by all instances.
        /// </summary>
        private static readonly log4net.ILog _Log = log4net.LogManager.GetLogger(typeof(MprViewInitializationHandler));
    }
}
