using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Immutable Set interface, usefull for simply passing around collections that are dynamic
    /// but clients dont need to modify..useful for reference counted objects where the list
    /// changes but you only need read-access to the collection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ReadOnlySet<T> : ISet<T>
    {
        private readonly ISet<T> _set;
        
        /// <summary>
        /// The set is wrapped rather than copied, so changes made by whoever owns it show through
        /// this view.
        /// </summary>
        public ReadOnlySet(ISet<T> set)
        {
            if(set == null)
            {
                throw new ArgumentNullException("set");
            }
            _set = set;
        }

        #region Modification methods..not-allowed

        public void Add(T item)
        {
            throw new NotSupportedException("Cannot modify a ReadOnlySet");
        }

        public ISet<T> Clone()
        {
            // Unlike the other methods in this region, Clone, Intersection, Union and
            // SetDifference do not throw; they return results from the wrapped set, so they never
            // modify this view.
            return _set.Clone();
        }

        public void AddRange(IEnumerable<T> collection)
        {
            throw new NotSupportedException("Cannot modify a ReadOnlySet");
        }

        public void RemoveRange(IEnumerable<T> collection)
        {
            throw new NotSupportedException("Cannot modify a ReadOnlySet");
        }

        public ISet<T> Intersection(IEnumerable<T> enumerable)
        {
            return _set.Intersection(enumerable);
        }

        public ISet<T> Union(IEnumerable<T> enumerable)
        {
            return _set.Union(enumerable);
        }

        public ISet<T> SetDifference(IEnumerable<T> enumerable)
        {
            return _set.SetDifference(enumerable);
        }

        public T this[int index]
        {
            get
            {
                return _set[index];
            }
        }

        public void Clear()
        {
            throw new NotSupportedException("Cannot modify a ReadOnlySet");
        }

        #endregion

        #region const methods....

        public bool Contains(T item)
        {
            return _set.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _set.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _set.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        #endregion

        public bool Remove(T item)
        {
            throw new NotSupportedException("Cannot modify a ReadOnlySet");
        }

        #region Implemented here "passthrough" methods

        public IEnumerator<T> GetEnumerator()
        {
            return _set.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_set).GetEnumerator();
        }

        #endregion

        public override bool Equals(object obj) 
        {
            // An object that is not an ISet<T> becomes null here and is compared as null.
            return Equals(obj as ISet<T>); 
        }

        public bool Equals(ISet<T> other) 
        {
            return _set.Equals(other);
        }

        /// <summary>
        /// The hash comes from the wrapped set, so it matches how Equals forwards to that set.
        /// </summary>
        public override int GetHashCode() 
        {
            //I'm sort of ok with this as a hash code for this..its not exactly going to be optimal
            //but it is easily computed, and can still be useful for dictionary stuff..
            return _set.GetHashCode();
        }
    }
}
