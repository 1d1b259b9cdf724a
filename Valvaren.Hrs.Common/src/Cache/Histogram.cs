using System;
using System.Linq;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// This derived state class calculates Histogram data, that is the number of occurecies of each voxel intensity within the Measurement Data and Masked region.
    /// </summary>
    public class Histogram : SimpleDerivedStateCache<uint[]>
    {
        /// <summary>
        /// The histogram counts only voxels under a nonzero mask byte, indexed by the raw 16-bit
        /// stored value.
        /// </summary>
        private IReadOnlyState<ISimplePixelBuffer> _measurementData;
        private IReadOnlyState<ISimplePixelBuffer> _mask;
        /// <summary>
        /// One 65536-bin array is reused on every computation; callers get the same instance each
        /// time.
        /// </summary>
        private uint[] _histogram;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="measurementData">the measurement data from the volume.</param>
        /// <param name="mask">the mask region to filter the voxels to analyze.</param>
        public Histogram(IReadOnlyState<ISimplePixelBuffer> measurementData, IReadOnlyState<ISimplePixelBuffer> mask)
            : base(Valvaren.Hrs.Framework.Cache.AlwaysDifferentEqualityComparer<uint[]>.Instance)
        {
            _measurementData = measurementData;
            _mask = mask;
            AcceptInput("MeasurementData", _measurementData);
            AcceptInput("Mask", _mask);
        }

        /// <summary>
        /// Computes the histogram for the dataset.
        /// </summary>
        /// <returns> The histogram as an array of occurence counts indexed by voxel intensity</returns>
        protected override unsafe uint[] DoComputation()
        {
            // The format checks run before the raw byte copies are reinterpreted, one byte per
            // mask pixel and two per measurement pixel.
            VolumeServiceHelpers.ThrowIfNonSupportedMaskBufferFormat(_mask.Value);
            VolumeServiceHelpers.ThrowIfNonSupportedRenderingBufferFormat(_measurementData.Value);
            var dimensions = _measurementData.Value.Dimensions;

            if (!dimensions.Equals(_mask.Value.Dimensions))
            {
                throw new ArgumentException("Dimension of mask must match dimension of measurement domain");
            }

            if (_histogram == null)
            {
                // 65536 bins covers every ushort value, so indexing by a measurement pixel cannot
                // go out of range.
                _histogram = new uint[65536];
            }
            Array.Clear(_histogram, 0, _histogram.Length);

            // Get a local copy of the mask.
            var maskPixels = _mask.Value.CopyPixels();
            // Get a local copy of the measurement data.
            var measurementPixels = _measurementData.Value.CopyPixels();

            //get the dimensions of the mask
            var dims = _mask.Value.Dimensions;
            var height = dims.Height;
            var width = _mask.Value.Dimensions.Width;

            fixed (byte* mp = maskPixels, dp = measurementPixels)
            {
                var measPtr = (ushort*) dp; //create typed measurement pixel data pointer for easy access  

                var generic = 0;
                // x runs over rows and y over columns; both buffers are read row-major with the
                // mask's width.
                for (var x = 0; x < height; x++)
                {
                    for (var y = 0; y < width; y++)
                    {
                        if (mp[x * width + y] != 0)
                        {
                            //store the measurement data value at this point                
                            generic = measPtr[x*width + y];
                            //update the occurence count at this intensity value
                            _histogram[generic]++;
                        }
                    }
                }
            }
            return _histogram;
        }
    }
}
