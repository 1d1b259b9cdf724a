using System;

namespace msclr._detail
{
	internal partial class ConfigSupportManagerPtr
	{
		/// <summary>
		/// Copies the other holder's pointer with a reference of its own.
		/// </summary>
		public unsafe ConfigSupportManagerPtr(ConfigSupportManagerPtr other)
		{
			ptr = other.ptr;
			if (ptr != null)
				Marshal.AddRef(new IntPtr(ptr));
		}

		private unsafe void ReleasePointer()
		{
			if (ptr != null)
			{
				Marshal.Release(new IntPtr(ptr));
				ptr = null;
			}
		}
	}

	internal partial class DisplayAreaInfoManagerPtr
	{
		/// <summary>
		/// Copies the other holder's pointer with a reference of its own.
		/// </summary>
		public unsafe DisplayAreaInfoManagerPtr(DisplayAreaInfoManagerPtr other)
		{
			ptr = other.ptr;
			if (ptr != null)
				Marshal.AddRef(new IntPtr(ptr));
		}

		private unsafe void ReleasePointer()
		{
			if (ptr != null)
			{
				Marshal.Release(new IntPtr(ptr));
				ptr = null;
			}
		}
	}

	internal partial class InterfaceConfigurationPtr
	{
		/// <summary>
		/// Copies the other holder's pointer with a reference of its own.
		/// </summary>
		public unsafe InterfaceConfigurationPtr(InterfaceConfigurationPtr other)
		{
			ptr = other.ptr;
			if (ptr != null)
				Marshal.AddRef(new IntPtr(ptr));
		}

		private unsafe void ReleasePointer()
		{
			if (ptr != null)
			{
				Marshal.Release(new IntPtr(ptr));
				ptr = null;
			}
		}
	}

	internal partial class LocalizationServerPtr
	{
		/// <summary>
		/// Copies the other holder's pointer with a reference of its own.
		/// </summary>
		public unsafe LocalizationServerPtr(LocalizationServerPtr other)
		{
			ptr = other.ptr;
			if (ptr != null)
				Marshal.AddRef(new IntPtr(ptr));
		}

		private unsafe void ReleasePointer()
		{
			if (ptr != null)
			{
				Marshal.Release(new IntPtr(ptr));
				ptr = null;
			}
		}
	}

	internal partial class ConfigSupportManager2Ptr
	{
		/// <summary>
		/// Copies the other holder's pointer with a reference of its own.
		/// </summary>
		public unsafe ConfigSupportManager2Ptr(ConfigSupportManager2Ptr other)
		{
			ptr = other.ptr;
			if (ptr != null)
				Marshal.AddRef(new IntPtr(ptr));
		}

		private unsafe void ReleasePointer()
		{
			if (ptr != null)
			{
				Marshal.Release(new IntPtr(ptr));
				ptr = null;
			}
		}
	}

	internal partial class DisplayAreaInfoManager2Ptr
	{
		public unsafe DisplayAreaInfoManager2Ptr(DisplayAreaInfoManager2Ptr other)
		{
			ptr = other.ptr;
			if (ptr != null)
				Marshal.AddRef(new IntPtr(ptr));
		}

		private unsafe void ReleasePointer()
		{
			if (ptr != null)
			{
				Marshal.Release(new IntPtr(ptr));
				ptr = null;
			}
		}
	}

	internal partial class ServerPtr
	{
		/// <summary>
		/// Copies the other holder's pointer with a reference of its own.
		/// </summary>
		public unsafe ServerPtr(ServerPtr other)
		{
			ptr = other.ptr;
			if (ptr != null)
				Marshal.AddRef(new IntPtr(ptr));
		}

		private unsafe void ReleasePointer()
		{
			if (ptr != null)
			{
				Marshal.Release(new IntPtr(ptr));
				ptr = null;
			}
		}
	}

}

namespace msclr.com
{
	internal partial class SalConfigSupportManagerPtr
	{
		/// <summary>
		/// The held interface with a reference of its own, or null when the holder is empty.
		/// </summary>
		public unsafe SAL.ISalConfigSupportManager* GetInterface()
		{
			if (obj_rcw == null)
				return null;
			return (SAL.ISalConfigSupportManager*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
		}
	}

	internal partial class RenterixSIDisplayAreaInfoManagerPtr
	{
		/// <summary>
		/// The held interface with a reference of its own, or null when the holder is empty.
		/// </summary>
		public unsafe SI.IRenterixSIDisplayAreaInfoManager* GetInterface()
		{
			if (obj_rcw == null)
				return null;
			return (SI.IRenterixSIDisplayAreaInfoManager*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
		}
	}

	internal partial class ConfigSupportManager2Rcw
	{
		/// <summary>
		/// The held interface with a reference of its own, or null when the holder is empty.
		/// </summary>
		public unsafe SAL.ISalConfigSupportManager2* GetInterface()
		{
			if (obj_rcw == null)
				return null;
			return (SAL.ISalConfigSupportManager2*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
		}
	}

	internal partial class InterfaceConfigurationRcw
	{
		/// <summary>
		/// The held interface with a reference of its own, or null when the holder is empty.
		/// </summary>
		public unsafe SAL.IValvaRenSalInterfaceConfiguration* GetInterface()
		{
			if (obj_rcw == null)
				return null;
			return (SAL.IValvaRenSalInterfaceConfiguration*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
		}
	}

	internal partial class LocalizationServerRcw
	{
		/// <summary>
		/// The held interface with a reference of its own, or null when the holder is empty.
		/// </summary>
		public unsafe SAL.IValvaRenSalLocalizationServer* GetInterface()
		{
			if (obj_rcw == null)
				return null;
			return (SAL.IValvaRenSalLocalizationServer*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
		}
	}

}
