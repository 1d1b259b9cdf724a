using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using Valvaren.Hrs.CliUtils;
using msclr.com;

namespace Valvaren.Hrs.DomainObjects.IP
{
    /// <summary>
    ///   image data
    /// </summary>
    public sealed partial class ImageData : IImageData, IDisposable
    {
        #region Constructor and fields

        /// <summary>
        ///   release the interop data of the imageData.
        /// </summary>
        private void ReleaseComData()
        {
            _data.Release();
        }

        /// <summary>
        ///   cominterop data of the imageData
        /// </summary>
        private readonly IPDataComPtr _data;

        #endregion

        #region IImageData Implementation

        #region ComData

        /// <summary>
        ///   data of the image to be displayed.
        /// </summary>
        internal IPDataComPtr ComData
        {
            // The returned wrapper is the same instance that Dispose releases and disposes, so
            // callers must not keep using it after this object is disposed.
            get
            {
                return _data;
            }
        }

        #endregion // ComData
        #region Helper methods

        /// <summary>
        ///   release the interop objects for this instance.
        /// </summary>
        private void ReleaseResource()
        {
            _data.Release();
        }

        #endregion // Helper methods

        #endregion // Implementation of IImageData

        #region Implementation of Disposable pattern

        // Dispose
        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // On the finalizer path only the release runs. The wrapper's own Dispose is called
            // only when disposing is true.
            if (disposing)
            {
                try
                {
                    ReleaseResource();
                }
                finally
                {
                    // This sits in a finally block so the wrapper is still disposed when the
                    // release throws.
                    _data.Dispose();
                }
            }
            else
            {
                ReleaseResource();
            }
        }

        // Finalize
        ~ImageData()
        {
            Dispose(false);
        }

        // Dispose
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the data, so suppressing finalization keeps the
            // finalizer from running Dispose(false) on it again.
            GC.SuppressFinalize(this);
        }
        #endregion // Implementation of Disposable pattern
    }

}
