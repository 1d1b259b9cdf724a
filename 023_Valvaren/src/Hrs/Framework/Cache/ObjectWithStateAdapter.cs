using System;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// A cached property adapter that uses a state property on an object.
	/// </summary>
	/// <typeparam name="TObject">The type of the source object.</typeparam>
	/// <typeparam name="TState">The type of the state property being adapted.</typeparam>
	public sealed class ObjectWithStateAdapter<TObject, TState> : SimpleDerivedStateCache<TState>
		where TObject: class
	{
		private readonly TObject _source;
		private IReadOnlyState<TState> _state;
		private readonly Func<TObject, IReadOnlyState<TState>> _stateGetMethod;
		/// <summary>
		/// Fixed at construction: a null source makes TryDoComputation always report failure.
		/// </summary>
		private readonly bool _valid;

		/// <summary>
		/// Initializes a new instance of the ObjectWithStateAdapter class to adapt the specified property on the
		/// specified source.
		/// </summary>
		/// <param name="source">The source object to adapt.</param>
		/// <param name="propertyName">The name of the property on source to adapt.</param>
		/// <remarks>Note: the reflection utilized is the least efficient of the Constructor overloads.</remarks>
		public ObjectWithStateAdapter(TObject source, string propertyName)
			: this(source, ReflectionHelpers.CreateGetMethod<TObject, IReadOnlyState<TState>>(propertyName))
		{
		}

		/// <summary>
		/// Initializes a new instance of the ObjectWithStateAdapter class to adapt the specified property on the
		/// specified source.
		/// </summary>
		/// <param name="source">The source object to adapt.</param>
		/// <param name="getState">The getter for the state property on the source object to adapt.</param>
		public ObjectWithStateAdapter(TObject source, Func<TObject, IReadOnlyState<TState>> getState)
		{
			// getState is checked even when source is null, so a null getter throws whether or not
			// a source is given.
			PreconditionHelper.CheckNotNull(getState, "getState");

			_source = source;
			// With a null source no getter is kept, so ChangeActiveInputSet never attaches an
			// input.
			if(null == _source)
			{
				_valid = false;
				_stateGetMethod = null;
				_state = null;
			}
			else
			{
				_valid = true;
				_stateGetMethod = getState;
				_state = null;
			}
		}

		#region Protected Methods

		/// <summary>
		/// Called by Acquire to notify this state to update its active state.
		/// </summary>
		/// <remarks>
		/// The default behavior of this method is to return <see cref="StatusCode.SuccessWithNoChange"/>.  This method is typically overridden by
		/// derived states that provide a specific strategy for determining which upstream input is currently active.
		/// </remarks>
		protected override StatusCode ChangeActiveInputSet()
		{
			// The inner state is fetched lazily and only once: the first Acquire after
			// construction wires it up as an input and reports ActiveInputChanged. Later calls
			// return Ok, even if the source property would now return a different state object.
			if (_stateGetMethod != null && _state == null)
			{
				_state = _stateGetMethod(_source);
				AcceptInput("State", _state);
				return StatusCode.Success;
			}
			return StatusCode.SuccessWithNoChange;
		}

		/// <summary>
		/// Evaluates the state.
		/// </summary>
		/// <param name="value">The value being evaluated by this state that is to be stored in the cache.</param>
		/// <returns>
		/// Returns <see langword="true"/> if the state was successfully evaluated.
		/// </returns>
		protected override bool TryDoComputation(out TState value)
		{
			// Fails until ChangeActiveInputSet has attached the inner state, or always when the
			// source was null.
			if(!_valid || _state == null)
			{
				value = default(TState);
				return false;
			}
			value = _state.Value;
			return true;
		}
		#endregion
	}
}
