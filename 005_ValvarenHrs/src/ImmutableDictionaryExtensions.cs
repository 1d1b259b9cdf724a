/*
 * Adds a LINQ-style ToImmutableDictionary call that hands any sequence of key-value pairs to the
 * ImmutableDictionary constructor.
 */
using System.Collections.Generic;

namespace Valvaren.Hrs
{
    public static class ImmutableDictionaryExtensions
    {
        public static ImmutableDictionary<TKey, TValue> ToImmutableDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> enumerable) 
        {
            return new ImmutableDictionary<TKey, TValue>(enumerable);
        }
    }
}
