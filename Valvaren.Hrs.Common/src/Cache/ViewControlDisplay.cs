using System.Collections.Generic;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// What the view control shows for its sequence and volume: a wait while the sequence is
    /// still being filled, a notice for a modality the view does not support, an error when the
    /// sequence failed or its images could not be validated as one volume, else the volume.
    /// </summary>
    public class ViewControlDisplay : SimpleDerivedStateCache<ViewControlDisplayType>
    {
        private readonly IReadOnlyState<SequenceStatus> _sequenceStatus;
        private readonly IReadOnlyState<VolumeImageSequence> _validatedVolumeState;
        private readonly IReadOnlyState<bool> _modalitySupported;

        public ViewControlDisplay(ISequence sequence, IVolume3d volume, IReadOnlyState<VolumeImageSequence> validatedVolumeState,
            IEnumerable<Modality> supportedModalities)
        {
            PreconditionHelper.CheckNotNull(sequence, "sequence");
            PreconditionHelper.CheckNotNull(volume, "volume");
            _sequenceStatus = StateAdapters.StatusFromSequence(sequence);
            _validatedVolumeState = PreconditionHelper.CheckNotNull(validatedVolumeState, "validatedVolumeState");
            _modalitySupported = new ModalityValidator(ConstantState.Create(volume.Modality), supportedModalities);

            AcceptInput("SequenceStatus", _sequenceStatus);
            AcceptInput("ValidatedVolume", _validatedVolumeState);
            AcceptInput("ModalitySupported", _modalitySupported);
        }

        protected override ViewControlDisplayType DoComputation()
        {
            return DisplayTypeFor(_sequenceStatus.Value, _modalitySupported.Value);
        }

        /// <summary>The volume's images could not be validated: the view shows why, not an image.</summary>
        protected override bool TryDoComputationInvalidInputs(out ViewControlDisplayType value)
        {
            value = ViewControlDisplayType.ErrorMessage;
            return true;
        }

        private static ViewControlDisplayType DisplayTypeFor(SequenceStatus status, bool modalitySupported)
        {
            if (!modalitySupported)
            {
                return ViewControlDisplayType.ModalityNotSupported;
            }

            switch (status)
            {
                case SequenceStatus.Unfilled:
                case SequenceStatus.Loading:
                case SequenceStatus.Processing:
                    return ViewControlDisplayType.PleaseWait;
                case SequenceStatus.Ready:
                case SequenceStatus.Cached:
                    return ViewControlDisplayType.SelectedVolume;
                default:
                    return ViewControlDisplayType.ErrorMessage;
            }
        }
    }
}
