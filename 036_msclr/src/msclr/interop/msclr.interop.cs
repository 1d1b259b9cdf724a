/*
 * Marshalling support: marshal_context keeps a list of objects to clean up and disposes every
 * disposable entry when it is disposed. PinnedAnsiString and UnicodeStringMarshaler each own one
 * unmanaged buffer and free it on Dispose or on finalization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using d;

namespace msclr.interop
{
	internal class context_node_base
	{
		/// <summary>
		/// Static flag set to true and shared by every subclass.
		/// </summary>
		public static bool _Needs_Context = true;
	}
	internal class marshal_context : IDisposable
	{
		/// <summary>
		/// Entries stay in the list after DisposeNodes runs.
		/// </summary>
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void DisposeNodes()
		{
			LinkedList<object>.Enumerator enumerator = _clean_up_list.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// Entries that do not implement IDisposable are skipped.
				IDisposable current = enumerator.Current as IDisposable;
				if (current != null)
				{
					current.Dispose();
				}
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeNodes();
			}
		}
	}
	internal class PinnedAnsiString : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private unsafe void ReleasePointer()
		{
			sbyte* ptr = _ptr;
			if (ptr != null)
			{
				Module1.OperatorDelete((void*)ptr);
			}
		}

		private unsafe void FinalizePointer()
		{
			sbyte* ptr = _ptr;
			if (ptr != null)
			{
				Module1.OperatorDelete((void*)ptr);
			}
		}

		/// <summary>
		/// The disposing path nulls _ptr after freeing, so repeat calls do nothing; the finalizer
		/// path frees through FinalizePointer without clearing it.
		/// </summary>
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				sbyte* ptr = _ptr;
				if (ptr != null)
				{
					Module1.OperatorDelete((void*)ptr);
					_ptr = null;
				}
			}
			else
			{
				FinalizePointer();
			}
		}
	}
	internal class UnicodeStringMarshaler : context_node_base, IDisposable
	{
		private IntPtr _ip;
		/// <summary>
		/// Copies the string into a new unmanaged UTF-16 block and writes its address into the
		/// caller's pointer, which stays valid until this object is disposed; for a null string,
		/// StringToHGlobalUni returns IntPtr.Zero, so the caller gets null and disposal frees
		/// nothing.
		/// </summary>
		public unsafe UnicodeStringMarshaler(char** _to_object, string _from_object)
		{
			IntPtr intPtr = Marshal.StringToHGlobalUni(_from_object);
			_ip = intPtr;
			*_to_object = (char*)_ip.ToPointer();
		}

		private void ReleaseString()
		{
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
			}
		}

		private void FinalizeString()
		{
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
			}
		}

		/// <summary>
		/// _ip is reset after freeing, so a second Dispose does not free the same block again.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				if (_ip != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(_ip);
					_ip = IntPtr.Zero;
				}
			}
			else
			{
				FinalizeString();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
