/*
 * Wraps raw COM interface pointers for the SAL user proxy, session and server in small disposable
 * holders, each owning at most one runtime callable wrapper. A holder starts empty and takes an
 * object through Attach or op_Assign. Where present, op_LogicalNot reports whether it is empty.
 * Release or Dispose gives the object up and leaves the holder empty, after which it may be
 * attached anew. ServerHandle, by contrast, only stores a raw server pointer and returns it on
 * request.
 */
using System;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.ComPointers
{
    internal partial class SalUserProxyPtr : IDisposable
    {
        /// <summary>
        /// Null means empty. Otherwise it holds an RCW created for this holder alone, so releasing
        /// it here does not affect other managed references to the same COM object.
        /// </summary>
        private object obj_rcw;

        public SalUserProxyPtr()
        {
            obj_rcw = null;
        }

        /// <summary>
        /// Throws if the holder already owns an object, so a second attach cannot silently drop the
        /// first. A null pointer leaves the holder empty without error.
        /// </summary>
        public unsafe void Attach(SAL.IValvaRenSalSingleUserProxy* _right)
        {
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            if (_right != null)
            {
                // GetUniqueObjectForIUnknown returns a fresh RCW rather than the shared cached
                // one, which keeps the ReleaseComObject calls below local to this holder.
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr((void*)_right));
            }
        }

        /// <summary>
        /// Behaves exactly like Attach, including throwing when the holder is in use, and returns
        /// this so calls can be chained.
        /// </summary>
        public unsafe SalUserProxyPtr op_Assign(SAL.IValvaRenSalSingleUserProxy* _right)
        {
            Attach(_right);
            return this;
        }

        /// <summary>
        /// After the first call the field is null, so later calls do nothing.
        /// </summary>
        public void Release()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        /// <summary>
        /// The returned handle is constructed from a temporary handle over GetInterface(). That
        /// temporary is disposed when the using block ends.
        /// </summary>
        public unsafe void op_MemberSelection(ref SingleUserProxyHandle handle)
        {
            using (var temp = new SingleUserProxyHandle(GetInterface()))
            {
                handle = new SingleUserProxyHandle(temp);
            }
        }

        private void ReleaseOnDispose()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        /// <summary>
        /// Unlike Release there is no null check, so ReleaseComObject throws ArgumentNullException
        /// when the holder is empty.
        /// </summary>
        private void destroy()
        {
            Marshal.ReleaseComObject(obj_rcw);
            obj_rcw = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool valid()
        {
            return obj_rcw != null;
        }

        /// <summary>
        /// Sets the field without the already-attached check that Attach performs. A null pointer
        /// leaves the current value as it is.
        /// </summary>
        private unsafe void assign(SAL.IValvaRenSalSingleUserProxy* p)
        {
            if (p != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr((void*)p));
            }
        }

        /// <summary>
        /// Only explicit disposal releases the RCW. The finalizer path leaves it to the runtime.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseOnDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns true when the holder is empty. HrsUser uses this to reject calls before any COM
        /// work.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_LogicalNot()
        {
            return obj_rcw == null;
        }
    }

    internal partial class SalSessionPtr : IDisposable
    {
        /// <summary>
        /// Follows the same ownership rules as SalUserProxyPtr, applied to the session interface.
        /// </summary>
        private object obj_rcw;

        public SalSessionPtr()
        {
            obj_rcw = null;
        }

        public unsafe void Attach(SAL.IValvaRenSalSession* _right)
        {
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            if (_right != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr((void*)_right));
            }
        }

        public unsafe SalSessionPtr op_Assign(SAL.IValvaRenSalSession* _right)
        {
            Attach(_right);
            return this;
        }

        public void Release()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        public unsafe void op_MemberSelection(ref SessionHandle handle)
        {
            using (var temp = new SessionHandle(GetInterface()))
            {
                handle = new SessionHandle(temp);
            }
        }

        private void ReleaseOnDispose()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        private void destroy()
        {
            Marshal.ReleaseComObject(obj_rcw);
            obj_rcw = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool valid()
        {
            return obj_rcw != null;
        }

        private unsafe void assign(SAL.IValvaRenSalSession* p)
        {
            if (p != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr((void*)p));
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseOnDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_LogicalNot()
        {
            return obj_rcw == null;
        }
    }

    internal partial class SalServerPtr : IDisposable
    {
        /// <summary>
        /// Follows the same ownership rules as SalUserProxyPtr, applied to the server interface.
        /// </summary>
        private object obj_rcw;

        public SalServerPtr()
        {
            obj_rcw = null;
        }

        public unsafe void Attach(SAL.IValvaRenSalServer* _right)
        {
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            if (_right != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr((void*)_right));
            }
        }

        public unsafe SalServerPtr op_Assign(SAL.IValvaRenSalServer* _right)
        {
            Attach(_right);
            return this;
        }

        public void Release()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        public unsafe void op_MemberSelection(ref ServerHandle handle)
        {
            using (var temp = new ServerHandle(GetInterface()))
            {
                handle = new ServerHandle(temp);
            }
        }

        private void ReleaseOnDispose()
        {
            if (obj_rcw != null)
            {
                Marshal.ReleaseComObject(obj_rcw);
                obj_rcw = null;
            }
        }

        private void destroy()
        {
            Marshal.ReleaseComObject(obj_rcw);
            obj_rcw = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool valid()
        {
            return obj_rcw != null;
        }

        private unsafe void assign(SAL.IValvaRenSalServer* p)
        {
            if (p != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr((void*)p));
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseOnDispose();
            }
        }

        public void Dispose()
        {
            // Finalization is suppressed because disposal has already run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace msclr._detail
{
    internal partial class ServerHandle : IDisposable
    {
        /// <summary>
        /// Stored as given to the constructor and returned unchanged by op_MemberSelection. Neither
        /// of them changes its COM reference count.
        /// </summary>
        private unsafe SAL.IValvaRenSalServer* ptr;

        public unsafe ServerHandle(SAL.IValvaRenSalServer* p)
        {
            ptr = p;
        }

        public unsafe SAL.IValvaRenSalServer* op_MemberSelection()
        {
            return ptr;
        }

        /// <summary>
        /// Cleanup runs only on explicit disposal. A finalizer pass does nothing here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                amy();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
