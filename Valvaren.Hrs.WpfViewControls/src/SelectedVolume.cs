using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// The volume a view shows, as a state: the view's volume when its sequence holds it, else the
    /// sequence's volume 019's SelectedVolume.GetSelectedVolume picks.
    /// </summary>
    public class SelectedVolume : SimpleDerivedStateCache<IVolume3d>
    {
        readonly IReadOnlyState<ISequence> _sequence;
        readonly IReadOnlyState<IVolume3d> _volume;

        public SelectedVolume(IReadOnlyState<ISequence> sequence, IReadOnlyState<IVolume3d> volume)
        {
            _sequence = sequence;
            _volume = volume;
            AcceptInput("Sequence", _sequence);
            AcceptInput("Volume", _volume);
        }

        protected override bool TryDoComputation(out IVolume3d value)
        {
            var sequence = _sequence.Value;
            value = sequence == null ? _volume.Value : sequence.Volumes.GetSelectedVolume(_volume.Value);
            return true;
        }
    }
}
