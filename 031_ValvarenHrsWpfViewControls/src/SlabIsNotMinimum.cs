using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// Whether the view's slab is thicker than its minimum (one voxel or slice spacing): only then
    /// does a projection mode apply.
    /// </summary>
    public class SlabIsNotMinimum : SimpleDerivedStateCache<bool>
    {
        readonly IReadOnlyState<double> _slabThicknessMm;
        readonly IReadOnlyState<double> _minimumSlabThicknessMm;

        public SlabIsNotMinimum(IReadOnlyState<double> slabThicknessMm, IReadOnlyState<double> minimumSlabThicknessMm)
        {
            _slabThicknessMm = slabThicknessMm;
            _minimumSlabThicknessMm = minimumSlabThicknessMm;
            AcceptInput("SlabThicknessMm", _slabThicknessMm);
            AcceptInput("MinimumSlabThicknessMm", _minimumSlabThicknessMm);
        }

        protected override bool TryDoComputation(out bool value)
        {
            value = _slabThicknessMm.Value > _minimumSlabThicknessMm.Value;
            return true;
        }
    }
}
