/*
 * Cached computed state that downsizes a bit volume to the image-stack bounds with
 * OkConversion.DownsizeOkBitVolume. The type is registered with the shared cache when the type
 * initializes.
 */
using System;

using Ok.Primitives;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    using Bounds3 = Ok.Primitives.Bounds3;

    public class ComputedDownsizedDomain : ComputedStateBase<ComputedStateInputTuple<BitVolume, Bounds3>, BitVolume>
    {
        #region static constructor

        static ComputedDownsizedDomain()
        {
            ComputedStateCache.Instance.RegisterType(typeof(ComputedDownsizedDomain));
        }

        #endregion

        public ComputedDownsizedDomain(BitVolume bitVolume, Bounds3 imageStackBounds)
            : base(new ComputedStateInputTuple<BitVolume, Bounds3>(bitVolume, imageStackBounds))
        {
			// These checks run only after the base constructor has received the tuple. The other
			// states validate inside the base initializer instead.
			if (bitVolume == null)
            {
                throw new ArgumentNullException("bitVolume");
            }
            if (imageStackBounds == null)
            {
                throw new ArgumentNullException("imageStackBounds");
            }
        }

        protected override BitVolume DoComputation()
        {
            return OkConversion.DownsizeOkBitVolume(BitVolume, ImageStackBounds);
        }

        private BitVolume BitVolume
        {
            get { return Inputs.Input0; }
        }

        private Bounds3 ImageStackBounds
        {
            get { return Inputs.Input1; }
        }
    }
}
