/*
 * Applies a key-view-state message to this MPR view group's shared state. When the message
 * source's frame of reference has a registration transform, it turns triangulation off and may
 * swap the primary orientation between the message's old and new orientations. If the group filter
 * also accepts the source, it writes slab thickness, projection mode and LUT, then passes a
 * ViewStateMpr built from the message, together with the registration, to the key view state
 * mutator. Linked scroll and cross-reference planes are refreshed only when the view filter
 * accepts the source as well. The VR handler does nothing but store the clipped volume bounds.
 */
using System.Collections.Generic;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Types;
using Valvaren.Hrs.Mpr.Model;
using Valvaren.Hrs.Mpr.Transform;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Handler for the <see cref="SetKeyViewStateMprMessage"/>.
    /// </summary>
    public class KeyViewStateMprHandler
    {
        /// <summary>
        /// The view filter is consulted only inside the group filter's branch, so view-level
        /// refreshes never run for a source the group filter refuses.
        /// </summary>
        private readonly IMessageFilter _thisViewMessageFilter;
        private readonly IMessageFilter _thisGroupMessageFilter;
        /// <summary>
        /// Keyed by frame of reference id. A message whose id is missing here leaves every state
        /// untouched.
        /// </summary>
        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;
        private readonly IReadWriteState<ProjectionMode> _projectionMode;
        private readonly IReadWriteState<double> _slabThicknessMm;
        private readonly IReadWriteState<Lut> _lut;
        private readonly IReadWriteState<Orientation> _primaryOrientation;
        /// <summary>
        /// Written only by HandleSetKeyViewStateVR. The MPR handler never reads it.
        /// </summary>
        private IReadWriteState<Bounds3> _clippedVolumeBoundsInVolume;
        private IKeyViewStateMutator _keyViewStateMutator;
        private readonly ITriangulationModeMutator _triangulationModeMutator;
        private ILinkedScrollLocationMutator _linkedScrollMutator;
        private ICrossReferencePlanesMutator _crossReferencePlanesMutator;

        /// <summary>
        /// Constructs an instance of KeyViewStateMprHandler.
        /// </summary>
        /// <param name="thisViewMessageFilter">Message filter for rejecting messages intended for this MPR View.</param>
        /// <param name="thisGroupMessageFilter">Message filter for rejecting messages intended for this MPR ViewGroup.</param>
        /// <param name="registrationTransforms">Provides registration transforms.</param>
        /// <param name="projectionMode">Current projection mode for the view group.</param>
        /// <param name="slabThicknessMm">Slab thickness of the view.</param>
        /// <param name="lut">LUT setting of the view.</param>
        /// <param name="primaryOrientation">Read-write state for primary orientation.</param>
        /// <param name="clippedVolumeBoundsInVolume">Read/Write state of the clipped volume bounds.</param>
        /// <param name="keyViewStateMutator">Key view state mutator to construct ViewStateMpr.</param>
        /// <param name="triangulationModeMutator">Triangulation mode setter</param>
        /// <param name="linkedScrollMutator">Linked scroll setter</param>
        /// <param name="crossReferencePlanesMutator">Set cross reference planes</param>
        public KeyViewStateMprHandler(
            IMessageFilter thisViewMessageFilter, 
            IMessageFilter thisGroupMessageFilter, 
            IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms, 
            IReadWriteState<ProjectionMode> projectionMode, 
            IReadWriteState<double> slabThicknessMm,
            IReadWriteState<Lut> lut,
            IReadWriteState<Orientation> primaryOrientation,
            IReadWriteState<Bounds3> clippedVolumeBoundsInVolume,
            IKeyViewStateMutator keyViewStateMutator,
            ITriangulationModeMutator triangulationModeMutator, 
            ILinkedScrollLocationMutator linkedScrollMutator,
            ICrossReferencePlanesMutator crossReferencePlanesMutator
            )
        {
            // Every dependency is checked before any field is assigned.
            PreconditionHelper.CheckNotNull(thisViewMessageFilter, "thisViewMessageFilter");
            PreconditionHelper.CheckNotNull(thisGroupMessageFilter, "thisGroupMessageFilter");
            PreconditionHelper.CheckNotNull(registrationTransforms, "registrationTransforms");
            PreconditionHelper.CheckNotNull(projectionMode, "projectionMode");
            PreconditionHelper.CheckNotNull(slabThicknessMm, "slabThicknessMm");
            PreconditionHelper.CheckNotNull(lut, "lut");
            PreconditionHelper.CheckNotNull(primaryOrientation, "primaryOrientation");
            PreconditionHelper.CheckNotNull(clippedVolumeBoundsInVolume, "clippedVolumeBoundsInVolume");
            PreconditionHelper.CheckNotNull(keyViewStateMutator, "keyViewStateMutator");
            PreconditionHelper.CheckNotNull(triangulationModeMutator, "triangulationModeMutator");
            PreconditionHelper.CheckNotNull(linkedScrollMutator, "linkedScrollMutator");
            PreconditionHelper.CheckNotNull(crossReferencePlanesMutator, "crossReferencePlanesMutator");

            _thisViewMessageFilter = thisViewMessageFilter;
            _thisGroupMessageFilter = thisGroupMessageFilter;
            _registrationTransforms = registrationTransforms;
            _projectionMode = projectionMode;
            _slabThicknessMm = slabThicknessMm;
            _lut = lut;
            _primaryOrientation = primaryOrientation;
            _clippedVolumeBoundsInVolume = clippedVolumeBoundsInVolume;
            _keyViewStateMutator = keyViewStateMutator;
            _triangulationModeMutator = triangulationModeMutator;
            _linkedScrollMutator = linkedScrollMutator;
            _crossReferencePlanesMutator = crossReferencePlanesMutator;
        }

        /// <summary>
        /// Handles <see cref="SetKeyViewStateMprMessage"/>.
        /// </summary>
        /// <param name="message">The key view state message to handle.</param>
        public void HandleSetKeyViewStateMpr(SetKeyViewStateMprMessage message)
        {
            // A null id short-circuits before the lookup. The registration found here is used only
            // inside this branch, where it is later passed to UpdateKeyViewState.
            var frameOfReferenceId = message.Source.FrameOfReferenceId;
            Matrix44 registration;
            if (frameOfReferenceId != null && _registrationTransforms.Value.TryGetValue(frameOfReferenceId, out registration))
            {
                // This runs before the group filter check, so a registered source turns
                // triangulation off even when the group filter later refuses it.
                _triangulationModeMutator.SetTriangulationMode(false);
            
                // we don't want to send an extra mpr primary orientation message so we bypass the mpr
                // orientation handler (and it's mutator) and set the orientation state directly
                var oldOrientation = message.OldOrientation;
                // MprOrientation is the target orientation. OldOrientation is nullable, and when
                // it is null the orientation step is skipped entirely.
                var mprOrientation = message.MprOrientation;
                if (oldOrientation != null)
                {
                    // Example: the primary is Axial, old is Axial and new is Sagittal, so this
                    // branch sets Sagittal. If old and new are equal, neither branch matches. If
                    // the primary is neither old nor new, the primary is left unchanged.
                    if (_primaryOrientation.Value == oldOrientation &&
                        oldOrientation != null &&
                        _primaryOrientation.Value != mprOrientation)
                    {
                        // Moves the primary orientation from the old orientation to the message's
                        // orientation.
                        MprOrientationHandler.SetPrimaryOrientation(_primaryOrientation, mprOrientation);
                    }
                    else if (_primaryOrientation.Value == mprOrientation &&
                        (_primaryOrientation.Value != oldOrientation || oldOrientation == null))
                    {
                        // Example: the primary is already Sagittal, new is Sagittal and old is
                        // Axial, so the primary is set back to Axial. The outer null check makes
                        // .Value safe here.
                        MprOrientationHandler.SetPrimaryOrientation(_primaryOrientation, oldOrientation.Value);
                    }
                }
            
                // When the group filter refuses the source, only the triangulation and orientation
                // changes above take effect.
                if (_thisGroupMessageFilter.AcceptMessage(message.Source))
                {
                    // These states are written before the ViewStateMpr is built and handed to the
                    // mutator.
                    _slabThicknessMm.Value = message.SlabThicknessMm;
                    _projectionMode.Value = message.ProjectionMode;
                    _lut.Value = message.Lut;
                    // The pan, rotation, zoom and viewpoint dictionaries are copied into new
                    // Dictionary instances, so the view state does not hold the message's own
                    // collections.
                    var viewState = new ViewStateMpr(
                        message.MprOrientation,
                        message.SlabThicknessMm,
                        new Dictionary<Orientation, Vector3>(message.ImagePan),
                        new Dictionary<Orientation, double>(message.ImageRotation),
                        new Dictionary<Orientation, Zoom>(message.Zoom),
                        message.PatientOrientation,
                        message.PointOfInterest,
                        new Dictionary<Orientation, Vector3>(message.Viewpoint),
                        message.ProjectionMode,
                        message.Lut);

                    // Receives both the assembled view state and the registration transform of the
                    // source's frame of reference.
                    _keyViewStateMutator.UpdateKeyViewState(viewState, registration);

                    // This second filter narrows the group-accepted messages to those whose source
                    // this view accepts.
                    if (_thisViewMessageFilter.AcceptMessage(message.Source))
                    {
                        // Linked scroll is set first, then cross-reference planes. Both calls run
                        // only after the key view state has been updated.
                        _linkedScrollMutator.SetLinkedScrollLocation();
                        _crossReferencePlanesMutator.SetCrossReferencePlanes();
                    }

                }
            }

        }

        /// <summary>
        /// Handles <see cref="SetKeyViewStateVRMessage"/>.
        /// </summary>
        /// <param name="message">The key view state VR message to handle.</param>
        public void HandleSetKeyViewStateVR(SetKeyViewStateVRMessage message)
        {
            // No filter or registration check applies here, so every VR message overwrites the
            // clipped bounds.
            _clippedVolumeBoundsInVolume.Value = message.ClippedVolumeBounds;
        }
    }
}
