using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework
{
    /// <summary>
    /// Sequence helpers the framework's drawing code uses.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Each element converted, in order (Helpers.ConvertAll as an extension).
        /// </summary>
        public static ICollection<TOutput> ConvertAll<TInput, TOutput>(this IEnumerable<TInput> input, Converter<TInput, TOutput> converter)
        {
            return Helpers.ConvertAll(input, converter);
        }
    }
}
