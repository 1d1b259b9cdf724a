/*
 * Manages an IValvaRenSalInterfaceConfiguration pointer through a COM runtime callable wrapper
 * that starts empty and is filled once through Attach. op_MemberSelection turns the held interface
 * into a temporary InterfaceConfigurationPtr, copies it into the caller's reference and disposes
 * the temporary. Dispose releases the wrapper and leaves the object empty.
 */
using System;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.com
{
	/// <summary>
	/// Class manages IValvaRenSalInterfaceConfiguration [smart] pointer
	/// </summary>
	internal partial class InterfaceConfigurationRcw : IDisposable
	{
		private object obj_rcw;

		public InterfaceConfigurationRcw()
		{
			obj_rcw = null;
		}

		public unsafe void Attach(SAL.IValvaRenSalInterfaceConfiguration* _right)
		{
			// Attaching while an object is already held throws InvalidOperationException; a null
			// pointer leaves the object empty without error.
			if (obj_rcw != null)
				throw new InvalidOperationException("COM::ptr.Attach");

			if (_right != null)
				obj_rcw = Marshal.GetUniqueObjectForIUnknown((IntPtr)_right);
		}

		public unsafe void op_MemberSelection(ref InterfaceConfigurationPtr o)
		{
			InterfaceConfigurationPtr _ptr = new InterfaceConfigurationPtr(GetInterface());
			try
			{
				o = new InterfaceConfigurationPtr(_ptr);
			}
			finally
			{
				_ptr.Dispose();
			}
		}

		private void ReleaseRcw()
		{
			object p = obj_rcw;
			// The null check makes repeated release calls harmless.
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

		private unsafe void assign(SAL.IValvaRenSalInterfaceConfiguration* p)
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
