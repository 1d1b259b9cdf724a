using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.VR.Message;

namespace Valvaren.Hrs.VR.Control
{
    /// <summary>
    /// Adapts messages related to changes in the <see cref="VRViewState.IntensityTransform"/> values.
    /// </summary>
    public class IntensityTransformHandler
    {
        private IReadWriteState<IntensityTransform> _intensityTransform;
        private IUpdateResolutionMutator _updateResolutionMutator; 

        /// <summary>
        /// Initializes a new instance of <see cref="IntensityTransformHandler"/>
        /// </summary>
        /// <param name="intensityTransform">
        /// The state which is to be updated on an intensity transform change.
        /// </param>
        /// <param name="updateResolutionMutator">
        /// A mutator used to imperatively schedule a new update on the view switching
        /// the update resolution to <see cref="Resolution.Full"/>.
        /// </param> 
        public IntensityTransformHandler(IReadWriteState<IntensityTransform> intensityTransform, IUpdateResolutionMutator updateResolutionMutator)
        {
            // Both dependencies are required; a null one fails here rather than on the first
            // message.
            PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");
            PreconditionHelper.CheckNotNull(updateResolutionMutator, "updateResolutionMutator");

            _intensityTransform = intensityTransform;
            _updateResolutionMutator = updateResolutionMutator;
        }

        /// <summary>
        /// Handles the raw inputs needed to set the intensity transform.
        /// </summary>
        /// <param name="message">
        /// The raw inputs
        /// </param>
        public void HandleIntensityTransform(SetIntensityTransformMessage message)
        {
            // The state is written before the resolution change, so the full-resolution update
            // scheduled next renders with the new transform.
            _intensityTransform.Value = message.IntensityTransform;
            // Forces a full-resolution update, so an intensity change is not left showing at a
            // lower interactive resolution.
            _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
        }
    }
}
