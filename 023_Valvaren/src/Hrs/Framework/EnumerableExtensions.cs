using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Framework
{
    /// <summary>
    /// Sequence helpers the framework's drawing code uses.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Each element converted, lazily, in order.
        /// </summary>
        public static IEnumerable<TOutput> ConvertAll<TInput, TOutput>(this IEnumerable<TInput> source, Converter<TInput, TOutput> converter)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (converter == null)
                throw new ArgumentNullException("converter");
            return source.Select(input => converter(input));
        }
    }
}
