/*
 * Builds a piecewise function on the range 0 to 1 from regions of relative size, each region with
 * its own value function. The constructor turns the sizes into cumulative boundaries divided by
 * their total. Evaluate maps a value from a caller range to a position, finds the region holding
 * that position, and passes the region's local position (0 to 1) to that region's delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Framework.Tools
{
    public class Ramp
    {
        public struct Region
        {
            private double _size;
            private Func<double, double> _valueDelegate;

            public Region(double size, Func<double, double> valueDelegate)
            {
                _size = size;
                _valueDelegate = valueDelegate;
            }

            public double Size { get { return _size; } }
            public Func<double, double> ValueDelegate { get { return _valueDelegate; } }
        }

        private Func<double, double>[] _delegates;
        private double[] _rescaledPositions;

        public Ramp(IEnumerable<Region> regions)
        {
            if (regions == null)
            {
                throw new ArgumentNullException("regions");
            }
            // Regions whose size is below zero by more than SingleEpsilon are dropped before the
            // checks. The filter is lazy, so each later enumeration runs it again.
            regions = regions.Where(region => !Helpers.IsLessThan(region.Size, 0.0, Helpers.SingleEpsilon));
            if (!regions.All(region => region.ValueDelegate != null))
            {
                throw new ArgumentException("All region value delegates must be non-null.", "regions");
            }
            if (regions.Count() <= 0)
            {
                throw new ArgumentException("At least one region must be provided.", "regions");
            }
            _rescaledPositions = (new double[] { 0 }).Concat(regions.Select(r => r.Size)).ToArray();
            _delegates = regions.Select(r => r.ValueDelegate).ToArray();

            // Cumulative: 0, r0, r0+r1, r0+r1+r2, ...
            double total = 0;
            // Example: sizes 1 and 3 give boundaries 0, 1, 4 with a total of 4; the next loop
            // turns these into 0, 0.25, 1.
            for (int i = 1; i < _rescaledPositions.Length; ++i)
            {
                total += _rescaledPositions[i];
                _rescaledPositions[i] += _rescaledPositions[i - 1];
            }
            // Rescaled: 0, r0/R, (r0+r1)/R, (r0+r1+r2)/R, ...
            for (int i = 1; i < _rescaledPositions.Length; ++i)
            {
                _rescaledPositions[i] /= total;
            }
        }

        public double Evaluate(double value, double lower, double upper)
        {
            if (Helpers.IsGreaterThanOrEqual(lower, upper, Helpers.SingleEpsilon))
            {
                throw new ArgumentException("upper must be greater than lower");
            }
            double position = (value - lower) / (upper - lower);
            position = Helpers.Clamp(position, 0.0, 1.0);

            // Example: with boundaries 0, 0.25, 1 and a position of 0.5, the second region is
            // chosen, with local position (0.5 - 0.25) / 0.75 = 1/3.
            for (int i = 1; i < _rescaledPositions.Length; i++)
            {
                if (position < _rescaledPositions[i])
                {
                    double startPos = _rescaledPositions[i - 1];
                    double endPos = _rescaledPositions[i];
                    double pos = (position - startPos) / (endPos - startPos);
                    pos = Helpers.Clamp(pos, 0.0, 1.0);
                    return _delegates[i - 1](pos);
                }
            }
            // A position of 1 (a value at or above upper) is not below any boundary, so the last
            // delegate receives 1.0.
            return _delegates[_delegates.Length - 1](1.0);
        }
    }
}
