/*
 * Wraps raw native interface pointers in small disposable classes, one per interface type, all
 * with the same shape. Each class stores the pointer it is given and returns it from
 * op_MemberSelection for calls on the interface. On Dispose it runs ReleasePointer. Dispose(bool)
 * acts only when disposing is true, so cleanup happens through an explicit Dispose call or a using
 * block.
 */
using System;

namespace msclr._detail
{
	/// <summary>
	/// Native pointer wrapper that manages lifetime of native ISalConfigSupportManager
	/// </summary>
	internal partial class ConfigSupportManagerPtr : IDisposable
	{
		/// <summary>
		/// Unsafe native pointer, so every member that touches it must be marked unsafe, and the
		/// assembly must be built with unsafe code enabled.
		/// </summary>
		private unsafe SAL.ISalConfigSupportManager* ptr;

		/// <summary>
		/// Stores p as given, null included, with no check made here.
		/// </summary>
		public unsafe ConfigSupportManagerPtr(SAL.ISalConfigSupportManager* p)
		{
			ptr = p;
		}

		/// <summary>
		/// Returns the stored pointer itself rather than a copy, so calls through it act on the
		/// same native object this wrapper holds.
		/// </summary>
		public unsafe SAL.ISalConfigSupportManager* op_MemberSelection()
		{
			return ptr;
		}

		/// <summary>
		/// With disposing false nothing happens, so a call from a finalizer would leave the pointer
		/// alone; only the public Dispose path reaches ReleasePointer.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleasePointer();
		}

		public void Dispose()
		{
			Dispose(true);
			// Runs after Dispose(true) so the runtime skips finalization for an object that has
			// already been cleaned up.
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Native pointer wrapper that manages lifetime of native IRenterixSIDisplayAreaInfoManager
	/// </summary>
	internal partial class DisplayAreaInfoManagerPtr : IDisposable
	{
		/// <summary>
		/// Same layout as ConfigSupportManagerPtr, but typed for the display area info manager
		/// interface from SI rather than SAL.
		/// </summary>
		private unsafe SI.IRenterixSIDisplayAreaInfoManager* ptr;

		public unsafe DisplayAreaInfoManagerPtr(SI.IRenterixSIDisplayAreaInfoManager* p)
		{
			ptr = p;
		}

		public unsafe SI.IRenterixSIDisplayAreaInfoManager* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleasePointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Native pointer wrapper that manages lifetime of native IValvaRenSalInterfaceConfiguration
	/// </summary>
	internal partial class InterfaceConfigurationPtr : IDisposable
	{
		/// <summary>
		/// InterfaceConfigurationRcw builds instances of this class from the interface pointer it
		/// holds.
		/// </summary>
		private unsafe SAL.IValvaRenSalInterfaceConfiguration* ptr;

		public unsafe InterfaceConfigurationPtr(SAL.IValvaRenSalInterfaceConfiguration* p)
		{
			ptr = p;
		}

		public unsafe SAL.IValvaRenSalInterfaceConfiguration* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleasePointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Native pointer wrapper that manages lifetime of native IValvaRenSalLocalizationServer
	/// </summary>
	internal partial class LocalizationServerPtr : IDisposable
	{
		/// <summary>
		/// LocalizationServerRcw creates a temporary instance of this class on each
		/// op_MemberSelection call and disposes it in a finally block.
		/// </summary>
		private unsafe SAL.IValvaRenSalLocalizationServer* ptr;

		public unsafe LocalizationServerPtr(SAL.IValvaRenSalLocalizationServer* p)
		{
			ptr = p;
		}

		public unsafe SAL.IValvaRenSalLocalizationServer* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleasePointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Native pointer wrapper that manages lifetime of native ISalConfigSupportManager2
	/// </summary>
	internal partial class ConfigSupportManager2Ptr : IDisposable
	{
		/// <summary>
		/// Its pointer type differs from ISalConfigSupportManager, so the two wrappers cannot be
		/// used in place of each other.
		/// </summary>
		private unsafe SAL.ISalConfigSupportManager2* ptr;

		public unsafe ConfigSupportManager2Ptr(SAL.ISalConfigSupportManager2* p)
		{
			ptr = p;
		}

		public unsafe SAL.ISalConfigSupportManager2* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleasePointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Native pointer wrapper that manages lifetime of native IRenterixSIDisplayAreaInfoManager2
	/// </summary>
	internal partial class DisplayAreaInfoManager2Ptr : IDisposable
	{
		private unsafe SI.IRenterixSIDisplayAreaInfoManager2* ptr;

		public unsafe DisplayAreaInfoManager2Ptr(SI.IRenterixSIDisplayAreaInfoManager2* p)
		{
			ptr = p;
		}

		public unsafe SI.IRenterixSIDisplayAreaInfoManager2* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleasePointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Native pointer wrapper that manages lifetime of native IValvaRenSalServer
	/// </summary>
	internal partial class ServerPtr : IDisposable
	{
		/// <summary>
		/// Server interface wrapper with the same constructor, accessor and dispose sequence as the
		/// others.
		/// </summary>
		private unsafe SAL.IValvaRenSalServer* ptr;

		public unsafe ServerPtr(SAL.IValvaRenSalServer* p)
		{
			ptr = p;
		}

		public unsafe SAL.IValvaRenSalServer* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				ReleasePointer();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
