using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// An observable collection of T shown to its readers as a read-only observable collection of
    /// the base type TBase: changes made through the wrapper show in Observable.
    /// </summary>
    public class ContravariantObservableCollectionWrapper<TBase, T> : ICollection<T> where T : TBase
    {
        /// <summary>
        /// The items, each a T: only the wrapper adds to it.
        /// </summary>
        readonly ObservableCollection<TBase> _observed = new ObservableCollection<TBase>();

        public ContravariantObservableCollectionWrapper()
        {
            Observable = new ReadOnlyObservableCollection<TBase>(_observed);
        }

        public ContravariantObservableCollectionWrapper(IEnumerable<T> items)
            : this()
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// The items as TBase; it follows every change made through the wrapper.
        /// </summary>
        public ReadOnlyObservableCollection<TBase> Observable { get; private set; }

        public int Count
        {
            get { return _observed.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            _observed.Add(item);
        }

        public bool Remove(T item)
        {
            return _observed.Remove(item);
        }

        public void Clear()
        {
            _observed.Clear();
        }

        public bool Contains(T item)
        {
            return _observed.Contains(item);
        }

        /// <summary>
        /// Checks its arguments as List&lt;T&gt;.CopyTo does before copying anything.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            if (array.Length - arrayIndex < _observed.Count)
            {
                throw new ArgumentException("The array is too short to hold the items from arrayIndex on.");
            }

            for (int i = 0; i < _observed.Count; i++)
            {
                array[arrayIndex + i] = (T)_observed[i];
            }
        }

        /// <summary>
        /// Throws, as a list's enumerator does, if the collection changes while enumerating.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _observed.Cast<T>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
