using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Remoting;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Valvaren.Hrs.CliUtils;
using msclr.com;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    ///   StudyPresentation class
    /// </summary>
    public sealed partial class StudyPresentation : IStudyPresentation, IDisposable
    {
        /// <summary>
        ///   cominterop data of the study presentation
        /// </summary>
        private readonly StudyPresentationComPtr _studyPresentation;

        #region Disposable Pattern

        /// <summary>
        ///  Release the interop object for this instance
        /// </summary>
        private void ReleaseResource()
        {
            _studyPresentation.Release();
        }

        /// <summary>
        ///  Release the interop object for this instance
        /// </summary>
        private void ReleaseComObject()
        {
            _studyPresentation.Release();
        }

        /// <summary>
        ///   Finalize
        /// </summary>
        ~StudyPresentation()
        {
            Dispose(false);
        }

        /// <summary>
        ///   Dispose
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When called from the finalizer, only the COM release runs. The wrapper itself is
            // disposed only on an explicit Dispose.
            if (disposing)
            {
                try
                {
                    ReleaseComObject();
                }
                finally
                {
                    // This sits in a finally block so the wrapper is disposed even when the
                    // release throws.
                    _studyPresentation.Dispose();
                }
            }
            else
            {
                ReleaseComObject();
            }
        }

        /// <summary>
        ///   Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit dispose stops the finalizer from calling
            // Dispose(false) and releasing the presentation a second time.
            GC.SuppressFinalize(this);
        }

        #endregion // Disposable Pattern
    }
}
