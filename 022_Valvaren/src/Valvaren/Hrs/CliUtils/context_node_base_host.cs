/*
 * Helpers that move work onto the right thread and detect nested calls. GuidUtil copies a native
 * GUID struct into a System.Guid. MtaThread runs a callback inline when the caller is already in
 * the MTA; otherwise it hands the callback to the thread pool through Runner, which can wait for
 * it and rethrow its exception. ReentranceGuard holds a shared counter that each ReentranceCheck
 * increments when created. ApplicationThread runs delegates on the WPF application dispatcher,
 * calling them inline when already on that thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using msclr.com;

//=======================================================================
namespace Valvaren.Hrs.CliUtils
{
    internal class GuidUtil
    {
        private GuidUtil()
        {
        }

        /// <summary>
        /// Reads the 16 bytes in GUID layout: a 4-byte uint, two 2-byte ushorts, then eight single
        /// bytes, using the process's native byte order. guid must point to at least 16 readable
        /// bytes.
        /// </summary>
        public static unsafe Guid FromGUID(global::_GUID* guid)
        {
            byte* data = (byte*)guid;
            Guid answer = new Guid(
                *(uint*)data,
                *(ushort*)(data + 4),
                *(ushort*)(data + 6),
                data[8],
                data[9],
                data[10],
                data[11],
                data[12],
                data[13],
                data[14],
                data[15]);
            return answer;
        }
    }

    //=======================================================================
    internal partial class MtaThread
    {
        private MtaThread()
        {
        }

        private partial class Runner : IDisposable
        {
            private Exception _exception;
            private WaitCallback _callback;
            private readonly EventWaitHandle _done;
            private bool _synchronous;

            /// <summary>
            /// In synchronous mode the caller blocks on _done until the queued work signals it,
            /// then rethrows any exception held in _exception on the calling thread. In
            /// asynchronous mode the callback is only queued, and Run returns at once.
            /// </summary>
            public void Run(object state)
            {
                if (_synchronous)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackMethod), state);
                    _done.WaitOne();
                    Exception e = _exception;
                    if (e != null)
                        throw e;
                }
                else
                {
                    ThreadPool.QueueUserWorkItem(_callback, state);
                }
            }

            public void ResetState()
            {
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ResetState();
                    }
                    finally
                    {
                        _done.Dispose();
                    }
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Thread-pool threads run in the MTA, so queuing gives the callback an MTA apartment. A
        /// caller already in the MTA runs the callback inline, and synchronous is then ignored.
        /// </summary>
        public static void Execute(bool synchronous, WaitCallback callback, object state)
        {
            if (Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
            {
                callback(state);
            }
            else
            {
                using (Runner runner = new Runner(callback, synchronous)) { runner.Run(state); }
            }
        }

        public static void Execute(WaitCallback callback, object state)
        {
            if (Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
            {
                callback(state);
            }
            else
            {
                using (Runner runner = new Runner(callback)) { runner.Run(state); }
            }
        }

        public static void Execute(WaitCallback callback)
        {
            Execute(callback, null);
        }
    }

    //=======================================================================
    internal class ReentranceGuard
    {
        private int _token;

        /// <summary>
        /// Returned by reference so the Interlocked calls in ReentranceCheck update the shared
        /// field itself.
        /// </summary>
        public ref int Token
        {
            get { return ref _token; }
        }

        public ReentranceGuard()
        {
        }
    }

    internal class ReentranceCheck : IDisposable
    {
        private ReentranceGuard _guard;
        private int _guardValue;
        private int _lastCheck;

        public ReentranceCheck(ReentranceGuard guard)
        {
            _guard = guard;
            // Increment returns the new count, so subtracting 1 gives the count before this check.
            // Example: the first check moves the token from 0 to 1 and records 0, so Reentering is
            // false. A nested check made while the first is alive moves it from 1 to 2 and records
            // 1, so Reentering is true and VerifyAccess throws.
            int previous = Interlocked.Increment(ref _guard.Token) - 1;
            _guardValue = previous;
            _lastCheck = previous;
        }

        private void ResetGuard()
        {
            // Only the outermost check, the one that recorded 0, resets the token, and it sets it
            // to 0 outright; disposing a nested check leaves the count unchanged.
            if (_guardValue == 0)
            {
                Interlocked.Exchange(ref _guard.Token, 0);
            }
        }

        public bool Reentering
        {
            get { return _guardValue != 0; }
        }

        public bool op_Implicit()
        {
            return _guardValue != 0;
        }

        public void VerifyAccess()
        {
            if (_guardValue != 0)
            {
                throw new InvalidOperationException("Reentrance detected.This method does not support reentrance.");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ResetGuard();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    //=======================================================================
    ///<summary>
    /// Some definitions based on unpublished WCF guidelines for writing
    /// notification releated code. 
    ///</summary>
    internal class ApplicationThread
    {
        private ApplicationThread()
        {
        }

        public enum InvocationMode : int
        {
            Synchronous = 0x01,
            Asynchronous = 0x02
        }

        public delegate void FunctionInvoke(object[] args);

        public delegate object FunctionInvokeReturn(object[] args);

        /// <summary>
        /// Needs a running WPF Application, since Application.Current is null otherwise.
        /// Dispatcher.Invoke blocks until the delegate has run on the dispatcher thread and returns
        /// its result. args is cast to object so the whole array reaches the delegate as its one
        /// parameter instead of being spread into separate arguments.
        /// </summary>
        public static object Execute(DispatcherPriority dispatcherPriority, FunctionInvokeReturn del, object[] args)
        {
            object returnVal = null;
            if (Application.Current.Dispatcher.CheckAccess())
            {
                returnVal = del(args);
            }
            else
            {
                returnVal = Application.Current.Dispatcher.Invoke(dispatcherPriority, del, (object)args);
            }
            return returnVal;
        }

        public static void Execute(InvocationMode invocationMode, DispatcherPriority dispatcherPriority, FunctionInvoke del, object[] args)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                del(args);
            }
            else if (invocationMode == InvocationMode.Synchronous)
            {
                Application.Current.Dispatcher.Invoke(dispatcherPriority, del, (object)args);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(dispatcherPriority, del, (object)args);
            }
        }

        public static void Execute(InvocationMode invocationMode, FunctionInvoke del, object[] args)
        {
            Execute(invocationMode, DispatcherPriority.Normal, del, args);
        }

        public static void Execute(FunctionInvoke del, object[] args)
        {
            Execute(InvocationMode.Synchronous, DispatcherPriority.Normal, del, args);
        }

        public static object Execute(FunctionInvokeReturn del, object[] args)
        {
            return Execute(DispatcherPriority.Normal, del, args);
        }
    }

}
