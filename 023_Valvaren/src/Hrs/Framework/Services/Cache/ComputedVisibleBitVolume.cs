/*
 * Builds a bit volume from a downsized image stack. The threshold is the data index just below the
 * first index that any transfer function renders with nonzero alpha. Bounds, transfer functions,
 * data range, a data cookie and the downsize level form the cached input tuple. The image stack
 * and factory are held in fields outside the tuple, so they take no part in cache keys. The type
 * is registered with a cache count of 2.
 */
using BitVolume = Ok.Rendering.BitVolume;
using System;
using Valvaren.Hrs.Framework.Primitives;
using Ok.Primitives;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public class ComputedVisibleBitVolume : ComputedStateBase<ComputedStateInputTuple<Bounds3, TransferFunction[], Range, int, DownsizeLevel>, Ok.Rendering.BitVolume>
    {
        #region static constructor

        static ComputedVisibleBitVolume()
        {
            ComputedStateCache.Instance.RegisterType(typeof(ComputedVisibleBitVolume), 2, Int64.MaxValue);
        }

        #endregion

        /// <summary>
        /// These fields are not part of the input tuple, so two states that differ only in these
        /// fields share a cache key.
        /// </summary>
        private readonly ImageStack _downsizedImageStack;
        private readonly Func<ImageStack, int, int, BitVolume> _bitVolumeFactory;

        public ComputedVisibleBitVolume(Bounds3 volumeBoundsInVolumeSpace, TransferFunction[] transferFunctions, Range dataRange, int volumeDataCookie, 
                                        DownsizeLevel downsizeLevel, ImageStack downsizedImageStack)
            : this(volumeBoundsInVolumeSpace, transferFunctions, dataRange, volumeDataCookie, downsizeLevel, downsizedImageStack, 
                   (imStack, zDim, idx) => new BitVolume(imStack, zDim, idx)) // Argument ensures correct type and order for uses where bitVolumeFactory is omitted
        {
        }

        /// <summary>
        /// The internal constructor lets a caller supply a different volume factory. The public
        /// constructor passes the BitVolume constructor.
        /// </summary>
        internal ComputedVisibleBitVolume(Bounds3 volumeBoundsInVolumeSpace, TransferFunction[] transferFunctions, Range dataRange, int volumeDataCookie,
                                          DownsizeLevel downsizeLevel, ImageStack downsizedImageStack, Func<ImageStack, int, int, BitVolume> bitVolumeFactory)
            : base(new ComputedStateInputTuple<Bounds3, TransferFunction[], Range, int, DownsizeLevel>(volumeBoundsInVolumeSpace, transferFunctions, 
                                                                                                        dataRange, volumeDataCookie, downsizeLevel))
        {
            _downsizedImageStack = downsizedImageStack;
            _bitVolumeFactory = bitVolumeFactory;
        }


        protected override BitVolume DoComputation()
        {
            const int maxIndex = 65535;

            // The z extent of the bounds is floored to a whole slice count.
            var zDimension = (int) Math.Floor(VolumeBoundsInVolumeSpace.Dimensions.Z);

            int dataStatIndex = 0;
            // Indices 0 to 65534 are tested. If none is visible, the loop ends at 65535.
            for (; dataStatIndex < maxIndex; dataStatIndex++ )
            {
                var calibratedValue = ComputeColorTable.IndexToCalibrated(dataStatIndex, DataRange);

                bool visible = false;

                foreach (var transferFunction in TransferFunctions)
                {
                    // After one function reports alpha above zero, the short-circuit skips
                    // ColorForData for the remaining functions at this index.
                    visible = visible || (transferFunction.ColorForData(calibratedValue).Alpha > 0);
                }
                if (visible)
                {
                    break;
                }
            }

            // Steps back one index and clamps at zero. For example, a first visible index of 1200
            // gives 1199, 0 gives -1 which becomes 0, and no visible index gives 65534.
            dataStatIndex--;
            if (dataStatIndex < 0)
            {
                dataStatIndex = 0;
            }
            var volume = _bitVolumeFactory(_downsizedImageStack, zDimension, dataStatIndex);
            return volume;
        }

        Bounds3 VolumeBoundsInVolumeSpace
        {
            get { return Inputs.Input0; }
        }

        TransferFunction[] TransferFunctions
        {
            get { return Inputs.Input1; }
        }

        Range DataRange
        {
            get { return Inputs.Input2; }
        }
    }
}
