/*
 * Runs a WaitCallback in the multithreaded apartment. A caller already in an MTA thread runs the
 * callback inline; otherwise a Runner hands it to the thread pool. In synchronous mode Runner
 * queues its own CallbackMethod, blocks on _done and rethrows any exception left in _exception. In
 * asynchronous mode it queues the callback itself and returns at once.
 */
using System;
using System.Threading;
using System.Runtime.ExceptionServices;
using msclr.interop;

namespace Valvaren.Hrs.CliUtils
{
	internal partial class MtaThread
	{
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
					ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackMethod), state);
					_done.WaitOne();
					Exception exception = _exception;
					if (exception != null)
					{
						throw exception;
					}
				}
				else
				{
					ThreadPool.QueueUserWorkItem(_callback, state);
				}
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					_done.Dispose();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		public static void Execute(bool synchronous, WaitCallback callback, object state)
		{
			if (Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
			{
				callback(state);
			}
			else
			{
				// The using block disposes the Runner, and with it _done, as soon as Run returns.
				// In asynchronous mode that is before the queued callback has run, which touches
				// neither _done nor _exception.
				using (MtaThread.Runner runner = new Runner(callback, synchronous))
				{
					runner.Run(state);
				}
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
				using (MtaThread.Runner runner = new Runner(callback))
				{
					runner.Run(state);
				}
			}
		}

		public static void Execute(WaitCallback callback)
		{
			Execute(callback, (object) null);
		}

		private MtaThread()
		{
		}
	}
}
