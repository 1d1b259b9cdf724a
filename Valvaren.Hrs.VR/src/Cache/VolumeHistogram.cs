using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Cache
{
    /// <summary>
    /// The histogram of the loaded volume's stored values (one bin per 16-bit value), read from the
    /// volume service again whenever the volume data changes. The presets' range descriptors are
    /// applied to it.
    /// </summary>
    public class VolumeHistogram : SimpleDerivedStateCache<IHistogram>
    {
        private const int _StoredValueCount = 65536;

        private readonly IQueryImagePixelData _volumeServices;
        private readonly IReadOnlyState<int> _volumeDataCookie;

        public VolumeHistogram(IQueryImagePixelData volumeServices, IReadOnlyState<int> volumeDataCookie)
        {
            _volumeServices = PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
            _volumeDataCookie = PreconditionHelper.CheckNotNull(volumeDataCookie, "volumeDataCookie");

            AcceptInput("VolumeDataCookie", _volumeDataCookie);
        }

        protected override IHistogram DoComputation()
        {
            return new StoredValueHistogram(_volumeServices.ComputeVolumeHistogram(_StoredValueCount, true));
        }

        /// <summary>
        /// Minimum, maximum, mean and median of the stored values counted in the bins (bin index =
        /// stored value).
        /// </summary>
        public class StoredValueHistogram : IHistogram
        {
            public StoredValueHistogram(uint[] counts)
            {
                PreconditionHelper.CheckNotNull(counts, "counts");

                ulong total = 0;
                double sum = 0;
                var minimum = -1;
                var maximum = -1;
                for (var value = 0; value < counts.Length; value++)
                {
                    if (counts[value] == 0)
                    {
                        continue;
                    }

                    if (minimum < 0)
                    {
                        minimum = value;
                    }

                    maximum = value;
                    total += counts[value];
                    sum += (double)value * counts[value];
                }

                if (total == 0)
                {
                    return;
                }

                Minimum = (ushort)minimum;
                Maximum = (ushort)maximum;
                Mean = sum / total;

                // The median is the first stored value at which half of the voxels are counted.
                ulong counted = 0;
                for (var value = minimum; value <= maximum; value++)
                {
                    counted += counts[value];
                    if (2 * counted >= total)
                    {
                        Median = value;
                        break;
                    }
                }
            }

            public ushort Maximum { get; private set; }

            public ushort Minimum { get; private set; }

            public double Median { get; private set; }

            public double Mean { get; private set; }
        }
    }
}
