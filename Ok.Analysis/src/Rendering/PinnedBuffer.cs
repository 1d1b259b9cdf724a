using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
    /// <summary>
    /// A byte array pinned in memory.
    /// </summary>
    public partial class PinnedBuffer : IDisposable
    {
        private byte[] m_item;

        /// <summary>
        /// Holds a boxed GCHandle. Null means no handle has been allocated, and IsValid relies on
        /// that.
        /// </summary>
        private ValueType m_gchandle;

        /// <summary>
        /// true if a handle to the item is held
        /// </summary>
        public bool IsValid
        {
            // Marshalled as a one-byte bool for native callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (m_gchandle != null); }
        }

        /// <summary>
        /// void* pointer to C# item
        /// </summary>
        public unsafe void* Pointer
        {
            // This checks m_item rather than the handle. A buffer that was never pinned, or was
            // pinned with null, gives a null pointer instead of failing the GCHandle cast.
            get { return m_item == null ? null : ((GCHandle)m_gchandle).AddrOfPinnedObject().ToPointer(); }
        }

        /// <summary>
        /// Pinned item
        /// </summary>
        public byte[] PinnedItem
        {
            get { return m_item; }
            set
            {
                // The old handle goes through UnPin first. Assigning over m_gchandle alone would
                // lose that handle and leave the previous array pinned.
                UnPin();
                m_gchandle = GCHandle.Alloc(value, GCHandleType.Pinned);
                m_item = value;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="PinnedBuffer"/> class.
        /// </summary>
        ~PinnedBuffer()
        {
            // The finalizer path also unpins, so the array is freed for the GC even when Dispose
            // is never called.
            this.Dispose(false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PinnedBuffer"/> class.
        /// </summary>
        public PinnedBuffer()
        {
            m_gchandle = null;
            m_item = null;
        }

        #region IDisposable Members

        private void FinalizeItem()
        {
            UnPin();
        }

        private void DisposeItem()
        {
            UnPin();
        }

        /// <summary>
        /// Internal Dispose method.  Implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool doDispose)
        {
            // Both branches end in UnPin. The split only follows the Dispose pattern.
            if (doDispose)
            {
                DisposeItem();
            }
            else
            {
                FinalizeItem();
            }
        }

        /// <summary>
        /// Releases the pinned item.
        /// </summary>
        public void Dispose()
        {
            // Use C# destructor syntax for finalization code.
            // This destructor will run only if the Dispose method
            // does not get called.
            // It gives your base class the opportunity to finalize.
            // Do not provide destructors in types derived from this class.

            this.Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
