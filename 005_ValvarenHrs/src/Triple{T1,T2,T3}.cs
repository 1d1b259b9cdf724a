namespace Valvaren.Hrs
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Runtime.Serialization;

    /// <summary>
    /// Value-type replacement for System.Tuple. A 3-element tuple (sometimes referred
    /// to as a "triple" or "3-tuple").
    /// </summary>
    /// <typeparam name="T1">The type of the first element.</typeparam>
    /// <typeparam name="T2">The type of the second element.</typeparam>
    /// <typeparam name="T3">The type of the third element.</typeparam>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Ticket: 497541 Rule: https://msdn.microsoft.com/en-us/library/ms182159.aspx")]
    [DataContract(Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public struct Triple<T1, T2, T3> : IEquatable<Triple<T1, T2, T3>>, IEnumerable, IExtensibleDataObject
        where T1 : struct
        where T2 : struct
        where T3 : struct
    {
        /// <summary> The first element in this instance. </summary>
        [DataMember(Name = "First")]
        private T1 _first;

        /// <summary> The second element in this instance. </summary>
        [DataMember(Name = "Second")]
        private T2 _second;

        /// <summary> The third element in this instance. </summary>
        [DataMember(Name = "Third")]
        private T3 _third;

        /// <summary>
        /// Holds extension data that is being serialized, so that they can be returned
        /// when the object is being deserialized again.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="Triple{T1,T2,T3}"/> struct with the
        /// specified values.
        /// </summary>
        /// <param name="first">The first value to store.</param>
        /// <param name="second">The second value to store.</param>
        /// <param name="third">The third value to store.</param>
        [DebuggerStepThrough]
        public Triple(T1 first, T2 second, T3 third)
        {
            // A struct constructor must assign every field. The extension data starts as null and
            // is filled only by the DataContract deserializer.
            this._first = first;
            this._second = second;
            this._third = third;
            this._extensionDataObject = null;
        }

        /// <summary>
        /// Gets the first member of this instance.
        /// </summary>
        /// <value>
        /// The first member.
        /// </value>
        public T1 First
        {
            [DebuggerStepThrough]
            get
            {
                return this._first;
            }
        }

        /// <summary>
        /// Gets the second member of this instance.
        /// </summary>
        /// <value>
        /// The second member.
        /// </value>
        public T2 Second
        {
            [DebuggerStepThrough]
            get
            {
                return this._second;
            }
        }

        /// <summary>
        /// Gets the third member of this instance.
        /// </summary>
        /// <value>
        /// The third member.
        /// </value>
        public T3 Third
        {
            [DebuggerStepThrough]
            get
            {
                return this._third;
            }
        }

        /// <summary>
        /// Implements the Extensible Data Object
        /// https://msdn.microsoft.com/en-us/library/ms731043(v=vs.110).aspx
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // The deserializer keeps unknown members here, and the serializer writes them back
            // out. This lets newer senders' data survive a round trip through this type.
            get { return this._extensionDataObject; }
            set { this._extensionDataObject = value; }
        }

        /// <summary>
        /// Value equality test of value-type instances.
        /// </summary>
        /// <param name="obj">The object with which to compare this.</param>
        /// <returns>Whether the value of the specified object is equal the value of this instance.</returns>
        public override bool Equals(object obj)
        {
            // Boxed values of other Triple instantiations, or of any other type, return false here
            // and do not throw.
            return obj is Triple<T1, T2, T3> && this.Equals((Triple<T1, T2, T3>)obj);
        }

        /// <summary>
        /// Value equality test implementation.
        /// </summary>
        /// <param name="other">The object with which to compare this.</param>
        /// <returns>Whether the value of the specified object is equal to the value of this instance.</returns>
        public bool Equals(Triple<T1, T2, T3> other)
        {
            // Equality compares only the three elements and ignores extension data. Two triples
            // that differ only in unknown serialized members are equal.
            return other._first.Equals(this._first) && other._second.Equals(this._second) && other._third.Equals(this._third);
        }

        /// <summary>
        /// Overloaded value comparison operator '==' in support of <see cref="Equals(Triple{T1,T2,T3})"/>
        /// </summary>
        /// <param name="lhs">Left hand side object to compare.</param>
        /// <param name="rhs">Right hand side object to compare.</param>
        /// <returns>Whether the objects value are equal.</returns>
        public static bool operator ==(Triple<T1, T2, T3> lhs, Triple<T1, T2, T3> rhs)
        {
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Overloaded value comparison operator '!=' in support of <see cref="Equals(Triple{T1,T2,T3})"/>
        /// </summary>
        /// <param name="lhs">Left hand side object to compare.</param>
        /// <param name="rhs">Right hand side object to compare.</param>
        /// <returns>Whether the objects value are inequal.</returns>
        public static bool operator !=(Triple<T1, T2, T3> lhs, Triple<T1, T2, T3> rhs)
        {
            return !lhs.Equals(rhs);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for the current <see cref="System.Object"/>.</returns>
        public override int GetHashCode()
        {
            // The elements are weighted by different primes, so swapped values usually hash
            // differently. With ints (1, 2, 3) the hash is 13 + 17 + 38 + 69 = 137. Large element
            // hashes wrap silently in the default unchecked context.
            return 13 + (17 * this._first.GetHashCode()) + (19 * this._second.GetHashCode()) + (23 * this._third.GetHashCode());
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An IEnumerator object that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator GetEnumerator()
        {
            // Each element is boxed as it is yielded, because the enumerator is non-generic. The
            // order is always First, Second, Third.
            yield return this.First;
            yield return this.Second;
            yield return this.Third;
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An IEnumerator object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // This explicit implementation yields the same sequence as the public method.
            yield return this.First;
            yield return this.Second;
            yield return this.Third;
        }
    }
}
