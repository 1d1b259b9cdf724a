/*
 * Applies a view reset to an MPR view's orientation, viewpoint, zoom and cross-reference planes,
 * and remembers that a reset happened. HandleResetView does the reset and sets _hasReset. The next
 * PreviewPromoteLinkedState call clears that flag and attaches a reset extension to the outgoing
 * promote message. The static helper is also used by the survey state persister.
 */
using System;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Keeps remote orientation responsibilities out of the Mpr view.
    /// </summary>
    public class MprOrientationHandler
    {
        /// <summary>
        /// Every dependency is required: the checks below throw before any field is assigned.
        /// </summary>
        public MprOrientationHandler(
            Func<MessageSource> messageSourceDelegate,
            IMessageFilter thisViewMessageFilter,
            IReadOnlyState<ImmutableDictionary<String, Matrix44>> registrationTransforms,
            IOrientationMutator orientationMutator,
            IImageRotationMutator imageRotationMutator,
            IViewpointMutator viewpointMutator,
            ICrossReferencePlanesMutator crossReferencePlanesMutator,
            IZoomToFit zoomToFit
            )
        {
            PreconditionHelper.CheckNotNull(messageSourceDelegate, "messageSourceDelegate");
            PreconditionHelper.CheckNotNull(thisViewMessageFilter, "thisViewMessageFilter");
            PreconditionHelper.CheckNotNull(registrationTransforms, "registrationTransforms");
            PreconditionHelper.CheckNotNull(orientationMutator, "orientationMutator");
            PreconditionHelper.CheckNotNull(imageRotationMutator, "imageRotationMutator");
            PreconditionHelper.CheckNotNull(viewpointMutator, "viewpointMutator");
            PreconditionHelper.CheckNotNull(crossReferencePlanesMutator, "crossReferencePlanesMutator");
            PreconditionHelper.CheckNotNull(zoomToFit, "zoomToFit");

            _messageSourceDelegate = messageSourceDelegate;
            _thisViewMessageFilter = thisViewMessageFilter;
            _registrationTransforms = registrationTransforms;
            _orientationMutator = orientationMutator;
            _imageRotationMutator = imageRotationMutator;
            _viewpointMutator = viewpointMutator;
            _crossReferencePlanesMutator = crossReferencePlanesMutator;
            _zoomToFit = zoomToFit;
        }

        public void HandleResetView(ResetViewMessage message)
        {
            Matrix44 registrationTransform;
            // Orientation and image rotation are reset only when a registration transform exists
            // for the message's frame of reference. Otherwise they keep their current values.
            if (_registrationTransforms.Value.TryGetValue(message.FrameOfReferenceId, out registrationTransform))
            {
                _orientationMutator.SetOrientation(Matrix44.Identity, registrationTransform);
                _imageRotationMutator.SetImageRotation(0);
            }

            // Clearing the viewpoint and zooming to fit happen on every reset, whether or not a
            // registration transform was found.
            _viewpointMutator.SetViewpoint(null, false);

            _zoomToFit.ZoomToFit();

            // Cross-reference planes are recomputed only when this view's filter accepts the
            // reset's source.
            if (_thisViewMessageFilter.AcceptMessage(message.Source))
            {
                _crossReferencePlanesMutator.SetCrossReferencePlanes();
            }

            // The flag stays set until the next promote message, so several resets before one
            // promote produce a single extension.
            _hasReset = true;
        }

        /// <summary>
        /// Runs on a promote message before it is sent. It attaches the reset extension at most
        /// once per reset.
        /// </summary>
        public void PreviewPromoteLinkedState(Message<PromoteLinkedStateMessage> message)
        {
            if (_hasReset)
            {
                // The source delegate is invoked here, at promote time, not when the handler was
                // built.
                message.AddExtension(new ResetViewMessageExtension(_messageSourceDelegate.Invoke()));
                _hasReset = false;
            }
        }

        /// <summary>
        /// Static, so callers without a handler instance can assign the primary orientation the
        /// same way.
        /// </summary>
        public static void SetPrimaryOrientation(IReadWriteState<Orientation> primaryOrientation, Orientation orientation)
        {
            primaryOrientation.Value = orientation;
        }

        private readonly Func<MessageSource> _messageSourceDelegate;
        private readonly IMessageFilter _thisViewMessageFilter;
        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
        private readonly IOrientationMutator _orientationMutator;
        private readonly IImageRotationMutator _imageRotationMutator;
        private readonly IViewpointMutator _viewpointMutator;
        private readonly ICrossReferencePlanesMutator _crossReferencePlanesMutator;
        private readonly IZoomToFit _zoomToFit;

        private bool _hasReset = false;
    }
}
