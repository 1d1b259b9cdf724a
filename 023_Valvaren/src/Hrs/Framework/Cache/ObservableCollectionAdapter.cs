using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Ok.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// A cached derived state used to adapt IObservableObject objects.
	/// </summary>
	/// <typeparam name="TElement">The type of element contained in the ObservableCollection to which this adapter adapts..</typeparam>
	/// <remarks>Use this class to adapt an ObservableCollection. Events from this class are used to construct
	/// an immutable collection.</remarks>
	/// <seealso cref="ImmutableCollection{TElement}"/>
	public sealed class ObservableCollectionAdapter<TElement>: EagerDerivedState<ImmutableCollection<TElement>>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ObservableCollectionAdapter class to adapt the collection used by
		/// the specified <see cref="ObservableCollection{T}"/> object.
		/// </summary>
		/// <param name="source">The source collection to adapt.</param>
		/// <remarks>Use this constructor when the elements contained within the collection are immutable.</remarks>
		public ObservableCollectionAdapter(ObservableCollection<TElement> source)
			: this(source, element => element)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ObservableCollectionAdapter class to adapt the collection used by
		/// the specified <see cref="ObservableCollection{T}"/> object.
		/// </summary>
		/// <param name="source">The source collection to adapt.</param>
		/// <param name="cloneValue">A method used to clone elements.</param>
		/// <remarks>Use this constructor when the elements are mutable. The clone method is used when debugging to
		/// display cached values.</remarks>
		public ObservableCollectionAdapter(ObservableCollection<TElement> source, Func<TElement, TElement> cloneValue)
			: this(source, cloneValue, EqualityComparer<ImmutableCollection<TElement>>.Default)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ObservableCollectionAdapter class to adapt the collection used by
		/// the specified <see cref="ObservableCollection{T}"/> object.
		/// </summary>
		/// <param name="source">The source collection to adapt.</param>
		/// <param name="cloneValue">A method used to clone elements.</param>
		/// <param name="equalityComparer">A <see cref="IEqualityComparer{T}"/> that can determine if two <see cref="ImmutableCollection{T}"/> are equivalent.</param>
		/// <remarks>Use this constructor when the elements are mutable and a threshold value should be used on the comparison. 
		/// The clone method is used when debugging to display cached values..</remarks>
		public ObservableCollectionAdapter(ObservableCollection<TElement> source, Func<TElement, TElement> cloneValue, IEqualityComparer<ImmutableCollection<TElement>> equalityComparer)
			: base(CreateInternalDerivedState(source, cloneValue, equalityComparer))
		{
		}

		/// <summary>
		/// A null collection gives an invalid derived state instead of throwing.
		/// </summary>
		private static IDerivedState<ImmutableCollection<TElement>> CreateInternalDerivedState(ObservableCollection<TElement> source, 
			Func<TElement, TElement> cloneValue, IEqualityComparer<ImmutableCollection<TElement>> equalityComparer)
		{
			IDerivedState<ImmutableCollection<TElement>> derivedState;
			if (null == source)
			{
				derivedState = new InvalidDerivedState<ImmutableCollection<TElement>>();
			}
			else
			{
				derivedState = new ObservableCollectionAdapterInternal(source, cloneValue, equalityComparer);
			}

			return derivedState;
		}
		#endregion

		/// <summary>
		/// Recomputes a full snapshot of the collection whenever the notifier reports a change. The
		/// comparer passed to the base class decides whether the new snapshot counts as a change.
		/// </summary>
		private class ObservableCollectionAdapterInternal : SimpleDerivedStateCache<ImmutableCollection<TElement>>
		{
			#region Constructors

			public ObservableCollectionAdapterInternal(ObservableCollection<TElement> source, 
				Func<TElement, TElement> cloneValue, IEqualityComparer<ImmutableCollection<TElement>> equalityComparer)
				: base(equalityComparer)
			{
				PreconditionHelper.CheckNotNull(source, "source");
				PreconditionHelper.CheckNotNull(cloneValue, "cloneValue");
				PreconditionHelper.CheckNotNull(equalityComparer, "equalityComparer");

				_cloneValue = cloneValue;
				_source = source;
				_collectionChangedNotifier = new CollectionChangedNotifier(source);
				// The collection's change events reach this cache only through the notifier input.
				AcceptInput("Notifier", _collectionChangedNotifier);
			}
			#endregion

			#region Protected Methods

			/// <summary>
			/// Evaluates the state.
			/// </summary>
			/// <param name="value">The value being evaluated by this state that is to be stored in the cache.</param>
			/// <returns>
			/// Returns <see langword="true"/> if the state was successfully evaluated.
			/// </returns>
			protected override bool TryDoComputation(out ImmutableCollection<TElement> value)
			{
				// Each element goes through cloneValue, so a mutable element changed in place
				// later does not alter the cached snapshot. With the identity default, elements
				// are shared with the source. The cost is linear in the collection size on every
				// change.
				value = new ImmutableCollection<TElement>(_source.Select(_cloneValue));
				return true;
			}

			#endregion

			#region Private Vars

			private readonly ObservableCollection<TElement> _source;
			private readonly Func<TElement, TElement> _cloneValue;
			private readonly IState _collectionChangedNotifier;

			#endregion
		}

		/// <summary>
		/// Turns collection-change events into an IState whose serial number advances on each
		/// change and which raises a Dirty property notice.
		/// </summary>
		internal class CollectionChangedNotifier : IState, INotifyPropertyChanged
		{
			#region Private Members

			private long _serialNumber;
			/// <summary>
			/// The listeners are weak, and _handler holds the delegate, so the subscription lasts
			/// as long as this notifier.
			/// </summary>
			private readonly WeakCollectionChangedEventListeners _weakListeners = new WeakCollectionChangedEventListeners();
			private readonly EventHandler<NotifyCollectionChangedEventArgs> _handler;

			#endregion

			#region Constructors

			public CollectionChangedNotifier(INotifyCollectionChanged source)
			{
				if(source == null)
				{
					throw new ArgumentNullException("source");
				}
				_handler = OnSourceCollectionChanged;
				_weakListeners.AddListener(source, _handler);
				_serialNumber = InstanceHelper.NewSerialNumber;
			}

			#endregion

			#region INotifyPropertyChanged Members
			/// <summary>
			/// Occurs when a collection changes.
			/// </summary>
			public event PropertyChangedEventHandler PropertyChanged;
			#endregion

			private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
			{
				// Runs on whichever thread raised the collection event, and the increment is not
				// locked.
				_serialNumber = InstanceHelper.IncrementSerialNumber(_serialNumber);

				PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(NotifyProperty.Dirty));
			}

			#region IState Members
			/// <summary>
			/// Gets the state's most recent serial number.
			/// </summary>
			/// <value>The state's most recent serial number.</value>
			/// <seealso cref="IState.SerialNumber"/>
			public long SerialNumber
			{
				get
				{
					return _serialNumber;
				}
			}
			#endregion
		}

	}
}
