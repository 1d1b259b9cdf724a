/*
 * Extension entry points that turn plain or observable sequences into tracking objects. Track
 * builds a CollectionTracker from either source kind. Aggregate wraps a sequence of sequences.
 * TrackItemChanges and Filter each have a one-argument overload that adapts the caller's selector
 * to the index-taking form and forwards to the full overload.
 */
using System.Collections.Generic;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    internal static class CollectionTracking
    {
        public static CollectionTracker<T, T> Track<T>(this IEnumerable<T> source)
        {
            // The identity converter makes the tracker's result type equal to its item type, so
            // items pass through unchanged.
            return new CollectionTracker<T, T>(source, item => item);
        }

        public static CollectionTracker<T, T> Track<T>(this IReadOnlyState<IEnumerable<T>> source)
        {
            return new CollectionTracker<T, T>(source, item => item);
        }

        public static CollectionTracker<T, TResult> Track<T, TResult>(this IReadOnlyState<IEnumerable<T>> source, System.Func<T, TResult> itemConverter)
        {
            return new CollectionTracker<T, TResult>(source, itemConverter);
        }

        public static CollectionTracker<T, TResult> Track<T, TResult>(this IEnumerable<T> source, System.Func<T, TResult> itemConverter)
        {
            return new CollectionTracker<T, TResult>(source, itemConverter);
        }

        public static AggregateCollection<TResult> Aggregate<TResult>(this IEnumerable<IEnumerable<TResult>> source)
        {
            return new AggregateCollection<TResult>(source);
        }

        public static CollectionItemTracker<T, TResult> TrackItemChanges<T, TResult>(this IEnumerable<T> source, System.Func<T, IReadOnlyState<TResult>> selector)
        {
            // The index is dropped here, so a selector written without an index still receives
            // only the item.
            return TrackItemChanges(source, (item, idx) => selector(item));
        }

        public static CollectionItemTracker<T, TResult> TrackItemChanges<T, TResult>(this IEnumerable<T> source, System.Func<T, int, IReadOnlyState<TResult>> selector)
        {
            return new CollectionItemTracker<T, TResult>(source, selector);
        }

        public static CollectionFilter<TResult> Filter<TResult>(this IEnumerable<TResult> source, System.Func<TResult, IReadOnlyState<bool>> predicate)
        {
            // As with TrackItemChanges, the index-free predicate is wrapped in a lambda that
            // ignores the index argument.
            return Filter(source, (item, idx) => predicate(item));
        }
        
        public static CollectionFilter<TResult> Filter<TResult>(this IEnumerable<TResult> source, System.Func<TResult, int, IReadOnlyState<bool>> predicate)
        {
            return new CollectionFilter<TResult>(source, predicate);
        }
    }
}
