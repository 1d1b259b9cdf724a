/*
 * Holds a COM runtime callable wrapper for an ISalConfigSupportManager2 pointer and hands out
 * native pointer wrappers built from it. GetUniqueObjectForIUnknown gives this instance its own
 * wrapper object, so releasing it does not affect other managed references to the same COM object.
 */
using System;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.com
{
	internal partial class ConfigSupportManager2Rcw : IDisposable
	{
		private object obj_rcw;

		public unsafe ConfigSupportManager2Rcw(SAL.ISalConfigSupportManager2* p)
		{
			obj_rcw = null;
			// A null pointer leaves the object empty, which op_LogicalNot then reports as true.
			if (p != null)
				obj_rcw = Marshal.GetUniqueObjectForIUnknown((IntPtr)p);
		}

		public unsafe void op_MemberSelection(ref ConfigSupportManager2Ptr o)
		{
			ConfigSupportManager2Ptr _ptr = new ConfigSupportManager2Ptr(GetInterface());
			try
			{
				o = new ConfigSupportManager2Ptr(_ptr);
			}
			finally
			{
				// The temporary wrapper is disposed even if building o throws.
				_ptr.Dispose();
			}
		}

		public bool op_LogicalNot()
		{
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

		/// <summary>
		/// Unlike ReleaseRcw, this passes obj_rcw without a null check, and ReleaseComObject throws
		/// ArgumentNullException when given null.
		/// </summary>
		private void destroy()
		{
			Marshal.ReleaseComObject(obj_rcw);
			obj_rcw = null;
		}

		private bool valid()
		{
			return obj_rcw != null;
		}

		private unsafe void assign(SAL.ISalConfigSupportManager2* p)
		{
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
