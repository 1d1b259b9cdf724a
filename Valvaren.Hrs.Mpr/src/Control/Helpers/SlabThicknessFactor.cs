/*
 * Holds a threshold paired with a factor as a value type with no setters, compared field by field
 * so that two instances with the same numbers are equal and hash alike.
 */
namespace Valvaren.Hrs.Mpr.Control.Helpers
{
    public struct SlabThicknessFactor : System.IEquatable<SlabThicknessFactor>
    {
        private double _threshold;
        private double _factor;

        /// <summary>
        /// default(SlabThicknessFactor) skips this constructor and gives a threshold and factor of
        /// 0.
        /// </summary>
        public SlabThicknessFactor(double threshold, double factor)
        {
            this._threshold = threshold;
            this._factor = factor;
        }

        public double Threshold => _threshold;
        public double Factor => _factor;

        public override bool Equals(object obj)
        {
            return obj is SlabThicknessFactor factor && Equals(factor);
        }

        public bool Equals(SlabThicknessFactor other)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so an instance holding NaN
            // still equals itself.
            return other.Threshold.Equals(this.Threshold) && other.Factor.Equals(this.Factor);
        }

        public static bool operator ==(SlabThicknessFactor left, SlabThicknessFactor right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(SlabThicknessFactor left, SlabThicknessFactor right)
        {
            return !left.Equals(right);
        }

        public override int GetHashCode()
        {
            // The different weights 17 and 19 make swapped values, such as (2, 5) and (5, 2),
            // usually hash differently. Overflow wraps in the default unchecked context.
            return 13 + 17 * Threshold.GetHashCode() + 19 * Factor.GetHashCode();
        }
    }
}
