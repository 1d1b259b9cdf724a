/*
 * Holds a fixed set of values for a region: minimum, maximum, average, standard deviation, rescale
 * type, area and perimeter. The constructor stores them once and read-only getters expose them.
 */
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Common.Model
{
    public class RoiStatistics
    {
        private readonly int? _min;
        private readonly int? _max;
        private readonly double? _avg;
        private readonly double? _stdDev;
        private readonly RescaleType? _rescaleType;
        private readonly double? _areaMM2;
        private readonly double? _perimeterMM;

        /// <summary>
        /// Stores each argument as given, with no checks, so any value may be null and, for
        /// example, a min above the max is kept unchanged.
        /// </summary>
        public RoiStatistics(int? min, int? max, double? avg, double? stdDev,
            RescaleType? rescaleType, double? areaMM2, double? perimeterMM)
        {
            _min = min;
            _max = max;
            _avg = avg;
            _stdDev = stdDev;
            _rescaleType = rescaleType;
            _areaMM2 = areaMM2;
            _perimeterMM = perimeterMM;
        }

        public int? Min { get { return _min; } }

        public int? Max { get { return _max; } }

        public double? Avg { get { return _avg; } }

        public double? StdDev { get { return _stdDev; } }

        public RescaleType? RescaleType { get { return _rescaleType; } }

        public double? AreaMM2 { get { return _areaMM2; } }

        public double? PerimeterMM { get { return _perimeterMM; } }
    }
}
