/*
 * Wraps a Dictionary that is filled once in the constructor and never changed afterwards. Every
 * IDictionary and ICollection mutator throws NotSupportedException, and WithAdded and WithKeyValue
 * return a new instance built from a copy. Lookups and enumeration go through the Items property,
 * which also covers an instance the serializer made without running a constructor. Equality
 * compares contents, and the hash uses only the count and the keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A dictionary that cannot change once built; two dictionaries are equal when they hold the
    /// same keys with equal values.
    /// </summary>
    [DataContract(Namespace = MetaData.HrsNamespace)]
    public class ImmutableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IEquatable<ImmutableDictionary<TKey, TValue>>
    {
        /// <summary>
        /// The only field; the inner Dictionary holds the keys, the values and the key comparer
        /// together.
        /// </summary>
        [DataMember(Name = "Items")]
        private Dictionary<TKey, TValue> _items;

        public ImmutableDictionary()
            : this(Enumerable.Empty<KeyValuePair<TKey, TValue>>())
        {
        }

        public ImmutableDictionary(IEnumerable<KeyValuePair<TKey, TValue>> collection)
            : this(collection, null)
        {
        }

        /// <summary>
        /// Keys are compared with the comparer (the default comparer when null).
        /// </summary>
        public ImmutableDictionary(IEnumerable<KeyValuePair<TKey, TValue>> collection, IEqualityComparer<TKey> comparer)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            // A null comparer makes Dictionary use EqualityComparer<TKey>.Default.
            _items = new Dictionary<TKey, TValue>(comparer);
            foreach (var pair in collection)
            {
                // Add, not the indexer, so a repeated key in the input throws ArgumentException
                // instead of keeping the last value, and a null key throws ArgumentNullException.
                _items.Add(pair.Key, pair.Value);
            }
        }

        private Dictionary<TKey, TValue> Items
        {
            // DataContractSerializer does not run constructors, so _items stays null when the data
            // has no Items; an empty Dictionary with the default comparer is used then.
            get { return _items ?? (_items = new Dictionary<TKey, TValue>()); }
        }

        public TValue this[TKey key]
        {
            get { return Items[key]; }
            set { throw new NotSupportedException("Cannot modify an ImmutableDictionary"); }
        }

        public ICollection<TKey> Keys
        {
            // These are the inner Dictionary's own collections, which reject Add and Remove, so
            // the contents can't be changed through them.
            get { return Items.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return Items.Values; }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// A new dictionary with the pairs added or replacing those of the same key; this one is
        /// unchanged.
        /// </summary>
        public ImmutableDictionary<TKey, TValue> WithAdded(IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            // The copy keeps this dictionary's comparer, so keys it treats as equal stay merged.
            var items = new Dictionary<TKey, TValue>(Items, Items.Comparer);
            foreach (var pair in pairs)
            {
                // The indexer overwrites, so the last pair for a key wins: {a:1} with (a,2) and
                // (a,3) gives {a:3}.
                items[pair.Key] = pair.Value;
            }
            // The constructor copies again with Add; no duplicate can reach it, since the pairs
            // come from a Dictionary.
            return new ImmutableDictionary<TKey, TValue>(items, Items.Comparer);
        }

        /// <summary>
        /// A new dictionary with the key set to the value; this one is unchanged.
        /// </summary>
        public ImmutableDictionary<TKey, TValue> WithKeyValue(TKey key, TValue value)
        {
            return WithAdded(new[] { new KeyValuePair<TKey, TValue>(key, value) });
        }

        public bool ContainsKey(TKey key)
        {
            return Items.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return Items.TryGetValue(key, out value);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)Items).Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)Items).CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
        {
            throw new NotSupportedException("Cannot modify an ImmutableDictionary");
        }

        bool IDictionary<TKey, TValue>.Remove(TKey key)
        {
            throw new NotSupportedException("Cannot modify an ImmutableDictionary");
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException("Cannot modify an ImmutableDictionary");
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Clear()
        {
            throw new NotSupportedException("Cannot modify an ImmutableDictionary");
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException("Cannot modify an ImmutableDictionary");
        }

        public bool Equals(ImmutableDictionary<TKey, TValue> other)
        {
            // With equal counts, finding every key of this one in the other with an equal value is
            // enough.
            if (ReferenceEquals(other, null) || other.Count != Count)
            {
                return false;
            }
            var comparer = EqualityComparer<TValue>.Default;
            foreach (var pair in Items)
            {
                TValue value;
                // The key is looked up with the other dictionary's comparer, and the values
                // compare with EqualityComparer<TValue>.Default.
                if (!other.TryGetValue(pair.Key, out value) || !comparer.Equals(pair.Value, value))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ImmutableDictionary<TKey, TValue>);
        }

        public override int GetHashCode()
        {
            int hash = Count;
            foreach (var pair in Items)
            {
                // XOR ignores enumeration order and values are left out, so dictionaries Equals
                // matches hash alike: count 2 with key hashes 5 and 3 gives 2^5^3 = 4.
                hash ^= pair.Key == null ? 0 : pair.Key.GetHashCode();
            }
            return hash;
        }
    }
}
