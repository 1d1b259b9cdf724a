/*
 * Holds two values of the same value type in a mutable struct that serializes as a data contract
 * and compares by value. Equality checks each side with its own Equals, the hash mixes both with
 * fixed primes, and ToString prints Pair(first, second).
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

using Valvaren.Hrs.Sal;

using NET = System;

namespace Valvaren.Hrs {
    [DataContract(Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public struct Pair<T> : IEquatable<Pair<T>>, IExtensibleDataObject where T : struct {
        [DataMember(Name = "First")]
        private T _first;
        [DataMember(Name = "Second")]
        private T _second;
        private ExtensionDataObject _extensionDataObject;

        [DebuggerStepThrough]
        public Pair(T first, T second)
        {
            _first = first;
            _second = second;
            _extensionDataObject = null;
        }

        /// <summary>
        /// As a struct, setting First on a copy changes only that copy; changing it while the pair
        /// is a dictionary key also changes its hash.
        /// </summary>
        public T First
        {
            [DebuggerStepThrough]
            get { return _first; }
            [DebuggerStepThrough]
            set { _first = value; }
        }

        public T Second
        {
            [DebuggerStepThrough]
            get { return _second; }
            [DebuggerStepThrough]
            set { _second = value; }
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        public override bool Equals(object obj)
        {
            return obj is Pair<T> && Equals((Pair<T>)obj);
        }

        /// <summary>
        /// Order matters: Pair(1, 2) differs from Pair(2, 1), and the weights 17 and 19 in the hash
        /// usually separate them as well.
        /// </summary>
        public bool Equals(Pair<T> other)
        {
            return other._first.Equals(_first) && other._second.Equals(_second);
        }

        public static bool operator ==(Pair<T> lhs, Pair<T> rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Pair<T> lhs, Pair<T> rhs)
        {
            return !lhs.Equals(rhs);
        }

        public override int GetHashCode()
        {
            return 13 + 17 * _first.GetHashCode() + 19 * _second.GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("Pair({0}, {1})", _first, _second);
        }
    }
}
