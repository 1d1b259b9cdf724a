/*
 * Computes intensity statistics for a region from a histogram whose index is the stored pixel
 * value and whose entries are counts. Each index is converted to volume units with the rescale
 * slope and intercept and rounded to an integer. Min, max, mean and sample standard deviation are
 * then taken over those values. Area and perimeter come from the subclass through two abstract
 * methods, in both the normal and the invalid-input path.
 */
using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    public abstract class RoiStatisticsBase : SimpleDerivedStateCache<RoiStatistics>
    {
        private IReadOnlyState<uint[]> _histogram;
        private IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;


        protected IReadOnlyState<uint[]> Histogram
        {
            get
            {
                return _histogram;
            }
        }


        protected RoiStatisticsBase(
            IReadOnlyState<uint[]> histogram,
            IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept)
        {
            _histogram = histogram;
            _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;

            AcceptInput("Histogram", _histogram);
            AcceptInput("RescaleSlopeAndIntercept", _rescaleSlopeAndIntercept);
        }

        protected override bool TryDoComputation(out RoiStatistics value)
        {
            var minSample = Int32.MaxValue;
            var maxSample = Int32.MinValue;
            long miscNumber = 0;
            long miscTotal = 0;
            var sample = 0;
            double miscAverage = 0;
            double stdDev = 0;
            uint sampleFreq = 0;

            var localRescale = _rescaleSlopeAndIntercept.Value;
            var rescaleType = localRescale.Type;

            var localHistogram = _histogram.Value;
            var histogramRange = localHistogram.Length;
            // First pass: only bins with a count affect min and max. The product of a uint count
            // and an int sample is a long, so the running total is summed in 64 bits.
            for(var i = 0; i < histogramRange; i++)
            {
                sampleFreq = localHistogram[i];
                sample = (int)Math.Round(DataHelpers.StoredValueToVolumeUnits(i, localRescale.Slope, localRescale.Intercept));
                if(sampleFreq > 0)
                {
                    if(sample < minSample)
                    {
                        minSample = sample;
                    }
                    if(sample > maxSample)
                    {
                        maxSample = sample;
                    }
                    miscNumber += sampleFreq;
                    miscTotal += sampleFreq * sample;
                }
            }

            // An empty region, with every count zero, reports zeros instead of the Int32 extremes
            // used as start values.
            if(miscNumber == 0)
            {
                minSample = 0;
                maxSample = 0;
                miscAverage = 0;
                stdDev = 0;
            }
            else
            {
                // Example: two voxels at 10 and one at 40 give a total of 60 over 3, so the mean
                // is 20. The squared deviations are 2·100 + 400 = 600, which divided by n − 1 = 2
                // gives 300, so the standard deviation is about 17.32.
                miscAverage = (double)miscTotal / miscNumber;
                double tempStdDev = 0;
                // The second pass repeats the same conversion; bins with a zero count add nothing.
                for (var i = 0; i < histogramRange; i++)
                {
                    sampleFreq = localHistogram[i];
                    sample = (int)Math.Round(DataHelpers.StoredValueToVolumeUnits(i, localRescale.Slope, localRescale.Intercept));
                    tempStdDev += sampleFreq * Math.Pow(sample - miscAverage, 2);
                }
                stdDev = Math.Sqrt(tempStdDev / (miscNumber - 1));
            }

            value = new RoiStatistics(
                minSample,
                maxSample,
                miscAverage,
                stdDev,
                rescaleType,
                ComputeArea(),
                ComputePerimeter());
            return true;
        }

        /// <summary>
        /// When inputs are invalid, every intensity value and the rescale type are null, while area
        /// and perimeter are still computed from the geometry.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out RoiStatistics value)
        {
            value = new RoiStatistics(
                null,
                null,
                null,
                null,
                null,
                ComputeArea(),
                ComputePerimeter());
            return true;
        }

        protected abstract double ComputeArea();
        protected abstract double ComputePerimeter();
    }
}
