/*
 * Represents a tree where each node holds a trunk of values and an ordered set of child branches,
 * and flattens it through InOrder. Nodes are set only in constructors and exposed read-only. They
 * serialize as a data contract, and any unknown members from the incoming data are kept in
 * ExtensionData.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Valvaren.Hrs
{
	[DataContract(Namespace = "http://www.mig.vendor.example/Valvaren.Hrs/2009/08")]
	public sealed class ImmutablePolyTree<T> : IExtensibleDataObject
	{
		/// <summary>
		/// Used only to build the shared Empty instance, which has no trunk values and no branches.
		/// </summary>
		private ImmutablePolyTree()
		{
			_trunk = ImmutableCollection<T>.Empty;
			_branches = ImmutableCollection<ImmutablePolyTree<T>>.Empty;
		}

		public ImmutablePolyTree(ImmutableCollection<T> trunk)
		{
			_trunk = trunk;
			_branches = ImmutableCollection<ImmutablePolyTree<T>>.Empty;
		}

		/// <summary>
		/// The branches sequence is copied into a new collection, so the node does not hold the
		/// caller's sequence itself.
		/// </summary>
		public ImmutablePolyTree(ImmutableCollection<T> trunk, IEnumerable<ImmutablePolyTree<T>> branches)
		{
			_trunk = trunk;
			_branches = new ImmutableCollection<ImmutablePolyTree<T>>(branches);
		}

		
		static readonly ImmutablePolyTree<T> _EmptyImmutablePolyTree = new ImmutablePolyTree<T>();

		/// <summary>
		/// A shared instance of the empty immutable polytree.
		/// </summary>
		/// <value>The empty.</value>
		[SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "The method needs to be static in order to get an empty polytree")]
		public static ImmutablePolyTree<T> Empty
		{
			get { return _EmptyImmutablePolyTree; }
		}

		[DataMember(Name = "Trunk")]
		private readonly ImmutableCollection<T> _trunk;
		public ImmutableCollection<T> Trunk
		{
			get
			{
				return _trunk;
			}
		}

		
		[DataMember(Name = "Branches")]
		private readonly ImmutableCollection<ImmutablePolyTree<T>> _branches;
		public ImmutableCollection<ImmutablePolyTree<T>> Branches
		{
			get
			{
				return _branches;
			}
		}
		

		/// <summary>
		/// Order the tree as an IEnumerable, so we going to the left in-order
		/// </summary>
		/// <returns></returns>
		public IEnumerable<T> InOrder()
		{
			// Yields this node's trunk, then each branch in full before the next sibling, lazily.
			// Example: trunk [1,2] with branches A(trunk [3], branch [4]) and B(trunk [5]) gives
			// 1,2,3,4,5.
			return Trunk.Concat(Branches.SelectMany(branch => branch.InOrder()));
		}

		/// <summary>
		/// Holds data-contract members this type does not declare, so they are not lost in a round
		/// trip.
		/// </summary>
		private ExtensionDataObject _extensionDataObject;
        public ExtensionDataObject ExtensionData
		{
			get
			{
				return _extensionDataObject;
			}
			set
			{
				_extensionDataObject = value;
			}
		}
	}
}
