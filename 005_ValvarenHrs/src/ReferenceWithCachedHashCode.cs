using System;
using System.Runtime.CompilerServices;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Reference with cached hash code code.
    /// </summary>
    /// <remarks>
    /// The idea of the class is to have a reference class that has a constant hashcode does not have to
    /// calculate the hash code everytime during the lookup. The reference class can avoids the race conditions 
    /// between the finalization and other operations needing to use the reference. This class ensures the target shall be alive
    /// for per method call granularity.
    /// </remarks>
    /// <typeparam name="TValue">Type of value.</typeparam>
	internal struct ReferenceWithCachedHashCode<TValue> : IEquatable<ReferenceWithCachedHashCode<TValue>> where TValue : class
	{
        /// <summary>
        /// Holds Reference implicity.
        /// </summary>
        private readonly Reference<TValue> _reference;

        /// <summary>
        /// Holds the hashcode for explicit use.
        /// </summary>
        private readonly int _cachedHashCode;

        /// <summary>
        /// Returns whether the object is same. 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Any object that is not this struct type, including null, compares unequal.
            return (obj is ReferenceWithCachedHashCode<TValue>) && Equals((ReferenceWithCachedHashCode<TValue>)obj);
        }

        /// <summary>
        /// Returns whether the referece is same.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ReferenceWithCachedHashCode<TValue> other)
        {
            // The hash is the identity hash of the target, so different hashes mean different
            // targets. This rejects most mismatches without reading either target.
            if (!_cachedHashCode.Equals(other._cachedHashCode))
            {
                return false;
            }

            // Keeping strongly typed variables outside to prevent the variable garbage collection due to function devirtualization if called inline.
            TValue first = RefersTo;
            TValue second = other.RefersTo;
            if (first != null && second != null)
            {
                return ReferenceEquals(first, second);
            }

            // Following takes suitable responsibility to make call on the target even if value is freed.
            Reference<TValue> reference = _reference; // avoid race conditions by accessing the field once.
            return reference.Equals(other._reference);
        }

        /// <summary>
        /// Returns the hashcode.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is fixed at construction and does not change after the target is collected,
            // so the entry keeps its dictionary bucket.
            return _cachedHashCode;
        }

        /// <summary>
        /// Reference to referenced object.
        /// </summary>
		public TValue RefersTo
        {
            get
            {
                // The struct field is copied to a local and read once.
                Reference<TValue> reference = _reference;
                return reference.RefersTo;
            }
        }

        /// <summary>
        /// On construction add the hashcode to store for faster access.
        /// </summary>
        /// <param name="referTo"></param>
        public ReferenceWithCachedHashCode(TValue referTo)
        {
            // A null target has no identity hash to cache, so it is rejected.
            if (referTo == null)
            {
                throw new ArgumentNullException("referTo");
            }

            _reference = new Reference<TValue>(referTo);
            // RuntimeHelpers.GetHashCode returns the identity hash and ignores any GetHashCode
            // override on TValue, which keeps it consistent with the ReferenceEquals comparison in
            // Equals.
            _cachedHashCode = RuntimeHelpers.GetHashCode(referTo);// Makes the copy cheaper without keeping other references to issues.
        }
	}
}
