/*
 * Wraps a byte array so it can serve as a value-equal key. Equality compares the lengths and then
 * the contents byte by byte, and the hash code is computed once in the constructor.
 */
using System;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    /// <summary>
    /// Supports strong auditing by providing a representation of
    /// the entire object graph that is being audited.
    /// </summary>
    internal struct Hash : IEquatable<Hash>
    {
        private byte[] _value;
        private Int32 _hashcode;

        /// <summary>
        /// The array must be non-null and is kept by reference. Each byte is shifted one more bit
        /// for every byte that follows it, so {1, 2} gives (1 &lt;&lt; 1) ^ 2 = 0. Bytes more than
        /// 31 places from the end are shifted out entirely.
        /// </summary>
        public Hash(byte[] value)
        {
            _value = value;
            _hashcode = 0;
            foreach (var b in _value)
            {
                _hashcode <<= 1;
                _hashcode ^= b;
            }
        }

        public static bool operator ==(Hash hash1, Hash hash2)
        {
            return hash1.Equals(hash2);
        }

        public static bool operator !=(Hash hash1, Hash hash2)
        {
            return !hash1.Equals(hash2);
        }

        public override int GetHashCode()
        {
            return _hashcode;
        }

        public override bool Equals(object obj)
        {
            return (obj is Hash) && Equals((Hash) obj);
        }

        public bool Equals(Hash other)
        {
            var values = other._value;
            var length = _value.Length;
            if (length != values.Length)
            {
                return false;
            }
            for (var i = 0; i < length; ++i)
            {
                if (_value[i] != values[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
