/*
 * Keeps the minimum, running average, maximum and count of a series of doubles as an immutable
 * value. AddValue returns a new instance and leaves this one unchanged, so callers must store the
 * result.
 */
using System;
using System.Globalization;

namespace Valvaren.Hrs.Logging
{
	/// <summary>
	/// The default value has Count 0 and stands for no samples yet.
	/// </summary>
	public struct MinAvgMax : IEquatable<MinAvgMax>
	{
		public MinAvgMax(double minimum, double average, double maximum, int count)
			: this()
		{
			Minimum = minimum;
			Average = average;
			Maximum = maximum;
			Count = count;
		}

		public double Minimum { get; private set; }
		public double Average { get; private set; }
		public double Maximum { get; private set; }
		public int Count { get; private set; }

		public static bool operator ==(MinAvgMax minAvgMaxA, MinAvgMax minAvgMaxB)
		{
			return minAvgMaxA.Equals(minAvgMaxB);
		}

		public static bool operator !=(MinAvgMax minAvgMaxA, MinAvgMax minAvgMaxB)
		{
			return !(minAvgMaxA.Equals(minAvgMaxB));
		}

		public override bool Equals(object obj)
		{
			return (obj is MinAvgMax) && Equals((MinAvgMax)obj);
		}

		/// <summary>
		/// All four fields must match exactly, with no tolerance for floating-point rounding.
		/// </summary>
		public bool Equals(MinAvgMax other)
		{
			return other.Average.Equals(Average)
				&& other.Count.Equals(Count)
				&& other.Maximum.Equals(Maximum)
				&& other.Minimum.Equals(Minimum);
		}

		public override int GetHashCode()
		{
			return 13 +
					17 * Average.GetHashCode() +
					19 * Count.GetHashCode() +
					23 * Maximum.GetHashCode() +
					29 * Minimum.GetHashCode();
		}

		public MinAvgMax AddValue(double value)
		{
			double minimum, maximum;
			// With no samples, the stored Minimum and Maximum (0 by default) are ignored, so the
			// first value sets both.
			if (Count == 0)
			{
				minimum = value;
				maximum = value;
			}
			else
			{
				minimum = (value < Minimum) ? value : Minimum;
				maximum = (value > Maximum) ? value : Maximum;
			}
			// The sum is rebuilt from average times count; e.g. average 50 over 2 values plus 20
			// gives 120 / 3 = 40.
			double currentSum = Average * Count;
			currentSum = currentSum + value;
			int newCount = Count + 1;
			return new MinAvgMax(minimum, (currentSum / newCount), maximum, newCount);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture,
								"min/avg/max (count): {0:F2}/{1:F2}/{2:F2} ({3})",
								Minimum, Average, Maximum, Count);
		}
	}
}
