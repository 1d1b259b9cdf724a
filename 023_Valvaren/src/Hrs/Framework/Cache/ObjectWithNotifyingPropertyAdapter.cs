using System;
using System.ComponentModel;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// A cached property adapter that uses an eager computation mode.
	/// </summary>
	/// <typeparam name="TObject">The type of the source object.</typeparam>
	/// <typeparam name="TProperty">The type of the property being adapted.</typeparam>
	public sealed class ObjectWithNotifyingPropertyAdapter<TObject, TProperty> : EagerDerivedState<TProperty>
		where TObject : class, INotifyPropertyChanged
	{
		/// <summary>
		/// Initializes a new instance of the ObjectWithNotifyingPropertyAdapter class to adapt the specified property on the
		/// specified source.
		/// </summary>
		/// <param name="source">The source object to adapt.</param>
		/// <param name="propertyName">The name of the property on source to adapt.</param>
		/// <remarks>Note: the reflection utilized is the least efficient of the Constructor overloads.</remarks>
		public ObjectWithNotifyingPropertyAdapter(TObject source, string propertyName)
			: this(source, propertyName, ReflectionHelpers.CreateGetMethod<TObject, TProperty>(propertyName))
		{
		}

		/// <summary>
		/// Initializes a new instance of the ObjectWithNotifyingPropertyAdapter class to adapt the specified property on the
		/// specified source.
		/// </summary>
		/// <param name="source">The source object to adapt.</param>
		/// <param name="propertyName">The name of the property on source to adapt.</param>
		/// <param name="getProperty">A getter for the property on the source object to adapt.</param>
		public ObjectWithNotifyingPropertyAdapter(TObject source, string propertyName, Func<TObject, TProperty> getProperty)
			: base(CreateInternalDerivedState(source, propertyName, getProperty))
		{
		}

		/// <summary>
		/// A null source gives an invalid derived state instead of throwing, so callers can build
		/// an adapter before the source exists.
		/// </summary>
		private static IDerivedState<TProperty> CreateInternalDerivedState(TObject source, string propertyName,
			Func<TObject, TProperty> getProperty)
		{
			IDerivedState<TProperty> derivedState;
			if (null == source)
			{
				derivedState = new InvalidDerivedState<TProperty>();
			}
			else
			{
				// A non-null source gets an internal cache that is fed by property-change notices
				// on that source.
				derivedState = new ObjectWithNotifyingPropertyAdapterInternal(source, propertyName, getProperty);
			}

			return derivedState;
		}

		private class ObjectWithNotifyingPropertyAdapterInternal : SimpleDerivedStateCache<TProperty>
		{
			private readonly TObject _source;
			private readonly IState _propertyChangedNotifier;
			private readonly Func<TObject, TProperty> _getProperty;

			public ObjectWithNotifyingPropertyAdapterInternal(TObject source, string propertyName,
				Func<TObject, TProperty> getProperty)
			{
				// A null source is already routed to InvalidDerivedState, so in practice these
				// checks fire only for a null name or getter.
				PreconditionHelper.CheckNotNull(source, "source");
				PreconditionHelper.CheckNotNull(propertyName, "propertyName");
				PreconditionHelper.CheckNotNull(getProperty, "getProperty");

				_source = source;
				_getProperty = getProperty;
				_propertyChangedNotifier = new PropertyChangedNotifier(source, propertyName);
				// The notifier is accepted as an input so that changes to the named property mark
				// this cache dirty and lead to TryDoComputation.
				AcceptInput("Notifier", _propertyChangedNotifier);
			}

			#region Protected Methods

			/// <summary>
			/// Evaluates the state.
			/// </summary>
			/// <param name="value">The value being evaluated by this state that is to be stored in the cache.</param>
			/// <returns>Returns <see langword="true"/> if the state was successfully evaluated.</returns>
			protected override bool TryDoComputation(out TProperty value)
			{
				// The getter is called on every recomputation, so it should have no side effects.
				value = _getProperty(_source);
				return true;
			}

			#endregion
		}
	}
}
