using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Applies slab thickness requests to this view and asks for full resolution only when the
    /// message passes this view's filter.
    /// </summary>
    public class SlabThicknessHandler
    {
        private readonly IMessageFilter _thisViewMessageFilter;
        private readonly ISlabThicknessMutator _slabThicknessMutator;
        private readonly IUpdateResolutionMutator _updateResolutionMutator;

        public SlabThicknessHandler(IMessageFilter thisViewMessageFilter, ISlabThicknessMutator slabThicknessMutator, IUpdateResolutionMutator updateResolutionMutator)
        {
            PreconditionHelper.CheckNotNull(thisViewMessageFilter, "thisViewMessageFilter");
            PreconditionHelper.CheckNotNull(slabThicknessMutator, "slabThicknessMutator");
            PreconditionHelper.CheckNotNull(updateResolutionMutator, "updateResolutionMutator");

            _thisViewMessageFilter = thisViewMessageFilter;
            _slabThicknessMutator = slabThicknessMutator;
            _updateResolutionMutator = updateResolutionMutator;
        }

        public void HandleSetSlabThickness(SetSlabThicknessMessage message)
        {
            // The thickness is always applied, even when the filter rejects the message. Only the
            // resolution request below is gated.
            _slabThicknessMutator.SetSlabThickness(message.SlabThickness);

            // MPR is a multi-threaded process so it is possible that an event will trigger during a long-running operation.
            // This particularly hurts responsiveness while server-side shutter operations are going on because the shutter manager can update the slab thickness at any time.
            // Since the only thing we'll do after this event fires is generate other events that throw us back into the long-running operation, no sense in letting it loop.
            if (_thisViewMessageFilter.AcceptMessage(message.Source))
            {
                _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
            }
        }
    }
}
