/*
 * Holds at most one runtime callable wrapper for a native IValvaRenSalServer pointer. Attach or
 * op_Assign creates it, and Dispose releases it through Marshal.ReleaseComObject.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace msclr.com
{
    internal class ValvaRenSalServerPtr : IDisposable
    {
        private object obj_rcw;

        public ValvaRenSalServerPtr()
        {
            obj_rcw = null;
        }

        public unsafe void Attach(SAL.IValvaRenSalServer* _right)
        {
            // A second Attach on a non-empty wrapper throws InvalidOperationException, while a
            // null pointer leaves the wrapper empty without error.
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            if (_right != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(_right));
            }
        }

        [SpecialName]
        public unsafe ValvaRenSalServerPtr op_Assign(SAL.IValvaRenSalServer* _right)
        {
            // Assignment goes through Attach, so it obeys the same one-object rule and returns
            // this for chaining.
            Attach(_right);
            return this;
        }

        private void ReleaseRcw()
        {
            object rcw = obj_rcw;
            if (rcw != null)
            {
                Marshal.ReleaseComObject(rcw);
                // Nulling the field after release means Dispose can be called more than once
                // without releasing twice.
                obj_rcw = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released.
            if (disposing)
            {
                ReleaseRcw();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
