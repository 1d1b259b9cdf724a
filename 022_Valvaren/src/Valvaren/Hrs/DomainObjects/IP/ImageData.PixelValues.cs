using System;
using System.Collections.Generic;
using msclr._detail;
using msclr.com;

namespace Valvaren.Hrs.DomainObjects.IP
{
    /// <summary>
    /// ImageData: the rescale and the value ranges of an image's pixel data, read from
    /// the IPP data it holds, and the distribution of its values.
    /// </summary>
    public sealed partial class ImageData
    {
        internal ImageData(IPDataComPtr data)
        {
            _data = data;
        }

        private unsafe ushort[] GetValues(out int bitsStored)
        {
            ushort[] values;
            using (IPDataHandle handle = new IPDataHandle(_data.GetInterface()))
            {
                handle.op_MemberSelection()->GetValues(out values, out bitsStored);
            }
            return values;
        }

        public unsafe RescaleSlopeIntercept SlopeIntercept
        {
            get
            {
                double slope, intercept;
                using (IPDataHandle handle = new IPDataHandle(_data.GetInterface()))
                {
                    handle.op_MemberSelection()->GetSlopeIntercept(out slope, out intercept);
                }
                // A rescale that changes the values is taken as Hounsfield units (CT).
                return new RescaleSlopeIntercept(slope, intercept, slope != 1.0 || intercept != 0.0 ? RescaleType.HounsfieldUnits : RescaleType.Unspecified);
            }
        }

        /// <summary>The range the stored type can hold: 0 to 2^bits - 1.</summary>
        public Pair<double> ValuesRange
        {
            get
            {
                int bitsStored;
                GetValues(out bitsStored);
                return new Pair<double>(0.0, (1 << bitsStored) - 1);
            }
        }

        /// <summary>The smallest and the largest value the image uses.</summary>
        public Pair<double> UsedValuesRange
        {
            get
            {
                int bitsStored;
                ushort[] values = GetValues(out bitsStored);
                if (values.Length == 0)
                {
                    return new Pair<double>(0.0, 0.0);
                }
                double minimum = values[0], maximum = values[0];
                foreach (ushort value in values)
                {
                    minimum = Math.Min(minimum, value);
                    maximum = Math.Max(maximum, value);
                }
                return new Pair<double>(minimum, maximum);
            }
        }

        public Pair<double> MaxValuesRange
        {
            get { return ValuesRange; }
        }

        /// <summary>How many values fall in each of numberOfValues equal bins over range.</summary>
        public IList<double> GetDataDistribution(Pair<double> range, int numberOfValues)
        {
            double[] distribution = new double[numberOfValues];
            double width = range.Second - range.First;
            int bitsStored;
            foreach (ushort value in GetValues(out bitsStored))
            {
                if (value < range.First || value > range.Second || width <= 0)
                {
                    continue;
                }
                int bin = (int)((value - range.First) / width * numberOfValues);
                distribution[Math.Min(bin, numberOfValues - 1)]++;
            }
            return distribution;
        }
    }
}
