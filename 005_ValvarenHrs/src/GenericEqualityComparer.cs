using System;
using System.Collections.Generic;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Allows customer IEqualityComparer's to be written using linq compound 
    /// conditions..e.g. a == b && c == d. Makes complex comparisons much
    /// easier and more intuitive..
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GenericEqualityComparer<T> : EqualityComparer<T>
    {
        #region private fields

        private readonly Func<T, T, bool> _equalsDelegate;
        private readonly Func<T, int> _getHashCodeDelegate;

        #endregion

        /// <summary>
        /// Constructor for use of implementing an IEqualityComparer<T>...not
        /// that you'd implement IEqualityComparer as the default hashcode
        /// returns 1...you'd need a proper HashCode too...
        /// </summary>
        /// <param name="equalsDelegate"></param>
        public GenericEqualityComparer(Func<T, T, bool> equalsDelegate)
            : this(equalsDelegate, o => 1)
        {
        }

        /// <summary>
        /// Constructor for use of implementing an IEqualityComparer<T>
        /// </summary>
        /// <param name="equalsDelegate"></param>
        /// <param name="getHashCodeDelegate"></param>
        public GenericEqualityComparer(Func<T, T, bool> equalsDelegate, Func<T, int> getHashCodeDelegate)
        {
            _equalsDelegate = equalsDelegate;
            _getHashCodeDelegate = getHashCodeDelegate;
        }

        /// <summary>
        /// Two nulls count as equal and one null never matches, so the equals delegate is only ever
        /// called with two non-null values.
        /// </summary>
        public override bool Equals(T x, T y)
        {
            bool xNull = ReferenceEquals(x, null);
            bool yNull = ReferenceEquals(y, null);

            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return _equalsDelegate(x, y);
        }

        /// <summary>
        /// Objects the delegate calls equal must get the same hash here, or hashed collections will
        /// keep both as separate entries.
        /// </summary>
        public override int GetHashCode(T obj)
        {
            return _getHashCodeDelegate(obj);
        }
    }
}
