using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A Piecewise-linear transfer function.
    /// </summary>
    [DataContract(Name = "PiecewiseLinear", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public sealed class PiecewiseLinear : TransferFunction, IEquatable<PiecewiseLinear>
    {
        /// <summary>
        /// _dataPoints and _colorPoints are parallel arrays of equal length, with _dataPoints
        /// ascending and index i pairing a data value with its colour. Data contract
        /// deserialization does not run the constructor, so the arrays keep the order they were
        /// serialized in.
        /// </summary>
        [DataMember(Name = "DataPoints")]
        private readonly double[] _dataPoints;
        [DataMember(Name = "ColorPoints")]
        private readonly FloatColor[] _colorPoints;

        /// <summary>
        /// Initializes a new instance of TransferFunction
        /// </summary>
        /// <param name="controlPoints">The control points for the 
        /// transfer function.</param>
        public PiecewiseLinear(IDictionary<double, FloatColor> controlPoints) : this(controlPoints, true, 1.0) { }

        /// <summary>
        /// Initializes a new instance of TransferFunction
        /// </summary>
        /// <param name="controlPoints">The control points for the 
        /// transfer function.</param>
        /// <param name="visible">Whether the transfer function is visible.</param>
        /// <param name="dimmingFactor">Multiplier to apply to the resulting colors.</param>
        public PiecewiseLinear(IDictionary<double, FloatColor> controlPoints, bool visible,
            double dimmingFactor) : base(visible, dimmingFactor)
        {
            if (controlPoints == null)
                throw new ArgumentNullException("controlPoints");

            // This relies on Keys and Values enumerating in matching order, so that each colour
            // lines up with its data value.
            _dataPoints = controlPoints.Keys.ToArray();
            _colorPoints = controlPoints.Values.ToArray();
            // Sorts both arrays by data value and keeps each pair together. The binary search in
            // ColorForData needs this ascending order.
            Array.Sort(_dataPoints, _colorPoints);
        }

        /// <summary>
        /// Gets the mathematical shape of the transfer function.
        /// </summary>
        /// <value>The shape of the transfer function.</value>
        public ImmutableDictionary<double, FloatColor> Shape
        {
            // Returns a new dictionary on every call, so callers never get the internal arrays.
            get { return new ImmutableDictionary<double, FloatColor>(ZipLists(_dataPoints, _colorPoints)); }
        }

        /// <summary>
        /// Returns a copy of the transfer function with a new dimming factor.
        /// </summary>
        /// <param name="dimmingFactor">The new dimming factor.</param>
        /// <returns>The dimmed function.</returns>
        public override TransferFunction WithDimmingFactor(double dimmingFactor)
        {
            // Goes back through the constructor, which sorts the arrays again. They are already
            // sorted at this point.
            return new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>( 
            ZipLists(_dataPoints, _colorPoints)), Visible, dimmingFactor);
        }

        /// <summary>
        /// Returns a copy of the transfer function with changed visibility.
        /// </summary>
        /// <param name="visible">The new visibility.</param>
        /// <returns>The new transfer function.</returns>
        public override TransferFunction WithVisibility(bool visible)
        {
            return new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(
            ZipLists(_dataPoints, _colorPoints)), visible, DimmingFactor);
        }

        /// <summary>
        /// Returns a copy of the transfer function with a new shape.
        /// </summary>
        /// <param name="shape">The new shape.</param>
        /// <returns>The new transfer function.</returns>
        public TransferFunction WithShape(IDictionary<double, FloatColor> shape)
        {
            return new PiecewiseLinear(shape, Visible, DimmingFactor);
        }

        /// <summary>
        /// Returns the color for the given data value.
        /// </summary>
        /// <param name="data">The data</param>
        /// <returns>The color for the data</returns>
        public override FloatColor ColorForData(double data)
        {
            unchecked
            {
                int n = _dataPoints.Length;

                // Trivial cases first.

                if (n <= 0)
                {
                    // With no control points, every value maps to _Transparent.
                    return _Transparent;
                }

                if (n == 1)
                {
                    // With a single control point, every value gets the same colour.
                    return _colorPoints[0];
                }

                /*
                 * Binary search for interval of interest
                 */

                // Just a binary search of _dataPoints for (data), 
                // where the right interval points are sought.
                //
                // Here, i denotes the index for the right interval point, 
                // i.e., (data >= _dataPoints[i-1]) and 
                // (data < _dataPoints[i]).

                int min = 0;
                int max = n;

                while (min < max)
                {
                    int mid = (min + max) / 2;
                    // Equal values move right, so the search finds the first point strictly
                    // greater than data. With points {0, 10, 20} and data 10, the index is 2, the
                    // blend between 10 and 20 has fraction 0, and the result is exactly the colour
                    // at 10.
                    if (data < _dataPoints[mid])
                    {
                        max = mid;
                    }
                    else
                    {
                        min = mid + 1;
                    }
                }

                // Then (i) is the "minimum" such that 
                //  (data < _dataPoints[i]).

                int rightIntervalPointIndex = min;
                // Values below the first point take the first colour, with no extrapolation.
                if (rightIntervalPointIndex <= 0)
                {
                    return _colorPoints[0];
                }
                else if (rightIntervalPointIndex >= n)
                {
                    // Values at or above the last point take the last colour. With points {0, 10,
                    // 20} and data 25, the index is 3 (n).
                    return _colorPoints[n - 1];
                }

                /*
                 * Linear interpolation
                 */

                double leftDataPoint = _dataPoints[rightIntervalPointIndex - 1];
                double rightDataPoint = _dataPoints[rightIntervalPointIndex];

                FloatColor leftColor = _colorPoints[rightIntervalPointIndex - 1];
                FloatColor rightColor = _colorPoints[rightIntervalPointIndex];

                // With left 0, right 10 and data 2.5, the fraction is 0.25.
                double dataFrac = (data - leftDataPoint) / (rightDataPoint - leftDataPoint);

                // Each channel, alpha included, is blended on its own.
                return new FloatColor
                (
                    (float)(leftColor.Red + (rightColor.Red - leftColor.Red) * dataFrac),
                    (float)(leftColor.Green + (rightColor.Green - leftColor.Green) * dataFrac),
                    (float)(leftColor.Blue + (rightColor.Blue - leftColor.Blue) * dataFrac),
                    (float)(leftColor.Alpha + (rightColor.Alpha - leftColor.Alpha) * dataFrac)
                );
            }
        }


        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object"/> is equal to the current
        ///   <see cref="T:System.Object"/>; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj) { return Equals(obj as PiecewiseLinear); }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Equal instances hold element-wise equal arrays, so they always get equal hashes.
            return base.GetHashCode()
                   + _dataPoints.Aggregate(23, (product, next) => product * next.GetHashCode())
                   + _colorPoints.Aggregate(29, (product, next) => product * next.GetHashCode());
        }

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="other">The object to compare with the current object. </param>
        public bool Equals(PiecewiseLinear other)
        {
            // Arrays are compared index by index in sorted order. Two functions built from the
            // same points in any insertion order are therefore equal.
            return base.Equals(other)
                   && _dataPoints.Length == other._dataPoints.Length
                   && !_dataPoints.Where((t, i) => !t.Equals(other._dataPoints[i])).Any()
                   && _colorPoints.Length == other._colorPoints.Length
                   && !_colorPoints.Where((t, i) => !t.Equals(other._colorPoints[i])).Any();
        }

        /// <summary>
        /// Pairs items by index and drops any surplus from the longer list.
        /// </summary>
        static IEnumerable<KeyValuePair<T1, T2>> ZipLists<T1, T2>(IList<T1> t1, IList<T2> t2)
        {
            int minCount = Math.Min(t1.Count, t2.Count);
            List<KeyValuePair<T1, T2>> keyValuePairs = new List<KeyValuePair<T1, T2>>();
            for (var i = 0; i < minCount; i++ )
            {
                keyValuePairs.Add(new KeyValuePair<T1, T2>(t1[i], t2[i]));
            }

            return keyValuePairs;
        }
    }
}
