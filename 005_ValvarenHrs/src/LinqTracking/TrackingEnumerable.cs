using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

using Valvaren.Hrs.LinqTracking.Internal;

namespace Valvaren.Hrs.LinqTracking
{
    /// <summary>
    /// A static class modeled after the <see cref="System.Linq.Enumerable"/> static class to
    /// provide extension methods to specifically to track changes in <see cref="IReadOnlyState"/>
    /// collections.
    /// </summary>
    public static class TrackingEnumerable
    {
        #region Aggregate methods (Any, Count)

        /// <summary>
        /// Defines a state that tracks whether or not that any states have been defined as part 
        /// of the specified enumerable.
        /// </summary>
        /// <typeparam name="TSource">The type of the states in the source enumerable.</typeparam>
        /// <param name="source">The enumerable of states to track.</param>
        /// <returns>
        /// A state that returns a boolean indicating whether or not any of the states in the
        /// enumerable has been set.
        /// </returns>
        public static IReadOnlyState<bool> Any<TSource>(this IEnumerable<TSource> source)
        {
            // The collection is wrapped in a tracker so that its Count becomes a state that
            // changes with the collection.
            var count = CollectionTracking.Track(source).Count;

            // Handle special-case
            var countParameter = Expression.Parameter(typeof(int), "count");

            // Builds the expression count => count > 0. An empty collection gives false, and a
            // count of 3 gives true.
            var func = Expression.Lambda<Func<int, bool>>(
                Expression.GreaterThan(countParameter, Expression.Constant(0)),
                countParameter);

            // Tracking the expression over Count means the result changes only when the count
            // crosses zero in either direction.
            return count.Track(func);
        }


        /// <summary>
        /// Defines a state that tracks whether or not any states have been define as part of the
        /// specified enumerable and which fulfill the given predicate.
        /// </summary>
        /// <typeparam name="TSource">The type of the states in the source enumerable.</typeparam>
        /// <param name="source">The enumerable of states to track.</param>
        /// <param name="predicate">The test to apply to the states in the source enumerable.</param>
        /// <returns>
        /// A state that returns a boolean indicating whether or not any of the bools in the
        /// enumerable is true.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the <paramref name="source"/> or <paramref name="predicate"/> is null.
        /// </exception>
        public static IReadOnlyState<bool> Any<TSource>(this IEnumerable<TSource> source, Expression<Func<TSource, bool>> predicate)
        {
            // Items are filtered by the tracked predicate first. The count then reflects only
            // matching items, and it changes when an item's predicate result flips.
            var count = CollectionTracking.Filter(source, predicate.CompileTrackingDelegate()).Count;

            // Handle special-case
            var countParameter = Expression.Parameter(typeof(int), "count");

            // Same count > 0 test as the overload without a predicate, applied to the filtered
            // count.
            var func = Expression.Lambda<Func<int, bool>>(
                Expression.GreaterThan(countParameter, Expression.Constant(0)),
                countParameter);

            return count.Track(func);
        }

        #endregion

        #region Concat

        /// <summary>
        /// Tracks the concatenation of the two specified sequences.
        /// </summary>
        /// <typeparam name="TSource">The type of the states in the source enumerables.</typeparam>
        /// <param name="first">The first enumerable to concatenate.</param>
        /// <param name="second">The second enumerable to concatenate.</param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TSource>"/> consisting of states from the first
        /// sequence followed by states from the second sequence.
        /// </returns>
        public static IEnumerable<TSource> Concat<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
        {
            // A two-element array lets the general Aggregate flatten the pair, keeping first
            // before second.
            var enumerables = new[] 
            { 
                first, 
                second 
            };

            // The result is a live aggregate, not a snapshot, so changes to either input
            // collection show up in it.
            return CollectionTracking.Aggregate(enumerables);
        }


        /// <summary>
        /// Flattens the specified sequence of sequences of states into a sequence of states.
        /// </summary>
        /// <typeparam name="TSource">The type of the states in the source enumerable.</typeparam>
        /// <param name="source">The enumerable of sequences to flatten.</param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TSource>"/> consisting of each sequence in the source
        /// sequence after the previous.
        /// </returns>
        public static IEnumerable<TSource> Concat<TSource>(this IEnumerable<IEnumerable<TSource>> source)
        {
            // Changes to the outer sequence and to each inner sequence reach the flattened result.
            return CollectionTracking.Aggregate(source);
        }
        #endregion

        #region Select

        /// <summary>
        /// Projects each state of a sequence that is a single state into a new state (tracking
        /// changes in the value of the expression).
        /// </summary>
        /// <typeparam name="TSource">The type of the states in the source enumerable.</typeparam>
        /// <typeparam name="TResult">The type of the states in the resulting enumerable.</typeparam>
        /// <param name="source">The enumerable of states to track.</param>
        /// <param name="selector">The expression to apply to each state of the source enumerable.</param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> consisting of the tracking of the
        /// specified expression applied to the resulting state.
        /// </returns>
        public static IEnumerable<TResult> Select<TSource, TResult>(this IReadOnlyState<IEnumerable<TSource>> source, Expression<Func<TSource, TResult>> selector)
        {
            // The cast selects the IEnumerable overload below. Without it, the call would resolve
            // back to this method.
            return Select((IEnumerable<TSource>)CollectionTracking.Track<TSource>(source), selector);
        }


        /// <summary>
        /// Projects each state of a sequence that is a single state into a new state (tracking
        /// changes in the value of the expression).
        /// </summary>
        /// <typeparam name="TSource">The type of the states in the source enumerable.</typeparam>
        /// <typeparam name="TResult">The type of the states in the resulting enumerable.</typeparam>
        /// <param name="source">The enumerable of states to track.</param>
        /// <param name="selector">The expression to apply to each state of the source enumerable.</param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> consisting of the tracking of the
        /// specified expression applied to the resulting state.
        /// </returns>
        public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Expression<Func<TSource, TResult>> selector)
        {
            // Compiling turns the expression into a Func that returns a state per item. That makes
            // the call bind to the internal Select, which tracks each item's state.
            return source.Select(selector.CompileTrackingDelegate());
        }

        /// <summary>
        /// Projects each state of a sequence that is a single state into a new state (tracking
        /// changes in the value of the expression).
        /// </summary>
        /// <typeparam name="TSource">The type of the states in the source enumerable.</typeparam>
        /// <typeparam name="TResult">The type of the states in the resulting enumerable.</typeparam>
        /// <param name="source">The enumerable of states to track.</param>
        /// <param name="selector">The expression to apply to each state of the source enumerable.</param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> consisting of the tracking of the
        /// specified expression applied to the resulting state.
        /// </returns>
        public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Expression<Func<TSource, int, TResult>> selector)
        {
            // The indexed form. Each item's position is passed to the selector along with the
            // item.
            return source.Select(selector.CompileTrackingDelegate());
        }


        /// <summary>
        /// Each item maps to its own state, and the output element changes whenever that state
        /// changes.
        /// </summary>
        internal static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, IReadOnlyState<TResult>> selector)
        {
            return CollectionTracking.TrackItemChanges(source, selector);
        }


        /// <summary>
        /// The indexed counterpart of the internal Select above.
        /// </summary>
        internal static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, int, IReadOnlyState<TResult>> selector)
        {
            return CollectionTracking.TrackItemChanges(source, selector);
        }
        #endregion

        #region SelectMany

        /// <summary>
        /// Projects the value of each state of a sequence to an <see cref="IEnumerable<TResult>"/>,
        /// flattens the resulting sequences into one sequence, and tracks changes to the selector
        /// state.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states of the input <see cref="IEnumerable<TSource>"/>.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// The type of the states of the sequence returned by <paramref name="selector"/>.
        /// </typeparam>
        /// <param name="source">A sequence of values to project.</param>
        /// <param name="selector">
        /// A <see cref="Expression<Func<TSource, IEnumerable<TResult>>>"/> expression that will
        /// be tracked to project each state to an <see cref="IEnumerable<TResult>"/>.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that is the result of the specified
        /// expression applied to each state of the source state stream and flattened into a single
        /// enumerable.
        /// </returns>
        public static IEnumerable<TResult> SelectMany<TSource, TResult>(this IEnumerable<TSource> source, Expression<Func<TSource, IEnumerable<TResult>>> selector)
        {
            // The selector is compiled once and reused for every item.
            var compiledSelector = selector.CompileTrackingDelegate();
            // Select gives one tracked inner sequence per item, and the Concat overload for
            // sequences of sequences flattens them in order.
            return Select(source, compiledSelector).Concat();
        }


        /// <summary>
        /// Projects the value of each state of a sequence to an <see cref="IEnumerable<TResult>"/>,
        /// flattens the resulting sequences into one sequence, and tracks changes to the selector
        /// state.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states of the input <see cref="IEnumerable<TSource>"/>.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// The type of the states of the sequence returned by <paramref name="selector"/>.
        /// </typeparam>
        /// <param name="source">A sequence of values to project.</param>
        /// <param name="selector">
        /// A <see cref="Expression<Func<TSource, IEnumerable<TResult>>>"/> expression that will
        /// be tracked to project each state to an <see cref="IEnumerable<TResult>"/>.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that is the result of the specified
        /// expression applied to each state of the source enumerable and flattened into a single
        /// enumerable.
        /// </returns>
        public static IEnumerable<TResult> SelectMany<TSource, TResult>(this IEnumerable<TSource> source, Expression<Func<TSource, int, IEnumerable<TResult>>> selector)
        {
            var compiledSelector = selector.CompileTrackingDelegate();
            // Same flatten step as the non-indexed SelectMany, with each item's position passed to
            // the selector.
            return Select(source, compiledSelector).Concat();
        }


        /// <summary>
        /// Projects each state of a sequence of states to an <see cref="IEnumerable<TResult>"/> and 
        /// invokes a result selector function on each resulting enumerable state to create a 
        /// result sequence of values, tracking changes in state. 
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// The type of the states in the resulting enumerable.
        /// </typeparam>
        /// <param name="source">A sequence of states to project.</param>
        /// <param name="collectionSelector">
        /// A <see cref="Expression<Func<TSource, IEnumerable<TOther>>>"/> expression to apply to
        /// each state of the source enumerable; states to the resulting state are tracked.
        /// </param>
        /// <param name="resultSelector">
        /// A <see cref="Expression<Func<TSource, TOther, TResult>>"/> expression to apply to each
        /// element of the intermediate sequence.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that is the result of the specified
        /// result selector expression applied to each state resulting from the collection selector
        /// and the collection.
        /// </returns>
        public static IEnumerable<TResult> SelectMany<TSource, TCollection, TResult>(this IEnumerable<TSource> source, Expression<Func<TSource, IEnumerable<TCollection>>> collectionSelector, Expression<Func<TSource, TCollection, TResult>> resultSelector)
        {
            // Both selectors are compiled once, before any item is visited.
            var compiledCollectionSelector = collectionSelector.CompileTrackingDelegate();
            var compiledResultSelector = resultSelector.CompileTrackingDelegate();

            // get the collections: we can't combine these iterators in one LINQ line because LINQ doesn't support tracking futures
            var aggregatedCollection = CollectionTracking.Track<TSource, IEnumerable<TResult>>(source, item => Select<TCollection, TResult>((IEnumerable<TCollection>)CollectionTracking.Track<TCollection>(compiledCollectionSelector(item)), coll => compiledResultSelector(item, coll)));
            // Flattens the per-item projected sequences into one sequence.
            return CollectionTracking.Aggregate(aggregatedCollection);
        }
        #endregion

        #region Where

        /// <summary>
        /// Filters a sequence of states based on a predicate.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <param name="source">An enumerable of states to filter.</param>
        /// <param name="predicate">
        /// A <see cref="Expression<Func<TSource, bool>>"/> expression to test each state for a
        /// condition; states to the resulting state are tracked.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that contains states from the input
        /// sequence that satisfy the condition.
        /// </returns>
        public static IEnumerable<TSource> Where<TSource>(this IReadOnlyState<IEnumerable<TSource>> source, Expression<Func<TSource, bool>> predicate)
        {
            // Track() turns the state holding the enumerable into a tracked collection, so
            // replacing the whole enumerable also updates the filter.
            return source.Track().Filter(predicate.CompileTrackingDelegate());
        }


        /// <summary>
        /// Filters a sequence of states based on a predicate.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <param name="source">An enumerable of states to filter.</param>
        /// <param name="predicate">
        /// A <see cref="Expression<Func<TSource, int, bool>>"/> expression to test each state for a
        /// condition; states in the resulting state are tracked.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that contains states from the input
        /// sequence that satisfy the condition.
        /// </returns>
        public static IEnumerable<TSource> Where<TSource>(this IReadOnlyState<IEnumerable<TSource>> source, Expression<Func<TSource, int, bool>> predicate)
        {
            // Same as the overload above, with the item's index passed to the predicate.
            return source.Track().Filter(predicate.CompileTrackingDelegate());
        }


        /// <summary>
        /// Filters a sequence of states based on a predicate.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <param name="source">An enumerable of states to filter.</param>
        /// <param name="predicate">
        /// A <see cref="Func<TSource, IReadOnlyState<bool>>"/> expression to test each state for
        /// a condition; states to the resulting state are tracked.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that contains states from the input
        /// sequence that satisfy the condition.
        /// </returns>
        public static IEnumerable<TSource> Where<TSource>(this IReadOnlyState<IEnumerable<TSource>> source, Func<TSource, IReadOnlyState<bool>> predicate)
        {
            // The predicate already returns a state, so it is used without compiling.
            return source.Track().Filter(predicate);
        }


        /// <summary>
        /// Filters a sequence of states based on a predicate.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <param name="source">An enumerable of states to filter.</param>
        /// <param name="predicate">
        /// A <see cref="Func<TSource, int, IReadOnlyState<bool>>"/> expression to test each state
        /// for a condition; states to the resulting state are tracked.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that contains states from the input
        /// sequence that satisfy the condition.
        /// </returns>
        public static IEnumerable<TSource> Where<TSource>(this IReadOnlyState<IEnumerable<TSource>> source, Func<TSource, int, IReadOnlyState<bool>> predicate)
        {
            // The indexed form of the overload above; the predicate already returns a state.
            return source.Track().Filter(predicate);
        }


        /// <summary>
        /// Filters a sequence of states based on a predicate.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <param name="source">An enumerable of states to filter.</param>
        /// <param name="predicate">
        /// A <see cref="Expression<Func<TSource, bool>>"/> expression to test each state for a
        /// condition.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that contains states from the input
        /// sequence that satisfy the condition. The predicate is the tracked property.
        /// </returns>
        public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Expression<Func<TSource, bool>> predicate)
        {
            // Only per-item predicate results are tracked here. The source itself is taken as it
            // is given.
            return source.Filter(predicate.CompileTrackingDelegate());
        }


        /// <summary>
        /// Filters a sequence of states based on a predicate.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <param name="source">An enumerable of states to filter.</param>
        /// <param name="predicate">
        /// A <see cref="Expression<Func<TSource, int, bool>>"/> expression to test each state for
        /// a condition.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that contains states from the input
        /// sequence that satisfy the condition. The predicate is the tracked property.
        /// </returns>
        public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Expression<Func<TSource, int, bool>> predicate)
        {
            // Indexed form of the overload above; only the per-item predicate results are tracked.
            return source.Filter(predicate.CompileTrackingDelegate());
        }


        /// <summary>
        /// Filters a sequence of states based on a predicate.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <param name="source">An enumerable of states to filter.</param>
        /// <param name="predicate">
        /// A <see cref="Func<TSource, IReadOnlyState<bool>>"/> expression to test each state for
        /// a condition. 
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that contains states from the input
        /// sequence that satisfy the condition. The predicate is the tracked property.
        /// </returns>
        public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, IReadOnlyState<bool>> predicate)
        {
            // The predicate already yields a state per item and goes to Filter unchanged.
            return source.Filter(predicate);
        }


        /// <summary>
        /// Filters a sequence of states based on a predicate.
        /// </summary>
        /// <typeparam name="TSource">
        /// The type of the states in the source enumerable.
        /// </typeparam>
        /// <param name="source">An enumerable of states to filter.</param>
        /// <param name="predicate">
        /// A <see cref="Func<TSource, int, IReadOnlyState<bool>>"/> expression to test each state
        /// for a condition. The predicate is the tracked property.
        /// </param>
        /// <returns>
        /// A resulting <see cref="IEnumerable<TResult>"/> that contains states from the input
        /// sequence that satisfy the condition.
        /// </returns>
        public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, int, IReadOnlyState<bool>> predicate)
        {
            // Indexed form of the overload above; each predicate state goes to Filter unchanged.
            return source.Filter(predicate);
        }
        #endregion
    }
}
