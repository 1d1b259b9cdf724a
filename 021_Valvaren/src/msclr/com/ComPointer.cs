/*
 * Holds at most one runtime callable wrapper for a native linker-explicit interface pointer. The
 * wrapper is made with Marshal.GetUniqueObjectForIUnknown, so it is not shared with other managed
 * callers. The constructor, Attach and op_Assign fill it from a raw pointer, op_LogicalNot reports
 * whether it is empty, and op_MemberSelection hands out a native linker pointer built from
 * GetInterface. Dispose releases the wrapper and clears the field, which leaves the object empty
 * again.
 */
using System;
using msclr.com;
using COM=System.Runtime.InteropServices;

namespace msclr.com
{
    /// <summary>
    /// A C# wrapper class for the com::ptr<> of the linker-explicit interface.
    /// </summary>
    internal partial class ComPointer : System.IDisposable
    {
        /// <summary>
        /// Null means that no interface is held.
        /// </summary>
        private object obj_rcw;


        public unsafe ComPointer(LINK.IMcKDPLinkerExplicit* p)
        {
            obj_rcw = null;
            if (p != null)
            {
                IntPtr ptr = new System.IntPtr(p);
                obj_rcw = COM.Marshal.GetUniqueObjectForIUnknown(ptr);
            }
        }

        public ComPointer()
        {
            obj_rcw = null;
        }

        /// <summary>
        /// Throws if a wrapper is already held, so a held pointer cannot be replaced without first
        /// releasing it; a null pointer leaves the object empty.
        /// </summary>
        public unsafe void Attach(LINK.IMcKDPLinkerExplicit* _right)
        {
            if (obj_rcw != null)
                throw new InvalidOperationException("COM::ptr.Attach");

            if (_right != null)
            {
                IntPtr ptr = new System.IntPtr(_right);
                obj_rcw = COM.Marshal.GetUniqueObjectForIUnknown(ptr);
            }
        }



        /// <summary>
        /// Returns this, so assignments can be chained.
        /// </summary>
        unsafe public ComPointer op_Assign(LINK.IMcKDPLinkerExplicit* _right)
        {
            Attach(_right);

            return this;
        }

        /// <summary>
        /// Bit 1 of _NotChanging marks that instance_proxy has been set. If a later step throws
        /// before succeeded is set, the finally block disposes that proxy. The temporary built from
        /// GetInterface is always disposed, after a second NativeLinkerPointer has been constructed
        /// from it.
        /// </summary>
        unsafe public void op_MemberSelection(ref _detail.NativeLinkerPointer instance_proxy)
        {
            UInt32 _NotChanging = 0;
            bool succeeded = false;
            _detail.NativeLinkerPointer _pi_TRet = null;
            _NotChanging = 0;
            try
            {
                _detail.NativeLinkerPointer _pi_TTemporary = new _detail.NativeLinkerPointer(GetInterface());
                try
                {
                    _pi_TRet = _pi_TTemporary;
                    _detail.NativeLinkerPointer _local_object = new _detail.NativeLinkerPointer(_pi_TRet);
                    _NotChanging |= 1;
                    instance_proxy = _local_object;
                }
                finally
                {
                    _pi_TTemporary.Dispose();
                }
                succeeded = true;
            }
            finally
            {
                if (!succeeded && (_NotChanging & 1) != 0)
                {
                    _NotChanging &= ~((uint)1);
                    instance_proxy.Dispose();
                }
            }
        }
        /// <summary>
        /// True when no wrapper is held.
        /// </summary>
        public Boolean op_LogicalNot()
        {
            return ((obj_rcw == null ? 1 : 0) == 1);
        }

        private void release()
        {            
            object obj = obj_rcw;
            if (obj != null)
            {
                COM.Marshal.ReleaseComObject(obj);
                obj_rcw = null;
            }
        }

        void destroy()
        {
            COM.Marshal.ReleaseComObject(obj_rcw);
            obj_rcw = null;
        }

        Boolean valid()
        {
            return (!(obj_rcw == null));
        }

        unsafe void assign(LINK.IMcKDPLinkerExplicit* p)
        {
            if (p != null)
            {
                IntPtr ptr = new System.IntPtr(p);
                obj_rcw = COM.Marshal.GetUniqueObjectForIUnknown(ptr);
            }
        }

        /// <summary>
        /// Dispose(false) does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                release();
                return;
            }            
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
