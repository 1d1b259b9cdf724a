using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Find the average of some data, while removing the largest and the smallest values.
    /// </summary>
    public class OutlierStatistics
    {
        private int _maxSamples;
        private List<double> _list;
        private double _defaultValue;

        public OutlierStatistics(int maxSamples)
            : this(maxSamples, 0.0)
        {
        }

        public OutlierStatistics(int maxSamples, double defaultValue)
        {
            // Fewer than three samples would leave nothing after dropping the minimum and maximum.
            if (maxSamples < 3)
            {
                throw new ArgumentException("maxSamples < 3");
            }
            _maxSamples = maxSamples;
            _defaultValue = defaultValue;
            // One extra slot, because Add appends before trimming.
            _list = new List<double>(maxSamples + 1);
        }

        public void Add(double sample)
        {
            _list.Add(sample);
            if (_list.Count > _maxSamples)
            {
                // Drops the oldest sample, keeping a sliding window of the latest maxSamples.
                _list.RemoveAt(0);
            }
        }

        public double Average
        {
            get
            {
                // Drops exactly one minimum and one maximum. For example, 1, 5, 3, 9 gives (5 + 3)
                // / 2 = 4.
                if (_list.Count > 2)
                {
                    // keep track of the min value and the max value,
                    // so that we can get rid of them when computing the average
                    double sum = 0.0;
                    int n = _list.Count;
                    double min = _list[0], max;
                    double value = _list[1];
                    if (value > min)
                    {
                        max = value;
                    }
                    else
                    {
                        max = min;
                        min = value;
                    }
                    for (int i = 2; i < n; ++i)
                    {
                        value = _list[i];
                        if (value < min)
                        {
                            // don't sum the new min but the old min
                            sum += min;
                            min = value;
                        }
                        else if (value > max)
                        {
                            // don't sum the new max but the old max
                            sum += max;
                            max = value;
                        }
                        else
                        {
                            sum += value;
                        }
                    }
                    // Each of the n-2 values that are neither the final minimum nor the final
                    // maximum was added once.
                    return sum / (n - 2);
                }
                if (_list.Count > 0)
                {
                    // if we only have 1 or 2 values, just compute a regular average
                    return _list.Average();
                }
                // With no samples, the value given to the constructor is returned (0.0 by
                // default).
                return _defaultValue;
            }
        }

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }
    }
}
