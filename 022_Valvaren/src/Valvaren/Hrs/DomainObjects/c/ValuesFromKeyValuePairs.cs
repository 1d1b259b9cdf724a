/*
 * Presents a sequence of key/value pairs as a lazy sequence of only their values. Each
 * GetEnumerator call wraps a fresh enumerator of the source in a small adapter. The adapter's
 * Current returns the Value of the source's current pair, while MoveNext and Reset pass straight
 * through. Non-generic enumeration goes through the virtual GetObjectEnumerator back to the
 * generic path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.DomainObjects.c
{
	internal class ValuesFromKeyValuePairs<TKey, TValue> : IEnumerable<TValue>
	{
		private class SelectValueEnumerator : IEnumerator<TValue>, IDisposable
		{
			private IEnumerator<KeyValuePair<TKey, TValue>> _source;

			public virtual TValue Current
			{
				get
				{
					// The pair is read again on every access, so Current always follows the
					// source; before the first MoveNext or past the end it behaves as the source
					// does.
					KeyValuePair<TKey, TValue> e = _source.Current;
					return e.Value;
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}

			public SelectValueEnumerator(IEnumerator<KeyValuePair<TKey, TValue>> source)
			{
				_source = source;
			}

			[return: MarshalAs(UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				return _source.MoveNext();
			}

			public virtual void Reset()
			{
				_source.Reset();
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		private IEnumerable<KeyValuePair<TKey, TValue>> _source;

		public ValuesFromKeyValuePairs(IEnumerable<KeyValuePair<TKey, TValue>> source)
		{
			_source = source;
		}

		public IEnumerator<TValue> GetEnumerator()
		{
			// Each call takes a new source enumerator, so separate loops advance independently.
			return new SelectValueEnumerator(_source.GetEnumerator());
		}

		public virtual IEnumerator GetObjectEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Routed through virtual GetObjectEnumerator, so a subclass override also changes
		/// non-generic foreach.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetObjectEnumerator();
		}
	}
}
