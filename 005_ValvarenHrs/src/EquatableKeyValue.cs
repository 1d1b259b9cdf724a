using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
  /// <summary>
  /// Representation of a type-safe immutable equatable key/value pair.
  /// </summary>
  /// <typeparam name="TKey">Type of the key</typeparam>
  /// <typeparam name="TValue">Type of the value</typeparam>
  [DataContract(Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
  public struct EquatableKeyValue<TKey, TValue> : IEquatable<EquatableKeyValue<TKey, TValue>>, IExtensibleDataObject
  {
    #region CTOR

    /// <summary>
    /// Initializes a new instance of the <see cref="EquatableKeyValue{TKey,TValue}"/> structure
    /// with the specified <paramref name="key"/> and <paramref name="value"/>.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public EquatableKeyValue(TKey key, TValue value)
    {
      _key = key;
      _value = value;
      // A struct constructor must assign every field. Extension data stays null until the
      // serializer fills it in for members it does not recognise.
      _extensionDataObject = null;
    }

    #endregion

    #region Overrides of ValueType

    /// <summary>
    /// Returns a value indicating whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="obj">An object to compare with this instance.</param>
    /// <returns>
    /// true if <paramref name="obj"/> is an instance of <see cref="EquatableKeyValue{TKey,TValue}"/> and equals the value of this instance; otherwise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
      // A boxed value of any other type, or null, is not equal, and no exception is thrown.
      return (obj is EquatableKeyValue<TKey, TValue>) && Equals((EquatableKeyValue<TKey, TValue>) obj);
    }

    #endregion

    #region Implementation of IEquatable<EquatableKeyValue<TKey,TValue>>

    /// <summary>
    /// The default comparers treat a null key or value as equal to another null and give it a hash
    /// code of 0, so the pair compares and hashes without throwing when it holds nulls.
    /// </summary>
    private static readonly IEqualityComparer<TKey> _KeyComparer = EqualityComparer<TKey>.Default;
    private static readonly IEqualityComparer<TValue> _ValueComparer = EqualityComparer<TValue>.Default;

    /// <summary>
    /// Determines if this key/value pair is equal to another key/value pair of the same type(s).
    /// </summary>
    /// <param name="other">The key/value pair to compare to.</param>
    /// <returns>
    /// 	<c>true</c> if keys and values of both instance match; otherwise <c>false</c>.
    /// </returns>
    public bool Equals(EquatableKeyValue<TKey, TValue> other)
    {
      // ExtensionData is not part of the comparison, so two pairs with the same key and value are
      // equal even if they carry different unknown data.
      return _KeyComparer.Equals(_key, other._key) && _ValueComparer.Equals(_value, other._value);
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="lhs">The LHS.</param>
    /// <param name="rhs">The RHS.</param>
    /// <returns>The result of the operator</returns>
    public static bool operator ==(EquatableKeyValue<TKey, TValue> lhs, EquatableKeyValue<TKey, TValue> rhs)
    {
      return lhs.Equals(rhs);
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="lhs">The LHS.</param>
    /// <param name="rhs">The RHS.</param>
    /// <returns>The result of the operator</returns>
    public static bool operator !=(EquatableKeyValue<TKey, TValue> lhs, EquatableKeyValue<TKey, TValue> rhs)
    {
      return !lhs.Equals(rhs);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A 32-bit signed integer that is the hash code for this instance.
    /// </returns>
    public override int GetHashCode()
    {
        // Weighting key and value differently means swapping them usually changes the hash. For
        // example, key hash 1 and value hash 2 give 13 + 17 + 38 = 68, while the swap gives 13 +
        // 34 + 19 = 66. The sum is unchecked in the default build, so large hashes wrap around
        // without throwing.
        return 13 + (17 * _KeyComparer.GetHashCode(_key)) + (19 * _ValueComparer.GetHashCode(_value));
    }

    #endregion

    #region Properties

    /// <summary>
    /// Key of the key/value pair.
    /// </summary>
    [DataMember(Name = "Key")]
    private TKey _key;

    /// <summary>
    /// Gets the key.
    /// </summary>
    /// <value>The key.</value>
    public TKey Key
    {
      get { return _key; }
    }

    /// <summary>
    /// Value of the key/value pair.
    /// </summary>
    [DataMember(Name = "Value")]
    private TValue _value;

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>The value.</value>
    public TValue Value
    {
      get { return _value; }
    }

    #endregion

    #region IExtensibleDataObject Members

    private ExtensionDataObject _extensionDataObject;

    /// <summary>
    /// Gets or sets the structure that contains extra data.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
    /// </returns>
    public ExtensionDataObject ExtensionData
    {
      get { return _extensionDataObject; }
      set { _extensionDataObject = value; }
    }
    #endregion
  }
}
