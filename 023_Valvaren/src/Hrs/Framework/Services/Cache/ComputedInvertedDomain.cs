/*
 * Cached computed state that inverts a single bit volume. The constructor rejects a null volume.
 */
using BitVolume = Ok.Rendering.BitVolume;
using System;

using Valvaren.Hrs.Framework.Primitives;
using Ok.Rendering;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public class ComputedInvertedDomain : ComputedStateBase<ComputedStateInputTuple<BitVolume>, BitVolume>
    {
        #region static constructor

        static ComputedInvertedDomain()
        {
            // The second argument, where other states pass DefaultMaxCacheCount, is set to the
            // number of DownsizeLevel members.
            ComputedStateCache.Instance.RegisterType(typeof(ComputedInvertedDomain), Enum.GetValues(typeof(DownsizeLevel)).Length, Int64.MaxValue);
        }

        #endregion

        public ComputedInvertedDomain(BitVolume bitVolume)
            : base(new ComputedStateInputTuple<BitVolume>(bitVolume.CheckNotNull("bitVolume")))
        {
        }

        protected override BitVolume DoComputation()
        {
            return BitVolume.Invert();
        }

        private BitVolume BitVolume
        {
            get { return Inputs.Input0; }
        }
    }
}
