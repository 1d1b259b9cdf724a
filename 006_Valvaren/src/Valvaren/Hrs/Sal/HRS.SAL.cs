/*
 * Adds the COM-backed state and teardown of HrsUser. The scratch fields carry the inputs and
 * outputs of the locked activity checks, and the two owned wrappers are released or disposed here.
 * Dispose(true) releases both RCWs and then disposes each wrapper, while the finalizer path and
 * the destroy hooks only release.
 */
using System.Data.SqlTypes;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.Sal
{
    public partial class HrsUser : IDisposable
    {
        /// <summary>
        /// These fields are written and read only inside the lock of the Try methods. That lock is
        /// static, so calls on every HrsUser instance run one at a time.
        /// </summary>
        private SAL.StudyStateEnum _state;
        private string _activity;
        private bool _allowed;
        private bool _result;
        private bool _allowedByDefault;
        private bool _isCriticalActivity;
        private bool _UserWantsToPerform;
        private string _description;
        private readonly msclr.ComPointers.SalUserProxyPtr _salUserProxy;
        private readonly msclr.ComPointers.SalSessionPtr _salSession;

        private void OnDestroy()
        {
            release();
        }

        private void OnFinalize()
        {
            release();
        }

        private void release()
        {
            // Release on each wrapper does nothing when the wrapper is already empty, so this may
            // run more than once, for example from both Dispose and a destroy hook.
            _salUserProxy.Release();
            _salSession.Release();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool fDisposing)
        {
            if (fDisposing)
            {
                // Each disposal sits in a finally block, so a throw from one step still runs the
                // remaining ones.
                try
                {
                    release();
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
                // The finalizer path only drops the RCWs and leaves the wrapper objects themselves
                // alone.
                release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
