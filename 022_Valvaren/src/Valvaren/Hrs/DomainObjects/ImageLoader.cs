using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Controls;
using System.Windows.Threading;
using Valvaren.Hrs.CliUtils;
using msclr.com;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    ///   image loader class
    /// </summary>
    public sealed partial class ImageLoader : IDisposable
    {
        private readonly ImageEventsListener _eventListener;
        private readonly JitSessionComPtr _jitLoader;
        /// <summary>
        /// A weak reference keeps the loader from holding the bound Image alive. The callbacks must
        /// therefore cope with it having been collected.
        /// </summary>
        private WeakReference _image;
        private bool _isLoaded;
        private bool _loadError;

        #region Image loading

        ///<summary>
        ///  Raised when the image has finished loading
        ///</summary>
        public event Action ImageLoaded;

        ///<summary>
        ///  Start the image jit loading process
        ///</summary>
        public void InitiateImageLoading()
        {
            // The call hands the work to a background thread, so the result comes back later
            // through ImageLoadOk or ImageLoadError.
            MtaThread.Execute(InitiateJitImageLoading, null);
        }

        ///<summary>
        ///Image.Loaded callback, invoked when the bound image has finished loading
        ///</summary>
        public void ImageLoadOk()
        {
            // Without a live Image there is no dispatcher to post to, so the callback is dropped.
            // IsLoaded stays unchanged and ImageLoaded is not raised.
            var img = _image.Target as Image;
            if (img == null) return;

            // The flag is set before the event is posted, so handlers already see IsLoaded as
            // true.
            _isLoaded = true;

            // jit loader callback comes in on an mta thread. must bounce to the GUI thread
            // before raising the ImageLoader event, using a low priority. this ensures that all
            // queued setting of properties related to the image loaded has been processed.
            // this way the controller can rely on that all properties are set before connecting
            // in the "normal" image rendering workflow
            img.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(OnImageLoaded));
        }

        /// <summary>
        ///   on error handler for the image jit loader.
        /// </summary>
        public void ImageLoadError()
        {
            Image img = _image.Target as Image;
            if (img == null)
            {
                return;
            }

            // A failure raises the same ImageLoaded event as a success. Handlers tell the two
            // apart by reading LoadError, which is set before posting.
            _loadError = true;

            // jit loader callback comes in on an mta thread. must bounce to the GUI thread
            // before raising the ImageLoader event, using a low priority. this ensures that all
            // queued setting of properties related to the image loaded has been processed.
            // this way the controller can rely on that all properties are set before connecting
            // in the "normal" image rendering workflow
            img.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(OnImageLoaded));
        }

        ///<summary>
        ///  Check if the load process is completed
        ///</summary>
        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
        }

        ///<summary>
        ///  Check if the load process has resulted in an error
        ///</summary>
        public bool LoadError
        {
            get
            {
                return _loadError;
            }
        }

        #endregion // Image loading

        /// <summary>
        ///  Notifies consumers of the ImageLoader that the download of the image has finished
        /// </summary>
        private void OnImageLoaded()
        {
            // This runs on the GUI thread through the dispatcher. The null check covers the case
            // where nobody subscribed.
            if (ImageLoaded != null)
            {
                ImageLoaded();
            }
        }

        /// <summary>
        ///   Resets the image loader.
        /// </summary>
        public void Reset()
        {
        }

        #region Implementation of Disposable Pattern

        /// <summary>
        /// Release resources
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only an explicit Dispose releases anything. The finally block ensures the event
            // listener is disposed even when disposing the jit session throws.
            if (disposing)
            {
                try
                {
                    _jitLoader.Dispose();
                }
                finally
                {
                    _eventListener.Dispose();
                }
            }
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion // Disposable Pattern
    }

}
