using System;
using System.Globalization;
using System.Linq;
using Valvaren.Hrs.Core;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Cache
{
  /// <summary>
  /// Represents a value that has an override behavior when a certain state is true or active.
  /// </summary>
  /// <typeparam name="TValue">The type of the value.</typeparam>
  public abstract class ValueWithOverride<TValue> : SimpleDerivedStateCache<TValue> where TValue : struct
  {
    /// <summary>
    /// This is what DoComputation falls back to whenever no override value is available.
    /// </summary>
    private readonly IReadOnlyState<TValue> _baseValue;
    /// <summary>
    /// Stays null when the single-argument constructor is used. It is registered only as an input
    /// so that the cache recomputes when it changes, and DoComputation never reads it.
    /// </summary>
    private readonly IState _overrideState;

    /// <summary>
    /// Tries to get the override value, if any.
    /// </summary>
    /// <param name="overrideValue">The value to override the base value with, when the override behavior is invoked.</param>
    /// <returns>True if an override value has been retrieved.</returns>
    protected abstract bool TryGetOverrideValue (out TValue overrideValue);

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueWithOverride{TValue}"/> class.
    /// </summary>
    /// <param name="baseValue">The base value that the override is applied to.</param>
    /// <param name="overrideState">A state that, when true or active, causes an override of the base value.</param>
    protected ValueWithOverride (IReadOnlyState<TValue> baseValue, IState overrideState)
        : this (baseValue)
    {
      _overrideState = overrideState;

      // Registering the state as an input is what triggers recomputation, so a state left
      // unregistered would never refresh the cached value.
      AcceptInput ("OverrideState", _overrideState);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueWithOverride{TValue}"/> class.
    /// </summary>
    /// <param name="baseValue">The base value.</param>
    protected ValueWithOverride (IReadOnlyState<TValue> baseValue)
    {
      _baseValue = baseValue;

      // Must be registered so that changes to the base value invalidate the cache even while no
      // override is active.
      AcceptInput ("BaseValue", _baseValue);
    }

    /// <summary>
    /// Performs the actual computation.
    /// </summary>
    /// <returns>The actual value of the cache.</returns>
    protected override TValue DoComputation ()
    {
      // An available override always wins over the base value, and the base value is read only
      // when there is none.
      TValue overrideValue;
      if (TryGetOverrideValue (out overrideValue))
        return overrideValue;
      else
        return _baseValue.Value;
    }
  }

  /// <summary>
  /// Represents a value that is overridden by the first of several nullable override values that has a value.
  /// </summary>
  /// <typeparam name="TValue">The type of the value.</typeparam>
  public class ValueWithNullableOverrides<TValue> : ValueWithOverride<TValue> where TValue : struct
  {
    private readonly IReadOnlyState<Nullable<TValue>>[] _overrideValues;

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueWithNullableOverrides{TValue}"/> class.
    /// </summary>
    /// <param name="baseValue">The base value that the override is applied to.</param>
    /// <param name="overrideValues">The override values that cause an override of the base value. In order of priority, where the last value has
    /// the least prio. </param>
    public ValueWithNullableOverrides (
        IReadOnlyState<TValue> baseValue,
        params IReadOnlyState<Nullable<TValue>>[] overrideValues)
        : base (baseValue)
    {
      // Copies the array so that a caller who later changes the params array cannot alter the
      // override order.
      _overrideValues = overrideValues.ToArray();

      // Each override needs its own input name, built from its index, for example "OverrideValue0"
      // and "OverrideValue1". With no overrides, no inputs are added.
      var indexedOverrideValues =
          _overrideValues.Select ((overrideValue, i) => new {
            Name = String.Format (CultureInfo.InvariantCulture, "OverrideValue{0}", i),
            State = overrideValue
          });
      foreach (var indexedOverrideValue in indexedOverrideValues)
        AcceptInput (indexedOverrideValue.Name, indexedOverrideValue.State);
    }

    /// <summary>
    /// Returns the first override that has a value, in array order. For example, with overrides
    /// (null, 5, 7) the result is 5. When all overrides are null, or there are none, the method
    /// returns false and the base value is used.
    /// </summary>
    protected override bool TryGetOverrideValue (out TValue overrideValue)
    {
      // FirstOrDefault on Nullable<TValue> yields null when nothing matches, which is the same as
      // the no-override case.
      Nullable<TValue> overrideValueOrNull =
          _overrideValues
          .Select (state => state.Value)
          .FirstOrDefault (nullableValue => nullableValue.HasValue);
      if (overrideValueOrNull.HasValue)
      {
        overrideValue = overrideValueOrNull.Value;
        return true;
      }
      else
      {
        overrideValue = default (TValue);
        return false;
      }
    }
  }

  /// <summary>
  /// Represents a value that is overridden by a nullable override value when that value is set.
  /// </summary>
  /// <typeparam name="TValue">The type of the value.</typeparam>
  public class ValueWithNullableOverride<TValue> : ValueWithNullableOverrides<TValue> where TValue : struct
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ValueWithNullableOverride{TValue}"/> class.
    /// </summary>
    /// <param name="baseValue">The base value that the override is applied to.</param>
    /// <param name="overrideValue">The override value that causes an override of the base value.</param>
    public ValueWithNullableOverride (
      IReadOnlyState<TValue> baseValue,
      IReadOnlyState<Nullable<TValue>> overrideValue)
      : base (baseValue, new[] { overrideValue })
    { }
  }
}
