/*
 * Follows the same scheme for IValvaRenSalLocalizationServer: an empty wrapper is filled once by
 * Attach, op_MemberSelection lends out a LocalizationServerPtr built from the held interface, and
 * Dispose releases the unique runtime callable wrapper. It also offers op_LogicalNot to test
 * whether the object is empty.
 */
using System;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.com
{
	/// <summary>
	/// Class manages IValvaRenSalLocalizationServer [smart] pointer
	/// </summary>
	internal partial class LocalizationServerRcw : IDisposable
	{
		private object obj_rcw;

		public LocalizationServerRcw()
		{
			obj_rcw = null;
		}

		public unsafe void Attach(SAL.IValvaRenSalLocalizationServer* _right)
		{
			// A wrapper that attached null stays empty, so a later Attach is still allowed.
			if (obj_rcw != null)
				throw new InvalidOperationException("COM::ptr.Attach");

			if (_right != null)
				obj_rcw = Marshal.GetUniqueObjectForIUnknown((IntPtr)_right);
		}

		public unsafe void op_MemberSelection(ref LocalizationServerPtr o)
		{
			LocalizationServerPtr _ptr = new LocalizationServerPtr(GetInterface());
			try
			{
				o = new LocalizationServerPtr(_ptr);
			}
			finally
			{
				_ptr.Dispose();
			}
		}

		public bool op_LogicalNot()
		{
			// True both before Attach and after Dispose, since ReleaseRcw sets the field back to
			// null.
			return obj_rcw == null;
		}

		private void ReleaseRcw()
		{
			object p = obj_rcw;
			if (p != null)
			{
				Marshal.ReleaseComObject(p);
				obj_rcw = null;
			}
		}

		private void destroy()
		{
			Marshal.ReleaseComObject(obj_rcw);
			obj_rcw = null;
		}

		private bool valid()
		{
			return obj_rcw != null;
		}

		private unsafe void assign(SAL.IValvaRenSalLocalizationServer* p)
		{
			// A null p keeps whatever object is already held.
			if (p != null)
				obj_rcw = Marshal.GetUniqueObjectForIUnknown((IntPtr)p);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleaseRcw();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
