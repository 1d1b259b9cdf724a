using System;

namespace Valvaren.Hrs.Framework.Cache
{
  /// <summary>
  /// Various extension helper methods for an immutable dictionary state
  /// which takes one object as key and returns a value.
  /// </summary>
  public static class ImmutableDictionaryStateHelpers
  {
    /// <summary>
    /// This extension method makes ImmutableDictionary look like a Func / Delegate - takes a key,
    /// returns a value.  It can be used to create a state which takes the immutable dictionary
    /// and a key state and returns a state for the value associated with the key.
    /// </summary>
    public static IDerivedState<TValue> GetValueStateForKey<TKey, TValue>(this IReadOnlyState<ImmutableDictionary<TKey, TValue>> dictionaryState, IReadOnlyState<TKey> keyState)
    {
      // Retrieve success and value states for the provided key
      var valueResultState = new DelegateDerivedState<ImmutableDictionary<TKey, TValue>, TKey, Tuple<bool, TValue>>
                                                   (dictionaryState, 
                                                    keyState, 
                                                    (dictionary, key) =>
                                                    {
                                                      // When the key is absent, value remains
                                                      // default(TValue) and is discarded by the
                                                      // invalidation below.
                                                      TValue value;
                                                      // Success and value travel together in one tuple so
                                                      // a single recomputation yields both.
                                                      bool success = dictionary.TryGetValue(key, out value);
                                                      // The tuple lets a missing key be told apart from a
                                                      // key whose stored value equals default(TValue).
                                                      return Tuple.Create(success, value);
                                                    });

      // Invalidate if success is false, return value otherwise.
      return valueResultState.InvalidWhen(result => !result.Item1).Derived(result=>result.Item2);
    }
  }
}
