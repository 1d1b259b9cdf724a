/*
 * Moves COM references between the SAL pointer holders and raw handles. GetInterface derives a raw
 * pointer from the held wrapper. Marshal.GetIUnknownForObject adds a reference, so each non-null
 * result carries one count that the caller must release. The handle copy constructors share the
 * pointer and add a reference of their own. The release methods (amy, ReleaseProxy,
 * ReleaseSession) release once and then null the pointer.
 */
using System;

namespace msclr.ComPointers
{
    internal partial class SalUserProxyPtr
    {
        /// <summary>
        /// The held interface with a reference of its own, or null when nothing is attached.
        /// </summary>
        public unsafe SAL.IValvaRenSalSingleUserProxy* GetInterface()
        {
            // With no wrapper held, no reference is created, so there is nothing for the caller to
            // release.
            if (obj_rcw == null)
            {
                return null;
            }
            // The pointer returned here already counts one reference, which belongs to the caller.
            return (SAL.IValvaRenSalSingleUserProxy*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class SalSessionPtr
    {
        public unsafe SAL.IValvaRenSalSession* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (SAL.IValvaRenSalSession*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }

    internal partial class SalServerPtr
    {
        public unsafe SAL.IValvaRenSalServer* GetInterface()
        {
            if (obj_rcw == null)
            {
                return null;
            }
            return (SAL.IValvaRenSalServer*)Marshal.GetIUnknownForObject(obj_rcw).ToPointer();
        }
    }
}

namespace msclr._detail
{
    internal partial class ServerHandle
    {
        /// <summary>
        /// Copies the other handle's pointer with a reference of its own.
        /// </summary>
        public unsafe ServerHandle(ServerHandle other)
        {
            // Both handles now point at the same object, each with its own count, so either can be
            // released without affecting the other.
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private unsafe void amy()
        {
            if (ptr != null)
            {
                Marshal.Release(new IntPtr(ptr));
                // Nulling the pointer makes a second call to amy do nothing instead of releasing
                // again.
                ptr = null;
            }
        }
    }

    internal partial class SingleUserProxyHandle
    {
        public unsafe SingleUserProxyHandle(SingleUserProxyHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private unsafe void ReleaseProxy()
        {
            if (ptr != null)
            {
                // As in amy, the pointer is nulled so a repeated release does nothing.
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }

    internal partial class SessionHandle
    {
        public unsafe SessionHandle(SessionHandle other)
        {
            ptr = other.ptr;
            if (ptr != null)
            {
                Marshal.AddRef(new IntPtr(ptr));
            }
        }

        private unsafe void ReleaseSession()
        {
            if (ptr != null)
            {
                // Releases once and then nulls the pointer, as the other handles do.
                Marshal.Release(new IntPtr(ptr));
                ptr = null;
            }
        }
    }
}
