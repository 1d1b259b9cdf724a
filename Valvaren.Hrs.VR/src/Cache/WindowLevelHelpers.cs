/*
 * Converts between window levels and calibrated value ranges, in both floating-point and integer
 * forms. Create is the checked constructor and rejects windows below 1. The floating-point
 * overloads map a range to a window spanning it with the level at its middle, and back again. The
 * integer overload treats the maximum as inclusive, and a rounding helper produces whole-number
 * window levels.
 */
using System;
using System.Globalization;

namespace Valvaren.Hrs.VR.Cache
{
    public static class WindowLevelHelpers
    {
        public static WindowLevel Create(double window, double level)
        {
            if (window < 1.0)
            {
                throw new ArgumentOutOfRangeException("window",
                    string.Format(CultureInfo.InvariantCulture, "WindowLevel.Window ({0}) must be greater than or equal to 1.",
                                  window));
            }

            return new WindowLevel(window, level);
        }

        public static WindowLevel WindowLevelForCalibratedRange(Pair<double> range)
        {
            if (range.Second < range.First)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "The maximum value in the range ({0}) must equal or exceed the range minimum ({1}).",
                                  range.Second, range.First), "range");
            }

            var window = range.Second - range.First;
            var level = range.First + window / 2.0;

            // A zero-width range such as (10, 10) gives window 0, which is raised to 1, with level
            // 10, so equal ends are accepted.
            return Create(Math.Max(1, window), level);
        }

        public static Pair<double> CalibratedRangeForWindowLevel(WindowLevel windowLevel)
        {
            if (windowLevel.Window < 1.0)
            {
                throw new ArgumentOutOfRangeException("windowLevel",
                    string.Format(CultureInfo.InvariantCulture, "WindowLevel.Window ({0}) must be greater than or equal to 1.",
                                  windowLevel.Window));
            }

            // Example: window 100 with level 50 gives the pair (0, 100).
            var min = windowLevel.Level - (windowLevel.Window / 2.0);
            var max = min + windowLevel.Window;

            return new Pair<double>(min, max);
        }

        public static Pair<double> ConvertFromIntegerRangeToFloatingPoint(IntegerRange calibratedVolumeUnitRange)
        {
            var windowLevel = WindowLevelForCalibratedRange(calibratedVolumeUnitRange);

            return CalibratedRangeForWindowLevel(windowLevel);
        }

        public static IntegerRange ConvertFromFloatingPointRangeToInteger(Pair<double> calibratedVolumeUnitRange)
        {
            return DataHelpers.MinMaxFor(RoundToIntegerWindowLevel(WindowLevelForCalibratedRange(calibratedVolumeUnitRange)));
        }

        public static WindowLevel RoundToIntegerWindowLevel(WindowLevel windowLevel)
        {
            // Floor of x + 0.5 rounds halves upward, so 2.5 becomes 3 and -2.5 becomes -2. A
            // window below 0.5 still ends up as 1.
            return Create(Math.Max(1.0, Math.Floor(windowLevel.Window + 0.5)), Math.Floor(windowLevel.Level + 0.5));
        }

        public static WindowLevel WindowLevelForCalibratedRange(IntegerRange range)
        {
            var window = (range.Max + 1) - range.Min;
            // Ceiling rounds a half-way level upward, so Min 0 and Max 99 give 50. This overload
            // calls the WindowLevel constructor directly, so it has no order check and no
            // minimum-window check.
            var level = (int)Math.Ceiling((range.Max + (double)range.Min) / 2);
            return new WindowLevel(window, level);
        }
    }
}
