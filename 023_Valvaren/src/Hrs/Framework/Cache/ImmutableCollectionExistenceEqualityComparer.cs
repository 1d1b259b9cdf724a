/*
 * Equality comparer for immutable collections that counts two collections as equal only when they
 * are the same instance or both null, so contents are never compared. One shared comparer is
 * handed out through Instance.
 */
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Cache
{
    public class ImmutableCollectionExistenceEqualityComparer<T> : IEqualityComparer<ImmutableCollection<T>>
    {
        private static ImmutableCollectionExistenceEqualityComparer<T> _instance;

        #region Constructor

        private ImmutableCollectionExistenceEqualityComparer() { }

        #endregion

        #region Public Methods and Operators

        public static ImmutableCollectionExistenceEqualityComparer<T> Instance
        {
            get
            {
                // Created on first access and reused afterwards. The comparer holds no state, so
                // any instance compares the same way.
                if (_instance == null)
                    _instance = new ImmutableCollectionExistenceEqualityComparer<T>();

                return _instance;
            }
        }

        #endregion

        #region Implementation of IEqualityComparer<ImmutableCollection<T>>

        bool IEqualityComparer<ImmutableCollection<T>>.Equals(ImmutableCollection<T> xCollection, ImmutableCollection<T> yCollection)
        {
            // X == null && Y == null -> true
            // X and Y are the same instance -> true
            // otherwise false
            return (xCollection == null && yCollection == null) || ReferenceEquals(xCollection, yCollection);
        }

        int IEqualityComparer<ImmutableCollection<T>>.GetHashCode(ImmutableCollection<T> obj)
        {
            // Hashing delegates to the collection's own GetHashCode.
            return obj.GetHashCode();
        }

        #endregion
    }
}
