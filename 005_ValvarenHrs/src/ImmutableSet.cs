using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs
{
	/// <summary>
	/// Provides an immutable set that can be used in .NET 3.5
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ImmutableSet<T>
		: ReadOnlySet<T>
	{
		/// <summary>
		/// Constructs an instance of an immutable set.
		/// </summary>
		private ImmutableSet() : this(new Set<T>())
		{
		}

		/// <summary>
		/// One shared empty instance per element type. Every caller of Empty gets this same object,
		/// which works only because it can never change.
		/// </summary>
		private static readonly ImmutableSet<T> _EmptyImmutableSet = new ImmutableSet<T>();

		/// <summary>
		/// The static instance of an empty immutable set.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "The method needs to be static in order to get an empty collection")]
		public static ImmutableSet<T> Empty { get { return _EmptyImmutableSet;  } }

		/// <summary>
		/// Constructs an instance of an immutable set.
		/// </summary>
		/// <param name="items">The initial items to include in the set.</param>
		public ImmutableSet(params T[] items)
			: this(items.AsEnumerable())
		{
		}
		
		/// <summary>
		/// Constructs an instance of an immutable set.
		/// </summary>
		/// <param name="collection">The initial items to include in the set.</param>
		public ImmutableSet(IEnumerable<T> collection)
			: this(new Set<T>(collection))
		{
		}

		/// <summary>
		/// Constructs an instance of an immutable set.
		/// </summary>
		/// <param name="collection">The initial items to include in the set.</param>
		/// <param name="comparer">The object that will be used to compare values in the set.</param>
		public ImmutableSet(IEnumerable<T> collection, IComparer<T> comparer)
			: this(new Set<T>(collection, comparer))
		{
		}
		
		/// <summary>
		/// Constructs an instance of an immutable set.
		/// </summary>
		/// <param name="set">The set of items to make the set immutable.</param>
		public ImmutableSet(ISet<T> set)
			: this(set, true)
		{
		}

		/// <summary>
		/// With cloneSet false the set is wrapped without a copy. Pass false only for a set no
		/// other code holds, as with the results of Union and SetDifference below.
		/// </summary>
		private ImmutableSet(ISet<T> set, bool cloneSet)
			: base(cloneSet ? set.Clone() : set)
		{
		}

		/// <summary>
		/// Adds the items to the immutable set and returns a new immutable set. The original set is un-modified.
		/// </summary>
		/// <param name="items">The items to be added to the set.</param>
		/// <returns>A new set with the new items.</returns>
		public ImmutableSet<T> WithAdded(params T[] items)
		{
			// AsEnumerable returns its source unchanged, so a null array reaches the null check in
			// the overload below.
			return WithAdded(items.AsEnumerable());
		}

		/// <summary>
		/// Adds the items to the immutable set and returns a new immutable set. The original set is un-modified.
		/// </summary>
		/// <param name="items">The items to be added to the set.</param>
		/// <returns>A new set with the new items.</returns>
		public ImmutableSet<T> WithAdded(IEnumerable<T> items)
		{
			// Null or empty input returns this same instance rather than a copy.
			if (items == null || !items.Any())
			{
				return this;
			}
			
			return new ImmutableSet<T>(Union(items), false);
		}

		/// <summary>
		/// Removes an item from the immutable set and returns a new immutable set. The original set is un-modified.
		/// </summary>
		/// <param name="item">The item to remove from the set.</param>
		/// <returns>A new set with <paramref name="item"/> removed.</returns>
		public ImmutableSet<T> WithRemoved(T item)
		{
			// Unlike WithAdded, this always builds a new instance, even when the item is not in
			// the set.
			return new ImmutableSet<T>(SetDifference(new[] { item }), false);
		}
		
		/// <summary>
		/// Removes an item from the immutable set and returns a new immutable set. The original set is un-modified.
		/// </summary>
		/// <param name="items">The item to remove from the set.</param>
		/// <returns>A new set with <paramref name="items"/> removed.</returns>
		public ImmutableSet<T> WithRemoved(IEnumerable<T> items)
		{
			return new ImmutableSet<T>(SetDifference(items), false);
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Only another ImmutableSet<T> is compared by contents. Any other object reaches the
			// base as null.
			return base.Equals(obj as ImmutableSet<T>);
		}

		/// <summary>
		/// Determines if the sets are equal.
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public static bool operator== (ImmutableSet<T> lhs, ImmutableSet<T> rhs)
		{
			// ReferenceEquals avoids calling this operator again from inside itself.
			if (object.ReferenceEquals(lhs, null) && object.ReferenceEquals(rhs, null))
			{
				return true;
			}

			if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
			{
				return false;
			}

			return lhs.Equals(rhs);
		}

		/// <summary>
		/// Determines if the sets are equal.
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public static bool operator !=(ImmutableSet<T> lhs, ImmutableSet<T> rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Caching is valid because the contents never change after construction. The base hash
			// is computed once, on first use.
			if (!_hashCode.HasValue)
			{
				_hashCode = base.GetHashCode();
			}

			return _hashCode.Value;
		}

		private int? _hashCode;
	}
}
