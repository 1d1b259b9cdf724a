/*
 * Wraps a WeakReference in a value type that can be compared and hashed. The target may be
 * collected at any time, so callers read it through RefersTo and must handle null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;

namespace Valvaren.Hrs
{
	public struct Reference<TValue> : IEquatable<Reference<TValue>> where TValue : class
	{
		private WeakReference _reference;

		public Reference(TValue referTo)
		{
			_reference = new WeakReference(referTo);
		}

		public bool IsAlive
		{
			get { return (_reference != null) && _reference.IsAlive; }
		}

		// We don't want clients that mis-handle weak references, so, no Target.
		[CanBeNull]
		public TValue RefersTo
		{
			get
			{
				if (_reference != null)
				{
					// Target becomes null once the object is collected. Test the returned value
					// itself rather than an earlier IsAlive result.
					return (TValue)_reference.Target;
				}
				return null;
			}
		}

		public override bool Equals(object obj)
		{
			return (obj is Reference<TValue>) && Equals((Reference<TValue>)obj);
		}

		public bool Equals([NotNull] Reference<TValue> other)
		{

			// Equality rests on the wrapped WeakReference instance, not on its target. Copies of
			// one struct share that instance and compare equal, while a default value with no
			// reference equals nothing, not even itself.
			return (_reference != null) && (other._reference != null) && other._reference.Equals(_reference);
		}

		public static bool operator ==(Reference<TValue> lhs, Reference<TValue> rhs)
		{
			return lhs.Equals(rhs);
		}

		public static bool operator !=(Reference<TValue> lhs, Reference<TValue> rhs)
		{
			return !lhs.Equals(rhs);
		}

		public override int GetHashCode()
		{
			var temp = (_reference == null) ? 17 : 17 * _reference.GetHashCode();
			return temp + 13;
		}
	}
}
