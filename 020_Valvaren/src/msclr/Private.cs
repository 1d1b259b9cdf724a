/*
 * Holds marshalling helpers. marshal_context keeps a list of objects that others add and, when
 * disposed, disposes each one that implements IDisposable. NativeStringHolder copies a managed
 * string into unmanaged memory, hands the pointer to the caller and frees it on Dispose or
 * finalization. NativePointerHolder likewise passes its pointer to Module1.afv on both paths.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Security;
using System.Windows.Threading;

namespace msclr
{
	internal struct _detail_class
	{
		public static string _safe_true = dummy_struct.dummy_string, _safe_false;

		public struct dummy_struct
		{
			public static readonly string dummy_string = "";
		}
	}
}
namespace msclr.interop
{
	internal class context_node_base
	{
		public context_node_base()
		{
		}

		public static bool _Needs_Context = true;
	}

	internal class marshal_context : IDisposable
	{
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		/// <summary>
		/// Items that are not IDisposable are skipped, and the list is not cleared, so a second
		/// Dispose disposes the same items again.
		/// </summary>
		private void CleanUp()
		{
			foreach (object item in _clean_up_list)
			{
				IDisposable disposable = item as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				CleanUp();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class NativePointerHolder : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		~NativePointerHolder()
		{
			Dispose(false);
		}

		private unsafe void FreePointer()
		{
			Module1.afv((void*)_ptr);
			_ptr = null;
		}

		protected virtual void Dispose(bool disposing)
		{
			FreePointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class NativeStringHolder : context_node_base, IDisposable
	{
		private IntPtr _ip;

		/// <summary>
		/// Marshal.StringToHGlobalUni copies the string as a null-terminated UTF-16 buffer; a null
		/// string gives IntPtr.Zero, so the caller's pointer becomes null.
		/// </summary>
		public unsafe NativeStringHolder(char** _to_object, string _from_object)
		{
			_ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)_ip.ToPointer();
		}

		~NativeStringHolder()
		{
			Dispose(false);
		}

		private void FreeString()
		{
			// The zero check and the reset mean a repeated Dispose, or the finalizer after
			// Dispose, frees nothing more.
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
				_ip = IntPtr.Zero;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			FreeString();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
