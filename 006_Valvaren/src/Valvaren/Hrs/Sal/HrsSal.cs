/*
 * Provides one process-wide HrsSal that owns the COM wrappers for the user proxy, session and
 * server. It hands out HrsUser objects built from the raw interfaces of the first two. Instance
 * creates the object lazily under a lock. Explicit disposal disposes the three wrappers, while the
 * finalizer path only releases their RCWs.
 */
using System.Security.Principal;
using System.Threading;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.Sal
{
    /// <summary>
    /// Main entry point in SAL for all functions
    /// </summary>
    public partial class HrsSal : IDisposable
    {
        // Lock used during singleton initialization
        private static readonly object _syncLock = new object();

        private readonly msclr.ComPointers.SalUserProxyPtr _salUserProxy;
        private readonly msclr.ComPointers.SalSessionPtr _salSession;
        private readonly msclr.ComPointers.SalServerPtr _salServer;
        private string _userName;

        #region Instance

        private static HrsSal _instance;

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        public static HrsSal Instance
        { 
            get
            {
                // Add memory barriers to optimize double checked locking pattern
                if (_instance == null) 
                {
                    // The second null test inside the lock stops two threads that both saw null
                    // from each building an instance.
                    lock (_syncLock) 
                    {
                        if (_instance == null) 
                        {
                            var temp = new HrsSal();
                            // The barrier keeps the constructor's writes from becoming visible
                            // after the reference is published. A thread taking the unlocked fast
                            // path therefore never sees a half-built object.
                            Thread.MemoryBarrier();
                            _instance = temp;
                        }
                    }
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Gets the current user of SAL
        /// </summary>
        public unsafe HrsUser GetCurrentUser()
        {
            // Each call builds a new HrsUser over the current user-proxy and session interfaces.
            // The result is IDisposable and is not cached here.
            return new HrsUser(_salUserProxy.GetInterface(), _salSession.GetInterface());
        }

        public void Reset()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool fDisposing)
        {
            if (fDisposing)
            {
                // Disposal order is server, then session, then user proxy. The nested finally
                // blocks ensure that a failure in one still disposes the rest.
                try
                {
                    ((IDisposable)_salServer).Dispose();
                }
                finally
                {
                    try
                    {
                        ((IDisposable)_salSession).Dispose();
                    }
                    finally
                    {
                        ((IDisposable)_salUserProxy).Dispose();
                    }
                }
            }
            else
            {
                Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Private

        private void Release()
        {
            // Each Release does nothing on a wrapper that holds no object, so calling this
            // repeatedly is harmless.
            _salUserProxy.Release();
            _salSession.Release();
            _salServer.Release();
        }

        // Thread procedure used for initializing SAL
        private void Initialize(object _)
        {
            this.InitializeSal();
        }

        #endregion
    }
}
