using System.Threading;
using System;
using System.Runtime.ExceptionServices;

namespace Valvaren.Hrs.CliUtils
{
  /// <summary>
  /// Executes a method in an MTA thread. This ensures that COM objects will be
  /// either invoked from the current thread or from MTA.
  /// </summary>
  internal partial class MtaThread
  {
    /// <summary>
    /// Executes the callback with the specified state.
    /// </summary>
    /// <param name="synchronous">Indicates whether this call should be
    /// synchronous or asynchronous.</param>
    /// <param name="callback">The callback.</param>
    /// <param name="state">The state.</param>
    public static void Execute(bool synchronous, WaitCallback callback, object state)
    {
      // An MTA caller runs the callback inline, so nothing is queued and any exception propagates
      // directly.
      if(Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
      {
        callback(state);
        return;
      }
      // The runner is disposed when Run returns. In asynchronous mode that is right after queuing,
      // while the callback itself does not touch the wait handle.
      using(Runner runner = new Runner(callback, synchronous))
      {
        runner.Run(state);
      }
    }

    ///<summary>
    /// Executes the callback synchronously with the specified state.
    ///</summary>
    ///
    ///<param name="callback">The callback.</param>
    ///<param name="state">The state.</param>
    public static void Execute(WaitCallback callback, object state)
    {
      if(Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
      {
        callback(state);
        return;
      }
      using(Runner runner = new Runner(callback))
      {
        runner.Run(state);
      }
    }

    ///<summary>
    /// Executes the callback synchronously without any state.
    ///</summary>
    ///
    ///<param name="callback">The callback.</param>
    public static void Execute(WaitCallback callback)
    {
      Execute(callback, null);
    }

    // private constructor as this class is designed
    // with .NET 4 to be used like a static class
    private MtaThread()
    {
    }

    private partial class Runner : IDisposable
    {
      private Exception _exception;
      private WaitCallback _callback;
      private readonly EventWaitHandle _done;
      private bool _synchronous;

      public void Run(object state)
      {
        if (_synchronous)
        {
          // Synchronous mode wraps the callback so that completion and any exception are captured,
          // then blocks until _done is signalled.
          ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackMethod), state);
          _done.WaitOne();
          Exception exception = _exception;
          if (exception != null)
          {
            // Rethrowing on the calling thread replaces the original stack trace.
            throw exception;
          }
        }
        else
        {
          // Asynchronous mode queues the bare callback, so an unhandled exception in it is not
          // seen by the caller.
          ThreadPool.QueueUserWorkItem(_callback, state);
        }
      }

      public void Complete()
      {
      }

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool disposing)
      {
        if (disposing)
        {
          // The wait handle is released only when disposing, never from a finalizer.
          _done.Dispose();
        }
      }

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }
    }
  }
}
