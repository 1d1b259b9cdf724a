/*
 * Keeps one shared DisplayProtocolTreeSynchronizer behind a weak reference and hands internal
 * callers its RootSynchronizer. Each instance builds its root and captures
 * ContextApplication.Instance when constructed. Dispose runs ShutdownRoot synchronously on the
 * application thread, which disposes the root and clears both fields.
 */
using System;
using System.ComponentModel.Design;
using System.Windows;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    public sealed class DisplayProtocolTreeSynchronizer : IDisposable
    {
        private static readonly object _syncLock = new object();
        private static WeakReference _instance = new WeakReference(null);
        private RootSynchronizer _rootSynchronizer;
        private IContextApplication _contextApplication;

        /// <summary>
        /// The unlocked read is the fast path, and rereading under _syncLock stops two threads from
        /// each creating an instance. Because the reference is weak, the instance can be collected
        /// once nothing else holds it, and the next call then builds a new one. The method always
        /// returns true.
        /// </summary>
        public static bool TryGetDisplayProtocolTreeSynchronizer(out DisplayProtocolTreeSynchronizer synchronizer)
        {
            synchronizer = (DisplayProtocolTreeSynchronizer)_instance.Target;
            if (synchronizer == null)
                lock (_syncLock)
                {
                    synchronizer = (DisplayProtocolTreeSynchronizer)_instance.Target;
                    if (synchronizer == null)
                    {
                        synchronizer = new DisplayProtocolTreeSynchronizer();
                        _instance.Target = synchronizer;
                    }
                }
            return true;
        }

        /// <summary>
        /// After the first call the root is null, so repeated calls do nothing; args is unused.
        /// </summary>
        private void ShutdownRoot(object[] args)
        {
            if (_rootSynchronizer != null)
            {
                _rootSynchronizer.Dispose();
                _rootSynchronizer = null;
                _contextApplication = null;
            }
        }

        protected DisplayProtocolTreeSynchronizer()
        {
            _rootSynchronizer = new RootSynchronizer();
            _contextApplication = ContextApplication.Instance;
        }

        #region hilf

        /// <summary>
        /// Returns true even after shutdown, when the value written is null.
        /// </summary>
        internal bool TryGetRootSynchronizer(ref RootSynchronizer rootSynchronizer)
        {
            rootSynchronizer = _rootSynchronizer;
            return true;
        }
        #endregion

        #region IDispose Member

        protected void Dispose(bool disposing)
        {
           
            if (disposing)
            {
                 ApplicationThread.FunctionInvoke fi = new ApplicationThread.FunctionInvoke(ShutdownRoot);
                 
                 ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, System.Windows.Threading.DispatcherPriority.Normal, fi, null);
            }

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
