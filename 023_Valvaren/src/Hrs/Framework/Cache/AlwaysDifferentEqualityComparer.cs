/*
 * Supplies an equality comparer that reports every pair as unequal, exposed through one lazily
 * created shared instance per type argument.
 */
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// Always-different <see cref="IEqualityComparer{T}"/>.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AlwaysDifferentEqualityComparer<T> : IEqualityComparer<T>
    {
        private static AlwaysDifferentEqualityComparer<T> _instance;

        private AlwaysDifferentEqualityComparer()
        {
        }

        #region IEqualityComparer<T> Implementation

        bool IEqualityComparer<T>.Equals(T xT, T yT)
        {
            // Returns false even for the same reference, so any comparison counts as a difference.
            return false;
        }

        int IEqualityComparer<T>.GetHashCode(T obj)
        {
            // Hashing defers to the object itself, so a null argument throws
            // NullReferenceException.
            return obj.GetHashCode();
        }

        #endregion IEqualityComparer<T> Implementation

        /// <summary>
        /// Global <see cref="AlwaysDifferentEqualityComparer{T}"/> instance.
        /// </summary>
        public static AlwaysDifferentEqualityComparer<T> Instance
        {
            get
            {
                // The private constructor makes this getter the only way to get an instance.
                if (_instance == null)
                {
                    _instance = new AlwaysDifferentEqualityComparer<T>();
                }
                return _instance;
            }
        }
    }
}
