using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.VR.Cache
{
    /// <summary>
    /// Returns no downsizing if the resolution is Full or Medium,
    /// and extreme downsizing of volume and gradients otherwise.
    /// </summary>
    public class SvrAdaptiveDownsizeLevel : DerivedStateCache<DownsizeLevel>
    {
        /// <summary>
        /// Constructor that just passes through to the base constructor.
        /// </summary>
        public SvrAdaptiveDownsizeLevel()
            : base(UpdateType.ValidOnlyAtExactResolution, Resolution.Full, Resolution.Medium, Resolution.Minimum)
        {
        }


        /// <summary>
        /// Any resolution other than Full or Medium gets extreme downsizing of the volume and
        /// gradients.
        /// </summary>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out DownsizeLevel value)
        {
            if (resolution == Resolution.Full || resolution == Resolution.Medium)
            {
                value = DownsizeLevel.FullVolume;
            }
            else
            {
                value = DownsizeLevel.OneSixtyFourthVolume;
            }

            return true;
        }
        
    }
}
