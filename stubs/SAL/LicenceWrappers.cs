// Stands in for the com::ptr holders 024 keeps its SAL licence-server objects in
// (SalServerWrapper, SalSessionWrapper, SalUserProxyWrapper, SalLicenseServerWrapper,
// msclr.com.LicensePtr and SessionPtr), which came from the SAL wrapper headers (outside code).
using System;

namespace msclr.com
{
    /// <summary>Holds one interface of a SAL object; empty until attached.</summary>
    internal class SalObjectHolder<T> : IDisposable where T : unmanaged
    {
        private object obj_rcw;

        public unsafe void Attach(T* _right)
        {
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            if (_right != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(_right));
            }
        }

        /// <summary>The held interface with a reference of its own (Release it), or null.</summary>
        public unsafe T* GetInterface()
        {
            return obj_rcw == null ? null : (T*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }

        public void Release()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        public static bool operator !(SalObjectHolder<T> holder)
        {
            return holder == null || holder.obj_rcw == null;
        }

        public void Dispose()
        {
            Release();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed class SalServerWrapper : SalObjectHolder<SAL.IValvaRenSalServer>
    {
    }

    internal sealed class SalSessionWrapper : SalObjectHolder<SAL.IValvaRenSalSession>
    {
    }

    internal sealed class SalUserProxyWrapper : SalObjectHolder<SAL.IValvaRenSalSingleUserProxy>
    {
    }

    internal sealed class SalLicenseServerWrapper : SalObjectHolder<SAL.ISalLicenseServer>
    {
    }

    internal sealed class LicensePtr : SalObjectHolder<SAL.ISalLicense>
    {
    }

    internal sealed class SessionPtr : SalObjectHolder<SAL.IValvaRenSalSession>
    {
    }
}
