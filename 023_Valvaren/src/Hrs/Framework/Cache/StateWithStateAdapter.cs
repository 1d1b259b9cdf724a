using System;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    ///     Contains helpers for working with <see cref="StateWithStateAdapter{TObject,TState}" />.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Want the class to match the name of the type")]
    public static class StateWithStateAdapter
    {
        /// <summary>
        ///     Creates an instance of <see cref="StateWithStateAdapter{TObject,TState}" /> with the specified base state.
        /// </summary>
        /// <typeparam name="TObject">
        ///     The type of the object of the state returned by the adapter is related to.  When
        ///     <see cref="StateWithStateAdapter{TObject,TState}.Release" /> is called, <typeparamref name="TObject" /> uniquely
        ///     identifies the state to release.
        /// </typeparam>
        /// <typeparam name="TState">
        ///     The base type of the state returned by StateWithStateAdapter.  The actual instance returned
        ///     by <see cref="StateWithStateAdapter{TObject,TState}.Get" /> will be a state returned by <paramref name="getState" />.
        /// </typeparam>
        /// <param name="sourceState">The base object to take the state with.</param>
        /// <param name="getState">A function that returns the state related to <typeparamref name="TObject" />.</param>
        /// <returns>the newly created <see cref="StateWithStateAdapter{TObject,TState}" />.</returns>
        public static StateWithStateAdapter<TObject, TState> Create<TObject, TState>(IReadOnlyState<TObject> sourceState, Func<TObject, IReadOnlyState<TState>> getState) where TObject : class
        {
            // The adapter takes both arguments as given; no null check is made here, so any
            // validation falls to the adapter's constructor.
            return new StateWithStateAdapter<TObject, TState>(sourceState, getState);
        }

        /// <summary>
        ///     Joins an outer state with an inner state, producing a nested state. When changes occur in outer or inner,
        ///     downstream objects receive a notification.
        ///     State returned by this method is expected to be kept and registered with
        ///     <see cref="StateManager.RegisterState" />
        ///     when known, otherwise it will be recreated every time its outer or inner states change.
        /// </summary>
        /// <typeparam name="T">The type of the objects.</typeparam>
        /// <param name="outer">The outer state.</param>
        /// <returns>The joined state.</returns>
        public static StateWithStateAdapter<IReadOnlyState<T>, T> Join<T>(this IReadOnlyState<IReadOnlyState<T>> outer)
        {
            // The outer state's value is itself a state, so the identity function is enough to
            // select the inner state. Because that inner state is the key passed to Release, each
            // distinct inner state is tracked separately.
            return Create(outer, inner => inner);
        }
    }
}
