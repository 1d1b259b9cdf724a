using System;

namespace Ok.Primitives
{
    /// <summary>
    ///     Describes a structure used to represent 2-component mathematical vectors.
    /// </summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        /// <summary>
        ///     Holds the x-value.
        /// </summary>
        private double _x;
        /// <summary>
        ///     Holds the y value.
        /// </summary>
        private double _y;

        /// <summary>
        ///     Constructs a new <see cref="Vector2" /> instance using the given <paramref name="x" /> and
        ///     <paramref name="y" />  values.
        /// </summary>
        /// <param name="x">The x-component of the vector.</param>
        /// <param name="y">The y-component of the vector.</param>
        public Vector2(double x, double y) { _x = x; _y = y; }

        /// <summary>
        ///     Gets or sets the x-coordinate.
        /// </summary>
        public double X { get { return _x; } set { _x = value; } }
        /// <summary>
        ///     Gets or sets the y-coordinate.
        /// </summary>
        public double Y { get { return _y; } set { _y = value; } }

        /// <summary>
        ///     Gets or sets the value at position <paramref name="index" /> (zero based).
        /// </summary>
        /// <param name="index">The index of the element to get or set.</param>
        /// <returns>The element of the 2-tuple.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the given <paramref name="index" /> is outside the size of the tuple.</exception>
        public double this[int index]
        {
            get
            {
                // Index 0 maps to X and index 1 to Y.
                switch (index)
                {
                    case 0: return _x;
                    case 1: return _y;
                    // Any other index throws InvalidOperationException rather than
                    // IndexOutOfRangeException, so callers must catch that type.
                    default:
                        {
                            throw new InvalidOperationException("Vector2: Invalid index " + index);
                        }
                }
            }

            set
            {
                // Vector2 is a struct, so the setter changes only the variable it is invoked on.
                // Copies held elsewhere keep their old values.
                switch (index)
                {
                    case 0: _x = value; break;
                    case 1: _y = value; break;
                    default:
                        {
                            throw new InvalidOperationException("Vector2: Invalid index " + index);
                        }
                }
            }
        }

        /// <summary>
        ///     Gets the string representation of the instance.
        /// </summary>
        /// <returns>The string representation of the instance.</returns>
        public override string ToString()
        {
            // Doubles are formatted with the current culture, so under a comma-decimal locale
            // (1.5, 2) prints as "Vector2(1,5,2)".
            return "Vector2(" + _x + "," + _y + ")";
        }

        /// <summary>
        ///     Compares the current instance with the provided <see cref="object" />.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns><c>True</c> if values are equal; <c>false</c> otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Unboxes only a Vector2; null and other types give false. Components are compared
            // exactly, so a vector holding NaN is not equal to itself.
            return obj is Vector2 && Equals((Vector2)obj);
        }

        /// <summary>
        ///     Compares the current instance of <see cref="Vector2" /> with the provided <paramref name="other" /> instance.
        /// </summary>
        /// <param name="other">The instance to compare with.</param>
        /// <returns><c>True</c> if values are equal; <c>false</c> otherwise.</returns>
        /// <remarks>This version does not box the <see cref="Vector2" /> instance and is therefore much faster.</remarks>
        public bool Equals(Vector2 other) { return _x == other._x && _y == other._y; }

        /// <summary>
        ///     Returns the hash code for the <see cref="Vector2" /> instance.
        /// </summary>
        /// <returns>The calculated hash code.</returns>
        public override int GetHashCode() { return 13 + 17 * _x.GetHashCode() + 19 * _y.GetHashCode(); }

        /// <summary>
        ///     Gets a value indicating whether two specified <see cref="Vector2" /> instances are not equal.
        /// </summary>
        /// <param name="right">The first instance.</param>
        /// <param name="left">The second instance.</param>
        /// <returns><c>True</c> if the given instances are not equal; otherwise <c>false</c>.</returns>
        public static bool operator !=(Vector2 right, Vector2 left) { return !right.Equals(left); }

        /// <summary>
        ///     Gets a value indicating whether two specified <see cref="Vector2" /> instances are equal.
        /// </summary>
        /// <param name="right">The first instance.</param>
        /// <param name="left">The second instance.</param>
        /// <returns><c>True</c> if the given instances are equal; otherwise <c>false</c>.</returns>
        public static bool operator ==(Vector2 right, Vector2 left) { return right.Equals(left); }
    }
}
