using System;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A state with state adapter.
    /// </summary>
    /// <typeparam name="TObject">The type of the object <see cref="TObject"/>.</typeparam>
    /// <typeparam name="TState">The sub state of the type <see cref="TState"/>.</typeparam>
    public class StateWithStateAdapter<TObject, TState> : StateWithAdapterBase<TObject, TState>
        where TObject : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateWithStateAdapter{TObject,TState}"/> class.
        /// </summary>
        /// <param name="sourceState">The property to wrap.</param>
        /// <param name="propertyName">The property name.</param>
        public StateWithStateAdapter(IReadOnlyState<TObject> sourceState, string propertyName)
            : base(sourceState.CheckNotNull("sourceState"),
                    CreateEagerlyDerivedAdapterFactory(ReflectionHelpers.CreateGetMethod<TObject, IReadOnlyState<TState>>(propertyName)))
        {
            // Only this overload syncs at once; the delegate overload waits for the first change
            // or computation.
            UpdateWrappedAdapter();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StateWithStateAdapter{TObject,TState}"/> class.
        /// </summary>
        /// <param name="sourceState">The property to wrap.</param>
        /// <param name="getState">The state that gets the derived state.</param>
        public StateWithStateAdapter(IReadOnlyState<TObject> sourceState, Func<TObject, IReadOnlyState<TState>> getState)
            : base(sourceState, CreateAdapterFactory(getState))
        { }

        /// <summary>
        /// Creates a function that creates a adapter of type <see cref="IDerivedState{TState}"/>.
        /// </summary>
        /// <param name="getState">A delegate that returns a state property to wrap.</param>
        /// <returns>Function gets the wrapped adapter.</returns>
        private static Func<TObject, IDerivedState<TState>> CreateAdapterFactory(Func<TObject, IReadOnlyState<TState>> getState)
        {
            return o => new ObjectWithStateAdapter<TObject, TState>(o, getState);
        }

        /// <summary>
        /// Creates a factory that wraps state properties based on a <paramref name="getState"/> delegate
        /// and that eagerly derives the state.
        /// </summary>
        /// <param name="getState">The get state.</param>
        /// <returns>
        /// A factory that wraps state properties.
        /// </returns>
        private static Func<TObject, IDerivedState<TState>> CreateEagerlyDerivedAdapterFactory(Func<TObject, IReadOnlyState<TState>> getState)
        {
            var createAdapter = CreateAdapterFactory(getState);
            // Each adapter the factory builds is made eager, so the wrapped state stays computed
            // without waiting for a reader.
            return o => createAdapter(o).EagerDerived();
        }
    }
}
