using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>Useful extension methods.</summary>
    public static class ExtensionMethods
    {
        /// <summary>Merges two sequences by using the specified predicate function.</summary>
        /// <param name="first">The first sequence to merge.</param>
        /// <param name="second">The second sequence to merge.</param>
        /// <param name="resultSelector">
        /// A function that specifies how to merge the elements from the two sequences.
        /// </param>
        /// <typeparam name="TFirst">The type of the elements of the first input sequence.</typeparam>
        /// <typeparam name="TSecond">The type of the elements of the second input sequence.</typeparam>
        /// <typeparam name="TResult">The type of the elements of the result sequence.</typeparam>
        /// <exception cref="T:System.ArgumentNullException">
        ///     <paramref name="first" /> is null or
        ///     <paramref name="second" /> is null or
        ///     <paramref name="resultSelector" /> is null.
        /// </exception>
        /// <returns>A sequence that has elements of type TResult obtained by merging elements of the
        /// two input sequences.</returns>
        /// <remarks>Taken from
        /// http://referencesource.microsoft.com/#System.Core/System/Linq/Enumerable.cs
        /// and ported to .NET 2.0.</remarks>
        public static IEnumerable<TResult> Zip<TFirst, TSecond, TResult>(
            this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
        {
            // Null checks run in order, so the exception names the first null argument.
            if (first == null)
                throw new ArgumentNullException("first");
            if (second == null)
                throw new ArgumentNullException("second");

            if (resultSelector == null)
            {
                throw new ArgumentNullException("resultSelector");
            }

            // The argument checks stay outside the iterator so that null arguments throw here at
            // call time, not later on first enumeration.
            return ZipIterator(first, second, resultSelector);
        }

        /// <summary>Merges two sequences by using the specified predicate function.</summary>
        /// <param name="first">The first sequence to merge.</param>
        /// <param name="second">The second sequence to merge.</param>
        /// <param name="resultSelector">
        /// A function that specifies how to merge the elements from the two sequences.
        /// </param>
        /// <typeparam name="TFirst">The type of the elements of the first input sequence.</typeparam>
        /// <typeparam name="TSecond">The type of the elements of the second input sequence.</typeparam>
        /// <typeparam name="TResult">The type of the elements of the result sequence.</typeparam>
        /// <exception cref="T:System.ArgumentNullException">
        ///     <paramref name="first" /> is null or
        ///     <paramref name="second" /> is null or
        ///     <paramref name="resultSelector" /> is null.
        /// </exception>
        /// <returns>A sequence that has elements of type TResult obtained by merging elements of the
        /// two input sequences.</returns>
        /// <remarks>Taken from
        /// http://referencesource.microsoft.com/#System.Core/System/Linq/Enumerable.cs
        /// and ported to .NET 2.0.</remarks>
        private static IEnumerable<TResult> ZipIterator<TFirst, TSecond, TResult>(IEnumerable<TFirst> first, IEnumerable<TSecond> second,
            Func<TFirst, TSecond, TResult> resultSelector)
        {
            // Both enumerators are disposed when enumeration stops early or the selector throws.
            // Because this body is an iterator, none of it runs until the caller starts
            // enumerating.
            using (IEnumerator<TFirst> e1 = first.GetEnumerator())
            using (IEnumerator<TSecond> e2 = second.GetEnumerator())
                while (e1.MoveNext() && e2.MoveNext())
                    yield return resultSelector(e1.Current, e2.Current);
        }
    }
}
