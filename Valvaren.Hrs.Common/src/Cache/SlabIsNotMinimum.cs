using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// True while the slab is thicker than its minimum (the volume's smallest slice spacing, or
    /// its voxel dimension), i.e. it holds more than one slice and a projection mode applies.
    /// </summary>
    public class SlabIsNotMinimum : SimpleDerivedStateCache<bool>
    {
        private readonly IReadOnlyState<double> _slabThicknessMM;
        private readonly IReadOnlyState<double> _smallestSliceSpacingInMM;

        public SlabIsNotMinimum(IReadOnlyState<double> slabThicknessMM, IReadOnlyState<double> smallestSliceSpacingInMM)
        {
            _slabThicknessMM = PreconditionHelper.CheckNotNull(slabThicknessMM, "slabThicknessMM");
            _smallestSliceSpacingInMM = PreconditionHelper.CheckNotNull(smallestSliceSpacingInMM, "smallestSliceSpacingInMM");
            AcceptInput("SlabThicknessMM", _slabThicknessMM);
            AcceptInput("SmallestSliceSpacingInMM", _smallestSliceSpacingInMM);
        }

        protected override bool DoComputation()
        {
            return _slabThicknessMM.Value > _smallestSliceSpacingInMM.Value;
        }
    }
}
