using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// An observable collection of T shown to its readers as a read-only observable collection of
    /// the base type TBase: changes made through the wrapper show in Observable.
    /// </summary>
    public class ContravariantObservableCollectionWrapper<TBase, T> : ICollection<T> where T : TBase
    {
        readonly List<T> _items = new List<T>();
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
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            _items.Add(item);
            _observed.Add(item);
        }

        public bool Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            _items.RemoveAt(index);
            _observed.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            _items.Clear();
            _observed.Clear();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
