using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
    /// <summary>
    /// A convenient wrapper to VxrBitTreeConvertor*. 
    /// Guarantees freeing the content.
    /// </summary>
    public partial class BitTreeConvertorHandle : IDisposable
    {
        /// <summary>
        /// Contained pointer
        /// </summary>
        unsafe private VyVoxarLib.VxrBitTreeConvertor* m_ptr00;

        /// <summary>
        /// Initializes a new instance of the <see cref="BitTreeConvertorHandle"/> class.
        /// </summary>
        /// <param name="ptr">The pointer, after this constructor's call it will be managed by the class</param>
        unsafe public BitTreeConvertorHandle(VyVoxarLib.VxrBitTreeConvertor* ptr)
        {
            // Takes ownership: the pointer is deleted when this handle is disposed or finalized,
            // so callers must not free it themselves.
            this.m_ptr00 = ptr;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="BitTreeConvertorHandle"/> class.
        /// </summary>
        ~BitTreeConvertorHandle()
        {
            // The finalizer path also deletes, so the native convertor is freed even when Dispose
            // is never called.
            this.Dispose(false);
        }

        private unsafe void FinalizeUnmanagedResources()
        {
            this.Delete();
        }

        private void ReleaseOnFinalize()
        {
            this.Delete();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool doDispose)
        {
            // Both branches end in Delete. The split only follows the Dispose pattern.
            if (doDispose)
            {
                this.FinalizeUnmanagedResources();
            }
            else
            {
                this.ReleaseOnFinalize();
            }
        }

        /// <summary>
        /// Operator ->
        /// </summary>
        /// <returns>Returns original pointer</returns>
        unsafe public VyVoxarLib.VxrBitTreeConvertor* op_MemberSelection()
        {
            // Returns the owned pointer without transferring ownership. Do not use it after this
            // handle is disposed, since both dispose paths run Delete.
            return m_ptr00;
        }

        #region IDisposable Members
        /// <summary>
        /// Frees the contained pointer.
        /// </summary>
        public void Dispose()
        {
            // Use C# destructor syntax for finalization code.
            // This destructor will run only if the Dispose method 
            // does not get called.
            // It gives your base class the opportunity to finalize.
            // Do not provide destructors in types derived from 
            // this class.

            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to 
            // take this object off the finalization queue and prevent 
            // finalization code for this object from executing a second 
            // time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
