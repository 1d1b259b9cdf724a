namespace Valvaren.Hrs
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Contains helper functions for various comparisons and conversions.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// The smallest value of type <see cref="Single"/> that can be added to or subtracted
        /// from with a meaningful difference.
        /// </summary>
        public static float SingleEpsilon
        {
            // This equals 2^-23, the gap between 1.0f and the next float. It is used as an
            // absolute tolerance, so it only fits values near magnitude 1.
            get { return 1.192093e-07f; }
        }

        /// <summary>
        /// The smallest value of type <see cref="Double"/> that can be added to or subtracted 
        /// from with a meaningful difference.
        /// </summary>
        public static double DoubleEpsilon
        {
            // This equals 2^-52, the gap between 1.0 and the next double. Like the float value, it
            // is an absolute tolerance, not a relative one.
            get { return 2.220446049250313e-16; }
        }

        /// <summary>
        /// Determines if two values of type <see cref="Single"/> are equivalent
        /// given the tolerance of <see cref="SingleEpsilon"/>.
        /// </summary>
        /// <param name="firstValue">The first value to compare.</param>
        /// <param name="secondValue">The second value to compare.</param>
        /// <returns>True if values are equivalent within the standard tolerance.</returns>
        public static bool IsEqual(float firstValue, float secondValue)
        {
            // The tolerance is absolute, so for large values this amounts to exact equality. Near
            // 1e6f, adjacent floats are 0.0625 apart, far more than the tolerance, so two
            // neighbouring floats there compare unequal.
            return IsEqual(firstValue, secondValue, SingleEpsilon);
        }

        /// <summary>
        /// Determines if two values of type <see cref="Single"/> are equivalent
        /// given an allowable tolerance.
        /// </summary>
        /// <param name="firstValue">The first value to compare.</param>
        /// <param name="secondValue">The second value to compare.</param>
        /// <param name="tolerance">The maximum allowed difference.</param>
        /// <returns>True if values are equivalent within the supplied tolerance.</returns>
        public static bool IsEqual(float firstValue, float secondValue, float tolerance)
        {
            // The subtraction can overflow to infinity for huge values of opposite sign, which
            // then compares unequal. A NaN on either side always yields false.
            return Math.Abs(firstValue - secondValue) <= tolerance;
        }

        /// <summary>
        /// Determines if two values of type <see cref="Double"/> are equivalent
        /// given the tolerance of <see cref="DoubleEpsilon"/>.
        /// </summary>
        /// <param name="firstValue">The first value to compare.</param>
        /// <param name="secondValue">The second value to compare.</param>
        /// <returns>True if values are equivalent within the standard tolerance.</returns>
        public static bool IsEqual(double firstValue, double secondValue)
        {
            // Doubles near 1e6 are about 1.2e-10 apart, so this overload only matches nearly
            // identical values unless they are small.
            return IsEqual(firstValue, secondValue, DoubleEpsilon);
        }

        /// <summary>
        /// Determines if two values of type <see cref="Double"/> are equivalent
        /// given an allowable tolerance.
        /// </summary>
        /// <param name="firstValue">The first value to compare.</param>
        /// <param name="secondValue">The second value to compare.</param>
        /// <param name="tolerance">The maximum allowed difference.</param>
        /// <returns>True if values are equivalent within the supplied tolerance.</returns>
        public static bool IsEqual(this double firstValue, double secondValue, double tolerance)
        {
            return Math.Abs(firstValue - secondValue) <= tolerance;
        }

        /// <summary>
        /// Determines if one value is less than another within a specified tolerance
        /// </summary>
        /// <param name="firstValue">The first value to compare.</param>
        /// <param name="secondValue">The second value to compare.</param>
        /// <param name="tolerance">The maximum allowed difference.</param>
        /// <returns>True if first value is less than second within a tolerance.</returns>
        public static bool IsLessThan(double firstValue, double secondValue, double tolerance)
        {
            // The tolerance makes this lenient rather than strict. With tolerance 0.01,
            // IsLessThan(1.005, 1.0) is true, because 1.005 < 1.01.
            return firstValue < secondValue + tolerance;
        }

        /// <summary>
        /// Determines if one value is less than or equal to another within a specified tolerance
        /// </summary>
        /// <param name="firstValue">The first value to compare.</param>
        /// <param name="secondValue">The second value to compare.</param>
        /// <param name="tolerance">The maximum allowed difference.</param>
        /// <returns>True if first value is less than or equal to second within a tolerance.</returns>
        public static bool IsLessThanOrEqual(double firstValue, double secondValue, double tolerance)
        {
            // Any first value up to secondValue + tolerance passes, so IsLessThanOrEqual(1.01,
            // 1.0, 0.01) is true.
            return firstValue <= secondValue + tolerance;
        }

        /// <summary>
        /// Determines if one value is greater than another within a specified tolerance
        /// </summary>
        /// <param name="firstValue">The first value to compare.</param>
        /// <param name="secondValue">The second value to compare.</param>
        /// <param name="tolerance">The maximum allowed difference.</param>
        /// <returns>True if first value is greater than second within a tolerance.</returns>
        public static bool IsGreaterThan(double firstValue, double secondValue, double tolerance)
        {
            // The tolerance is subtracted, so values slightly below the second value still count.
            // With tolerance 0.01, IsGreaterThan(0.995, 1.0) is true.
            return firstValue > secondValue - tolerance;
        }

        /// <summary>
        /// Determines if one value is greater than or equal to another within a specified tolerance
        /// </summary>
        /// <param name="firstValue">The first value to compare.</param>
        /// <param name="secondValue">The second value to compare.</param>
        /// <param name="tolerance">The maximum allowed difference.</param>
        /// <returns>True if first value is greater than or equal to second within a tolerance.</returns>
        public static bool IsGreaterThanOrEqual(double firstValue, double secondValue, double tolerance)
        {
            // This mirrors IsLessThanOrEqual: IsGreaterThanOrEqual(0.99, 1.0, 0.01) is true.
            return firstValue >= secondValue - tolerance;
        }

        /// <summary>
        /// Clamps a value between a minimum and maximum value.
        /// </summary>
        /// <typeparam name="T">Type of the value to clamp.</typeparam>
        /// <param name="value">Value to clamp.</param>
        /// <param name="min">Minimum possible value.</param>
        /// <param name="max">Maximum possible value.</param>
        /// <returns>The clamped value.</returns>
        public static T Clamp<T>(this T value, T min, T max) where T : IComparable<T>
        {
            // The min check runs first. If min is greater than max, a value below min returns min,
            // and any other value above max returns max.
            if (value.CompareTo(min) < 0)
            {
                return min;
            }
            if (value.CompareTo(max) > 0)
            {
                return max;
            }
            return value;
        }

        /// <summary>
        /// Converts an angle in degrees to an equivalent angle in radians.
        /// </summary>
        /// <param name="degrees">The angle in degrees.</param>
        /// <returns>The angle in radians.</returns>
        public static double DegreesToRadians(double degrees)
        {
            // For example, 90 degrees gives PI / 2, about 1.5708. No wrapping is done, so 540
            // degrees gives 3 * PI.
            return Math.PI * (degrees / 180.0);
        }

        /// <summary>
        /// Converts an angle in radians to an equivalent angle in degrees.
        /// </summary>
        /// <param name="radians">The angle in radians.</param>
        /// <returns>The angle in degrees.</returns>
        public static double RadiansToDegrees(double radians)
        {
            // This is the inverse of DegreesToRadians. The result is not normalised to a 0 to 360
            // range.
            return 180.0 * (radians/Math.PI);
        }

        /// <summary>
        /// Determines if two given planes are coplanar within given tolerances.
        /// </summary>
        /// <param name="pointOnPlane1">A point on the first plane.</param>
        /// <param name="normalOfPlane1">Normal of the first plane.</param>
        /// <param name="pointOnPlane2">A point on the second plane.</param>
        /// <param name="normalOfPlane2">Normal of the second plane.</param>
        /// <param name="distanceEpsilon">An epsilon that accounts for the distance between the planes.</param>
        /// <param name="angleEpsilon">An epsilon that accounts for the angle between the planes in radians.</param>
        /// <returns>True if given planes are coplanar within given tolerances.</returns>
        public static bool AreCoplanar(
            Vector3 pointOnPlane1, Vector3 normalOfPlane1,
            Vector3 pointOnPlane2, Vector3 normalOfPlane2,
            double distanceEpsilon, double angleEpsilon)
        {
            // This requires the normals to point the same way within angleEpsilon. Two normals
            // pointing in opposite directions give an angle near PI, so such planes are not
            // reported as coplanar.
            double angleBetween = normalOfPlane1.AngleInRadians(normalOfPlane2);

            // Both points are projected onto the first plane's normal. The second normal only
            // affects the angle test, and the distance is measured along normal 1 in its own
            // units.
            double distToPlane1 = normalOfPlane1.DotProduct(pointOnPlane1);
            double distToPlane2 = normalOfPlane1.DotProduct(pointOnPlane2);

            // The distance check is in the units of normal 1. If that normal has length 2, a true
            // gap of 0.5 shows up as 1.0, so distanceEpsilon assumes whatever length the callers'
            // normals have.
            double distBetween = Math.Abs(distToPlane1 - distToPlane2);

            if (IsEqual(distBetween, 0.0, distanceEpsilon)
                && IsEqual(angleBetween, 0.0, angleEpsilon))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if two given planes are coplanar within given tolerances.
        /// </summary>
        /// <param name="pointOnPlane1">A point on the first plane.</param>
        /// <param name="normalOfPlane1">Normal of the first plane.</param>
        /// <param name="directionOfPlane1">Direction of the first plane.</param>
        /// <param name="pointOnPlane2">A point on the second plane.</param>
        /// <param name="normalOfPlane2">Normal of the second plane.</param>
        /// <param name="directionOfPlane2">Direction of the second plane.</param>
        /// <param name="distanceEpsilon">An epsilon that accounts for the distance between the planes.</param>
        /// <param name="angleEpsilon">An epsilon that accounts for the angle between the planes in radians.</param>
        /// <returns>True if given planes are coplanar within given tolerances.</returns>
        public static bool AreCoplanar(
            Vector3 pointOnPlane1, Vector3 normalOfPlane1, Vector3 directionOfPlane1,
            Vector3 pointOnPlane2, Vector3 normalOfPlane2, Vector3 directionOfPlane2,
            double distanceEpsilon, double angleEpsilon)
        {
            // The in-plane directions must also match within angleEpsilon. The same angle
            // tolerance is then reused for the normals in the inner call.
            double angleBetween = directionOfPlane1.AngleInRadians(directionOfPlane2);

            if (IsEqual(angleBetween, 0.0, angleEpsilon) 
                && AreCoplanar(pointOnPlane1, normalOfPlane1, pointOnPlane2, normalOfPlane2, distanceEpsilon, angleEpsilon))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if two given vectors are codirectional within a given tolerance.
        /// </summary>
        /// <param name="a">A vector.</param>
        /// <param name="b">A second vector.</param>
        /// <param name="toleranceInRadians">The maximum angle in radians that can separate given vectors.</param>
        /// <returns>True if two given vectors are codirectional.</returns>
        public static bool AreCodirectional(Vector3 a, Vector3 b, double toleranceInRadians)
        {
            // When the angle cannot be computed, the vectors are treated as not codirectional
            // instead of being measured.
            if (!a.AngleInRadiansIsValid(b))
            {
                return false;
            }

            // The comparison is strict, so an angle exactly equal to the tolerance fails. A
            // tolerance of 0 can therefore never pass.
            return a.AngleInRadians(b) < toleranceInRadians;
        }

        /// <summary>
        /// Calculates the minimum of a given set of values.
        /// </summary>
        /// <param name="values">A collection of values to consider in calculating the minimum.</param>
        /// <returns>The minimum value of the given collection.</returns>
        public static double Min(params double[] values)
        {
            // At least two values are required. Min(5.0) and Min() throw ArgumentException rather
            // than returning the single value.
            return ChainBinaryOperation(Math.Min, values);
        }

        /// <summary>
        /// Calculates the maximum of a given set of values.
        /// </summary>
        /// <param name="values">A collection of values to consider in calculating the maximum.</param>
        /// <returns>The maximum value of the given collection.</returns>
        public static double Max(params double[] values)
        {
            // Math.Max returns NaN if either argument is NaN, so one NaN in the values makes the
            // whole result NaN. The same is true of Min.
            return ChainBinaryOperation(Math.Max, values);
        }

        /// <summary>
        /// Performs a binary operation on a set of values repeatedly until all values in the set have been operated upon.
        /// </summary>
        /// <typeparam name="TValue">The type of values on which the operation is supported.</typeparam>
        /// <param name="binaryOp">A function that performs the operation on given values.</param>
        /// <param name="values">The values from which to draw arguments for the function.</param>
        /// <returns>The result of the chained operation.</returns>
        private static TValue ChainBinaryOperation<TValue>(BinaryOperation<TValue> binaryOp, params TValue[] values)
        {
            // A null array, such as Min(null), makes this line throw NullReferenceException before
            // the argument check runs.
            int numValues = values.Length;
            if (numValues < 2)
            {
                throw new ArgumentException("Require at least two arguments");
            }

            // The first two values seed the accumulator, which is why a single value is rejected
            // instead of being returned.
            TValue accumulator = binaryOp(values[0], values[1]);
            for (int i = 2; i < numValues; ++i)
            {
                accumulator = binaryOp(accumulator, values[i]);
            }

            return accumulator;
        }

        /// <summary>
        /// A binary operation on two values of the given type.
        /// </summary>
        /// <typeparam name="TValue">Type of values on which the binary operation is supported.</typeparam>
        /// <param name="v1">First value.</param>
        /// <param name="v2">Second value.</param>
        /// <returns>The result of the binary operation between both values.</returns>
        private delegate TValue BinaryOperation<TValue>(TValue v1, TValue v2);

        /// <summary>
        /// Converts between collections of objects from one type to another.
        /// </summary>
        /// <typeparam name="TInput">The type of the input collection.</typeparam>
        /// <typeparam name="TOutput">The type the input collection must be converted to.</typeparam>
        /// <param name="input">The collection of objects to be converted.</param>
        /// <param name="converter">The converter that performs the actual conversion between object types.</param>
        /// <returns>The collection of converted objects.</returns>
        public static ICollection<TOutput> ConvertAll<TInput, TOutput>(IEnumerable<TInput> input, Converter<TInput, TOutput> converter)
        {
            // The conversion runs eagerly: the converter is called once per item, in input order,
            // before this method returns.
            List<TOutput> output = new List<TOutput>();
            foreach (TInput inputItem in input)
            {
                output.Add(converter(inputItem));
            }
            return output;
        }

        /// <summary>
        /// Converts a given value in millimeters to inches.
        /// </summary>
        /// <param name="millimetersToConvert">The millimeters value to convert.</param>
        /// <returns>The millimeters value converted to inches.</returns>
        public static double ConvertMMToInches(double millimetersToConvert)
        {
            // There are exactly 25.4 mm per inch, so 50.8 mm gives 2.0.
            return millimetersToConvert / 25.4;
        }

        /// <summary>
        /// Filters out a collection of values eliminating consecutive duplicates as determined by the function
        /// given.
        /// </summary>
        /// <typeparam name="T">Type of the enumeration being filtered.</typeparam>
        /// <param name="enumerable">The collection of items to filter.</param>
        /// <param name="predicate">A function that determines whether two consecutive items are duplicates.</param>
        /// <returns>A collection of items with no back to back duplicates.</returns>
        public static IEnumerable<T> FilterConsecutiveDuplicates<T>(IEnumerable<T> enumerable, Func<T, T, bool> predicate)
        {
            // This is an iterator, so nothing runs, including any exception for a null enumerable,
            // until the caller starts enumerating.
            IEnumerator<T> e = enumerable.GetEnumerator();

            if (e.MoveNext())
            {
                // The first item is always yielded, even if it would match later items.
                T previousItem = e.Current;
                yield return previousItem;
                while (e.MoveNext())
                {
                    T currentItem = e.Current;
                    if (!predicate(previousItem, currentItem))
                    {
                        yield return currentItem;
                    }
                    // Each item is compared with the item just before it, not with the last item
                    // yielded. In a run a, b, c where a~b and b~c hold, b and c are both dropped
                    // even if a and c differ.
                    previousItem = currentItem;
                }
            }
        }
    }
}
