using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A list that cannot change once built; two collections are equal when they hold equal items
    /// in the same order.
    /// </summary>
    [DataContract(Namespace = MetaData.HrsNamespace)]
    public class ImmutableCollection<T> : IList<T>, IEquatable<ImmutableCollection<T>>
    {
        private static readonly ImmutableCollection<T> _Empty = new ImmutableCollection<T>();

        [DataMember(Name = "Items")]
        private T[] _items;

        public ImmutableCollection()
        {
            _items = new T[0];
        }

        public ImmutableCollection(IEnumerable<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            _items = collection.ToArray();
        }

        /// <summary>
        /// A collection of the given items, in order; the array is copied.
        /// </summary>
        public ImmutableCollection(params T[] items)
            : this((IEnumerable<T>)items)
        {
        }

        public static ImmutableCollection<T> Empty
        {
            get { return _Empty; }
        }

        private T[] Items
        {
            get { return _items ?? (_items = new T[0]); }
        }

        public int Count
        {
            get { return Items.Length; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public T this[int index]
        {
            get { return Items[index]; }
            set { throw new NotSupportedException("Cannot modify an ImmutableCollection"); }
        }

        /// <summary>
        /// A new collection with the item appended; this one is unchanged.
        /// </summary>
        public ImmutableCollection<T> WithAdded(T item)
        {
            return new ImmutableCollection<T>(Items.Concat(new[] { item }));
        }

        /// <summary>
        /// A new collection without the first occurrence of the item; this one is unchanged.
        /// </summary>
        public ImmutableCollection<T> WithRemoved(T item)
        {
            var items = Items.ToList();
            items.Remove(item);
            return new ImmutableCollection<T>(items);
        }

        /// <summary>
        /// A new collection without the item at the index; this one is unchanged.
        /// </summary>
        public ImmutableCollection<T> WithRemovedAt(int index)
        {
            var items = Items.ToList();
            items.RemoveAt(index);
            return new ImmutableCollection<T>(items);
        }

        public int IndexOf(T item)
        {
            return Array.IndexOf(Items, item);
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)Items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void IList<T>.Insert(int index, T item)
        {
            throw new NotSupportedException("Cannot modify an ImmutableCollection");
        }

        void IList<T>.RemoveAt(int index)
        {
            throw new NotSupportedException("Cannot modify an ImmutableCollection");
        }

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException("Cannot modify an ImmutableCollection");
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException("Cannot modify an ImmutableCollection");
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException("Cannot modify an ImmutableCollection");
        }

        public bool Equals(ImmutableCollection<T> other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            return ReferenceEquals(this, other) || Items.SequenceEqual(other.Items);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ImmutableCollection<T>);
        }

        public override int GetHashCode()
        {
            int hash = Count;
            foreach (var item in Items)
            {
                hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
            }
            return hash;
        }
    }

    /// <summary>
    /// Builds ImmutableCollections with the item type inferred.
    /// </summary>
    public static class ImmutableCollection
    {
        public static ImmutableCollection<T> Create<T>(IEnumerable<T> collection)
        {
            return new ImmutableCollection<T>(collection);
        }

        /// <summary>
        /// A collection of the given items, in order. It takes at least two items so that a single
        /// argument, such as a List&lt;T&gt;, still goes to Create(IEnumerable&lt;T&gt;): with
        /// params T[] alone, T would be inferred as the list type and the result would be a
        /// collection holding the one list.
        /// </summary>
        public static ImmutableCollection<T> Create<T>(T first, T second, params T[] rest)
        {
            return new ImmutableCollection<T>(new[] { first, second }.Concat(rest));
        }
    }
}
