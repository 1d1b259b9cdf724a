/*
 * Wraps a native ISalConfigSupportManager pointer in at most one runtime callable wrapper. Attach
 * and op_Assign create the wrapper, op_MemberSelection exposes it as a ConfigSupportManagerPtr
 * built from GetInterface, and Dispose releases it with Marshal.ReleaseComObject.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.com
{
    internal partial class SalConfigSupportManagerPtr : IDisposable
    {
        private object obj_rcw;

        public SalConfigSupportManagerPtr()
        {
            obj_rcw = null;
        }

        /// <summary>
        /// Throws if an object is already attached. Passing null is allowed and leaves the wrapper
        /// empty.
        /// </summary>
        public unsafe void Attach(SAL.ISalConfigSupportManager* _right)
        {
            if (obj_rcw != null)
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }
            if (_right != null)
            {
                // GetUniqueObjectForIUnknown yields a wrapper not shared with other callers, so
                // releasing it affects only this holder.
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(_right));
            }
        }

        [SpecialName]
        public unsafe SalConfigSupportManagerPtr op_Assign(SAL.ISalConfigSupportManager* _right)
        {
            Attach(_right);
            return this;
        }

        [SpecialName]
        public unsafe void op_MemberSelection(ref ConfigSupportManagerPtr result)
        {
            // The temporary wraps the current interface only long enough to construct result from
            // it, and the using block disposes it afterwards.
            using (ConfigSupportManagerPtr temporary = new ConfigSupportManagerPtr(GetInterface()))
            {
                result = new ConfigSupportManagerPtr(temporary);
            }
        }

        private void ReleaseRcw()
        {
            object rcw = obj_rcw;
            // The field is read into a local before the test. Nulling it after the release keeps
            // repeated Dispose calls from releasing twice.
            if (rcw != null)
            {
                Marshal.ReleaseComObject(rcw);
                obj_rcw = null;
            }
        }

        private void destroy()
        {
            // Requires a held object: Marshal.ReleaseComObject throws ArgumentNullException when
            // given null.
            Marshal.ReleaseComObject(obj_rcw);
            obj_rcw = null;
        }

        private bool valid()
        {
            return obj_rcw != null;
        }

        private unsafe void assign(SAL.ISalConfigSupportManager* p)
        {
            // The held object is replaced only for a non-null pointer, and no check for an
            // existing object is made.
            if (p != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(p));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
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
