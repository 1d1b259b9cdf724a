using System.Collections;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A class which helps to compare two states.
    /// </summary>
    /// <typeparam name="TState">Restricts <typeparamref name="TState"/> to be a IState.</typeparam>
    public sealed class StateEqualityComparer<TState> : IEqualityComparer, IEqualityComparer<TState>
        where TState : class, IState
    {
        /// <summary>
        /// Private so that instances come only from Instance.
        /// </summary>
        private StateEqualityComparer()
        {
        }

        #region IEqualityComparer Members

        bool IEqualityComparer.Equals(object x, object y)
        {
            // Values that aren't a TState turn into null and therefore compare as unequal.
            return Equals(x as TState, y as TState);
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object of type <paramref name="TState"/> to compare.</param>
        /// <param name="y">The second object of type <paramref name="TState"/> to compare.</param>
        /// <returns>
        /// True if the specified objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(TState x, TState y)
        {
            // A null is unequal to everything, including another null, which departs from the
            // usual comparer contract.
            return (x != null)
                && (y != null)
                && (InstanceHelper.InstanceIdFromState(x) == InstanceHelper.InstanceIdFromState(y));
        }

        int IEqualityComparer.GetHashCode(object obj)
        {
            return GetHashCode(obj as TState);
        }
               
        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The System.Object for which a hash code is to be returned.</param>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        public int GetHashCode(TState obj)
        {
            // Null gets a fixed hash, so any null key falls into one bucket.
            return obj != null ? InstanceHelper.InstanceIdFromState(obj) : 41;
        }
               
        /// <summary>
        /// Returns a unique instance.
        /// </summary>
        public static StateEqualityComparer<TState> Instance
        {
            get
            {
                // The lazy creation takes no lock, so two threads can each create an instance;
                // since the comparer has no state, either one behaves the same.
                if (_instance == null)
                {
                    _instance = new StateEqualityComparer<TState>();
                }
                return _instance;
            }
        }

        private static StateEqualityComparer<TState> _instance;

        #endregion
    }
}
