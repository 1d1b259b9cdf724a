/*
 * Turns segmentation and sculpt messages into changes on shared read-write states and mutators.
 * The visibility handlers and the four sculpt handlers end by requesting full update resolution.
 * The opacity, key-view, reset and algorithm handlers do not. Bone visibility and opacity are
 * changed by rebuilding the intensity transform through its With methods with a new bone transfer
 * function under the same key, then assigning the result back to the state.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Core.SculptTool;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.VR.Message;

namespace Valvaren.Hrs.VR.Control
{
    public class SegmentationHandler
    {
        private readonly IReadWriteState<bool> _showBodyDomainOnly;
        private readonly IReadWriteState<IntensityTransform> _intensityTransform;
        /// <summary>
        /// Holds the AnatomicalRegion carried by SetSegmentationAlgorithmMessage.
        /// </summary>
        private readonly IReadWriteState<AnatomicalRegion> _selectedBoneSegmentationAlgorithm;
        private readonly IUserSculptMutator _userSculptMutator;
        private readonly IUpdateResolutionMutator _updateResolutionMutator;
        public SegmentationHandler(IReadWriteState<bool> showBodyDomainOnly, 
                                IReadWriteState<IntensityTransform> intensityTransform, 
                                IReadWriteState<AnatomicalRegion> selectedBoneSegmentationAlgorithm, 
                                IUserSculptMutator userSculptMutator,
                                IUpdateResolutionMutator updateResolutionMutator)
        {
            PreconditionHelper.CheckNotNull(showBodyDomainOnly, nameof(showBodyDomainOnly));
            PreconditionHelper.CheckNotNull(intensityTransform, nameof(intensityTransform));
            PreconditionHelper.CheckNotNull(userSculptMutator, nameof(userSculptMutator));
            PreconditionHelper.CheckNotNull(selectedBoneSegmentationAlgorithm, nameof(selectedBoneSegmentationAlgorithm));
            PreconditionHelper.CheckNotNull(updateResolutionMutator, nameof(updateResolutionMutator));

            _showBodyDomainOnly = showBodyDomainOnly;
            _intensityTransform = intensityTransform;
            _userSculptMutator = userSculptMutator;
            _selectedBoneSegmentationAlgorithm = selectedBoneSegmentationAlgorithm;
            _updateResolutionMutator = updateResolutionMutator;
        }

        public void HandleBodyDomainOnlyVisibilityChanged(ChangeBodyOnlyVisibilityMessage message)
        {
            _showBodyDomainOnly.Value = message.ShowBodyDomainOnly;
            _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
        }

        public void HandleBoneDomainVisibilityChanged(ChangeBoneDomainVisibilityMessage message)
        {
            // If the current transform has no bone function there is nothing to show or hide, so
            // the message is ignored and no update resolution is requested.
            if (!_intensityTransform.Value.TryGetBoneFunctionAndKey(out var key, out var transferFunc))
            {
                return;
            }

            var transferFuncWithVisibility = transferFunc.WithVisibility(message.ShowBoneDomainIfVisible);
            // Value is read several times here. The write assumes the state does not change
            // between these reads. The result maps the bone key to the new function.
            _intensityTransform.Value = _intensityTransform.Value.WithSegmentedObjects(
                _intensityTransform.Value.SegmentedObjects.WithKeyValue(key, transferFuncWithVisibility));
            _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
        }

        public void HandleBoneDomainOpacityChanged(SetBoneDomainOpacityMessage message)
        {
            if (!_intensityTransform.Value.TryGetBoneFunctionAndKey(out var key, out var transferFunc))
            {
                return;
            }

            // Setting an opacity also forces the bone function visible, so dimming a hidden bone
            // makes it reappear at the new dimming factor.
            var transferFuncWithVisibility = transferFunc.WithDimmingFactor(message.BoneDomainOpacity).WithVisibility(true);
            // Unlike the visibility handler, this one requests no full update resolution after
            // writing the transform.
            _intensityTransform.Value = _intensityTransform.Value.WithSegmentedObjects(
                _intensityTransform.Value.SegmentedObjects.WithKeyValue(key, transferFuncWithVisibility));
        }

        public void HandleAddUserSculptAction(AddUserSculptActionMessage message)
        {           
            // Each sculpt change below is followed by a full-resolution request for the next
            // update.
            _userSculptMutator.AddUserSculptAction(message.SculptAction);
            _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
        }

        public void HandleUndoUserSculptAction(UndoUserSculptActionMessage message)
        {
            _userSculptMutator.UndoUserSculptAction();
            _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
        }

        public void HandleRedoUserSculptAction(RedoUserSculptActionMessage message)
        {
            _userSculptMutator.RedoUserSculptAction();
            _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
        }

        public void HandleClearUserSculptActions(ClearUserSculptActionsMessage message)
        {
            _userSculptMutator.ClearUserSculptActions();
            _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
        }

        public void HandleSetKeyViewStateVR(SetKeyViewStateVRMessage message)
        {
            // Only the undo and redo stacks are reset here. ClearUserSculptActions is not called
            // and no update resolution is requested.
            _userSculptMutator.ResetUndoRedoSculptStacks();
        }

        /// <summary>
        /// Takes no message, unlike the other handlers. It clears sculpt actions without the
        /// full-resolution request that HandleClearUserSculptActions makes.
        /// </summary>
        public void HandleResetView()
        {
            _userSculptMutator.ClearUserSculptActions();
        }

        public void HandleSetSegmentationAlgorithm(SetSegmentationAlgorithmMessage message)
        {
            // Only stores the selected region; no update resolution is requested.
            _selectedBoneSegmentationAlgorithm.Value = message.AnatomicalRegion;
        }
    }
}
