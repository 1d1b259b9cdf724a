using System;
using System.Runtime.InteropServices;

namespace Ok.Analysis
{
    /// <summary>
    /// Supports on-the-fly cancellation of segmentation routines (eg, in response to a user event).  See BoneSegmentation.
    /// </summary>
    public partial class Aborter : IDisposable
    {
        /// <summary>
        /// Null once released, and UnmanagedAborter then returns null.
        /// </summary>
        private unsafe SimpleVyAborter* _aborter;

        private unsafe void FinalizeUnmanagedResources()
        {
            // The null check, together with clearing the field below, releases the link count at
            // most once. Repeated Dispose calls are therefore harmless.
            if (_aborter != null)
            {
                VyLib.VyLinkCountRelease((VyLinkCount*)_aborter);
                _aborter = null;
            }
        }

        /// <summary>
        /// Abort the operation.
        /// </summary>
        public unsafe void Abort()
        {
            // Signals the native aborter that the segmentation routines receive through
            // UnmanagedAborter.
            VyLib.VyAborterAbort(_aborter);
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public unsafe VyAborter* UnmanagedAborter
        {
            // Upcast to the base VyAborter* that the segmentation calls take.
            get { return (VyAborter*)_aborter; }
        }

        #region IDisposable Members

        /// <summary>
        /// Internal Dispose method.  Implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool doDispose)
        {
            // Standard Dispose pattern.
            if (doDispose == true)
            {
                // dispose-only, i.e. non-finalizable logic
                FinalizeUnmanagedResources();
            }
        }

        /// <summary>
        /// Releases the unmanaged aborter.
        /// </summary>
        public void Dispose()
        {
            // Use C# destructor syntax for finalization code.
            // This destructor will run only if the Dispose method
            // does not get called.
            // It gives your base class the opportunity to finalize.
            // Do not provide destructors in types derived from this class.

            Dispose(true);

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
