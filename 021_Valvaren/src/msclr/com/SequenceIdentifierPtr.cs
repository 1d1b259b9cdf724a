/*
 * Owns one runtime callable wrapper for a sequence-identifier COM pointer in obj_rcw, where null
 * means empty. Construction or Attach wraps a non-null raw pointer with
 * Marshal.GetUniqueObjectForIUnknown. Dispose passes the wrapper to Marshal.ReleaseComObject and
 * clears the field, so a second Dispose does nothing.
 */
using System;
using System.Runtime.InteropServices;
using msclr._detail;

namespace msclr.com
{
    internal partial class SequenceIdentifierPtr : IDisposable
    {
        private object obj_rcw;

        public unsafe SequenceIdentifierPtr(SE.IMcKDPSequenceIdentifier* p)
        {
            obj_rcw = null;
            if (p != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(p));
            }
        }

        public SequenceIdentifierPtr()
        {
            obj_rcw = null;
        }

        /// <summary>
        /// A holder that already holds a wrapper throws instead of replacing it; a null pointer
        /// keeps the holder empty.
        /// </summary>
        public unsafe void Attach(SE.IMcKDPSequenceIdentifier* right)
        {
            if (valid())
            {
                throw new InvalidOperationException("COM::ptr.Attach");
            }

            if (right != null)
            {
                obj_rcw = Marshal.GetUniqueObjectForIUnknown(new IntPtr(right));
            }
        }

        /// <summary>
        /// Returns this after attaching, so the call can be chained.
        /// </summary>
        public unsafe SequenceIdentifierPtr Assign(SE.IMcKDPSequenceIdentifier* right)
        {
            Attach(right);
            return this;
        }

        /// <summary>
        /// Builds the caller's holder from a temporary holder that the using block disposes on
        /// exit.
        /// </summary>
        public unsafe void MemberSelection(ref SequenceIdentifierHolder holder)
        {
            using (SequenceIdentifierHolder temporary = new SequenceIdentifierHolder(GetInterface()))
            {
                holder = new SequenceIdentifierHolder(temporary);
            }
        }

        public static implicit operator bool(SequenceIdentifierPtr ptr)
        {
            return ptr.valid();
        }

        public static bool operator !(SequenceIdentifierPtr ptr)
        {
            return !ptr.valid();
        }

        private void Cleanup()
        {
            if (valid())
            {
                destroy();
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

        /// <summary>
        /// With no finalizer declared, the wrapper is released only through Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
