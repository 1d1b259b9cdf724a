namespace Valvaren.Hrs
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a tuple of three value-type objects of the same type.
    /// </summary>
    /// <typeparam name="T">The type of the Triple's values.</typeparam>
    [DataContract(Namespace = "http://www.hrs.example/Valvaren.Hrs/2009/08")]
    public struct Triple<T> : IEquatable<Triple<T>>, IEnumerable<T>, IExtensibleDataObject
        where T : struct
    {
        /// <summary>
        /// The first value of the Triple.
        /// </summary>
        [DataMember(Name = "First")]
        private T _first;

        /// <summary>
        /// The second value of the Triple.
        /// </summary>
        [DataMember(Name = "Second")]
        private T _second;

        /// <summary>
        /// The third value of the Triple.
        /// </summary>
        [DataMember(Name = "Third")]
        private T _third;

        /// <summary>
        /// The extensible Data
        /// </summary>
        private ExtensionDataObject extensibleData;

        /// <summary>
        /// Initializes a new instance of the <see cref="Triple&lt;T>"/> struct.
        /// </summary>
        /// <param name="first">The first value of the Triple.</param>
        /// <param name="second">The second value of the Triple.</param>
        /// <param name="third">The third value of the Triple.</param>
        [DebuggerStepThrough]
        public Triple(T first, T second, T third)
        {
            this._first = first;
            this._second = second;
            this._third = third;
            // A struct constructor must assign every field before it returns, so the extension
            // data is set even though it starts empty.
            this.extensibleData = null;
        }

        /// <summary>
        /// Gets the First value of the Triple.
        /// </summary>
        public T First
        {
            [DebuggerStepThrough]
            get { return this._first; }
        }

        /// <summary>
        /// Gets the Second value of the Triple.
        /// </summary>
        public T Second
        {
            [DebuggerStepThrough]
            get { return this._second; }
        }

        /// <summary>
        /// Gets the Third value of the Triple.
        /// </summary>
        public T Third
        {
            [DebuggerStepThrough]
            get { return this._third; }
        }

        /// <summary>
        /// Gets or sets the data contract's extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            // This holds members that the contract does not know, so they survive a round trip. It
            // is a reference, so copies of the struct share it.
            get { return this.extensibleData; }
            set { this.extensibleData = value; }
        }

        /// <summary>
        /// Checks for equality in objects.
        /// </summary>
        /// <param name="obj">The object against which to compare.</param>
        /// <returns>True if the object is equal to the current instance.</returns>
        public override bool Equals(object obj)
        {
            // A null or a different type gives false.
            return obj is Triple<T> && this.Equals((Triple<T>)obj);
        }

        /// <summary>
        /// Checks for equality in Triple objects.
        /// </summary>
        /// <param name="other">The other triple against which to compare.</param>
        /// <returns>True if the triple is equal to the current instance.</returns>
        public bool Equals(Triple<T> other)
        {
            // Extension data is left out of equality, as it is in the hash code. Triples that
            // differ only in unknown fields are equal and hash the same.
            return other._first.Equals(this._first) &&
                other._second.Equals(this._second) &&
                other._third.Equals(this._third);
        }

        /// <summary>
        /// Checks two Triple objects for equality.
        /// </summary>
        /// <param name="lhs">The left-side Triple object.</param>
        /// <param name="rhs">The right-side Triple object.</param>
        /// <returns>True if the two triples are equal.</returns>
        public static bool operator ==(Triple<T> lhs, Triple<T> rhs)
        {
            // Both operators delegate to Equals, so they always agree with it.
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Checks two Triple objects for inequality.
        /// </summary>
        /// <param name="lhs">The left-side Triple object.</param>
        /// <param name="rhs">The right-side Triple object.</param>
        /// <returns>True if the two objects are not equal.</returns>
        public static bool operator !=(Triple<T> lhs, Triple<T> rhs)
        {
            return !lhs.Equals(rhs);
        }

        /// <summary>
        /// Computes the hash code of the Triple.
        /// </summary>
        /// <returns>The int hash code value.</returns>
        public override int GetHashCode()
        {
            // Each value gets a different weight, so reordered values usually hash differently.
            // For example, hashes 1, 2, 3 give 13 + 17 + 38 + 69 = 137, while 3, 2, 1 give 13 + 51
            // + 38 + 23 = 125. In the default unchecked context, overflow wraps instead of
            // throwing.
            return 13 + 17 * this._first.GetHashCode() + 19 * this._second.GetHashCode() + 23 * this._third.GetHashCode();
        }

        /// <summary>
        /// Gets the enumerator for a triple.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The iterator works on a copy of this struct and always yields exactly three items in
            // order.
            yield return this.First;
            yield return this.Second;
            yield return this.Third;
        }

        /// <summary>
        /// Gets the enumerator for a triple.
        /// </summary>
        /// <returns>The enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // This must stay in the same order as the generic enumerator.
            yield return this.First;
            yield return this.Second;
            yield return this.Third;
        }
    }
}
