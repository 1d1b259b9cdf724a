/*
 * Keeps unique items in a List sorted by the comparer. Insert, Contains and Remove all
 * binary-search that list, so the comparer, not Equals, decides which items count as duplicates.
 * QuickAdd appends without searching and is used only by Clone, which copies an already sorted
 * list. Intersection, Union and SetDifference build a new set and leave this one unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs
{
	public class Set<T> : ISet<T>
	{
		readonly List<T> _list;
		readonly IComparer<T> _comparer;

		/// <summary>
		/// Chains to the collection constructor, which supplies Comparer&lt;T&gt;.Default.
		/// </summary>
		public Set()
			: this(new List<T>())
		{
		}

		public Set(IComparer<T> comparer)
			: this(new List<T>(), comparer)
		{
		}

		/// <summary>
		/// Items may arrive in any order: new Set&lt;int&gt;(3, 1, 2) stores 1, 2, 3.
		/// </summary>
		public Set(params T[] items)
			: this(items.AsEnumerable())
		{
		}

		public Set(IEnumerable<T> collection)
			: this(collection, Comparer<T>.Default)
		{
		}

		public Set(IEnumerable<T> collection, IComparer<T> comparer)
		{
			_list = new List<T>();
			_comparer = comparer;
			AddRange(collection);
		}

		public void Add(T item)
		{
			Insert(item);
		}

		public void AddRange(IEnumerable<T> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			foreach (var item in collection)
			{
				Insert(item);
			}
		}

		protected bool Insert(T obj)
		{
			int found;
			// When the item is absent, BinarySearch returns the complement of its insertion index.
			// For the list [1, 3], inserting 2 returns -2, and ~(-2) = 1 gives [1, 2, 3].
			if ((found = _list.BinarySearch(obj, _comparer)) < 0)
			{
				_list.Insert(~found, obj);
				// Returns false when the item was added and true when an equal item already
				// existed, in which case the list is left unchanged.
				return false;
			}
			return true;
		}

		//Faster add for items that we know are not in collection
		protected void QuickAdd(T item)
		{
			_list.Add(item);
		}

		public void Clear()
		{
			_list.Clear();
		}

		public ISet<T> Clone()
		{
			var clone = new Set<T>(_comparer);
			foreach (var t in _list)
			{
				// Appending in source order keeps the clone sorted without any search.
				clone.QuickAdd(t);
			}
			return clone;
		}

		public bool Contains(T item)
		{
			return (_list.BinarySearch(item, _comparer) >= 0);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ISet<T>);
		}

		public bool Equals(ISet<T> other)
		{
			if ((other == null) || (other.Count != Count))
			{
				return false;
			}
			// Compares position by position, so it only matches when the other set yields its
			// items in the same comparer order.
			for (var i = 0; i < Count; i++)
			{
				if (_comparer.Compare(this[i], other[i]) != 0)
				{
					return false;
				}
			}

			return true;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		public override int GetHashCode()
		{
			// Adds 13 to 17 times each item's hash. For items hashing to 1 and 2 this gives 13 +
			// 17 + 34 = 64.
			var hashCode = _list.Aggregate(13, (hash, item) => hash + (17 * item.GetHashCode()));
			return hashCode;
		}

		public ISet<T> Intersection(IEnumerable<T> enumerable)
		{
			var result = new Set<T>(_comparer);
			foreach (var item in enumerable)
			{
				if (Contains(item))
				{
					// Adds the argument's instance, not the stored one, and ignores repeats in the
					// argument.
					result.Add(item);
				}
			}
			return result as ISet<T>;
		}

		public ISet<T> Union(IEnumerable<T> enumerable)
		{
			var copyToReturn = Clone();
			foreach (var item in enumerable)
			{
				copyToReturn.Add(item);
			}
			return copyToReturn;
		}

		public ISet<T> SetDifference(IEnumerable<T> enumerable)
		{
			var copyToReturn = Clone();
			foreach (var item in enumerable)
			{
				copyToReturn.Remove(item);
			}
			return copyToReturn;
		}

		public bool Remove(T item)
		{

			var index = _list.BinarySearch(item, _comparer);
			if (index >= 0)
			{
				_list.RemoveAt(index);
				return true;
			}
			return false;
		}

		public void RemoveRange(IEnumerable<T> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			foreach (var item in collection)
			{
				Remove(item);
			}
		}

		public T this[int index]
		{
			get
			{
				return _list[index];
			}
		}

		public int Count
		{
			get
			{
				return _list.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return ((ICollection<T>)_list).IsReadOnly;
			}
		}
	}
}
