/*
 * Interop and threading helpers: GuidUtil copies a native GUID struct into a managed Guid, and
 * MtaThread runs a callback inline on an MTA thread or hands it to the thread pool otherwise.
 * ReentranceGuard and ReentranceCheck share one counter to detect nested entry into a method.
 * ApplicationThread runs delegates on the WPF application dispatcher. MtaThread and
 * ApplicationThread follow the same pattern: run inline when the current thread already fits, and
 * marshal the call to another thread otherwise.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.CliUtils
{
	internal class GuidUtil
	{
		private GuidUtil()
		{
		}

		/// <summary>
		/// Reads the 16 bytes in GUID field order: a 32-bit value at offset 0, two 16-bit values at
		/// offsets 4 and 6, then bytes 8 to 15 one by one; the wider fields are read in the
		/// machine's byte order, as the native struct stores them.
		/// </summary>
		public static unsafe Guid FromGUID(_GUID* guid)
		{
			byte* bytes = (byte*)guid;
			Guid result = new Guid(*(uint*)bytes, *(ushort*)(bytes + 4), *(ushort*)(bytes + 6), bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
			return result;
		}
	}
	internal partial class MtaThread
	{
		private partial class Runner : IDisposable
		{
			/// <summary>
			/// Holds an exception from the worker so the synchronous path of Run can rethrow it on
			/// the calling thread.
			/// </summary>
			private Exception _exception;
			private WaitCallback _callback;
			private readonly EventWaitHandle _done;
			private bool _synchronous;
			public void Run(object state)
			{
				// Synchronous mode queues CallbackMethod rather than the raw callback and blocks
				// on _done, so the caller waits for the worker before checking _exception.
				if (_synchronous)
				{
					ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackMethod), state);
					_done.WaitOne();
					Exception ex = _exception;
					if (ex != null)
					{
						throw ex;
					}
					return;
				}
				// Asynchronous mode queues the callback itself and returns without waiting for it.
				ThreadPool.QueueUserWorkItem(_callback, state);
			}

			public void Release()
			{
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					((IDisposable)_done).Dispose();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
		/// <summary>
		/// Thread-pool threads are in the MTA, so a caller already in the MTA runs the callback
		/// inline, while an STA caller has it forwarded through a Runner; the runner is disposed
		/// whether Run throws or returns.
		/// </summary>
		public static void Execute([MarshalAs(UnmanagedType.U1)] bool synchronous, WaitCallback callback, object state)
		{
			Runner runner = null;
			if (Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
			{
				callback(state);
				return;
			}
			Runner runner2 = new Runner(callback, synchronous);
			bool flag = false;
			try
			{
				runner = runner2;
				runner.Run(state);
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					((IDisposable)runner).Dispose();
				}
			}
			((IDisposable)runner).Dispose();
		}

		/// <summary>
		/// Same MTA check and dispose handling as the overload above, but the Runner is built from
		/// the callback alone.
		/// </summary>
		public static void Execute(WaitCallback callback, object state)
		{
			Runner runner = null;
			if (Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
			{
				callback(state);
				return;
			}
			Runner runner2 = new Runner(callback);
			bool flag = false;
			try
			{
				runner = runner2;
				runner.Run(state);
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					((IDisposable)runner).Dispose();
				}
			}
			((IDisposable)runner).Dispose();
		}

		/// <summary>
		/// Variant without state: the callback receives null both on the inline path and through
		/// the Runner.
		/// </summary>
		public static void Execute(WaitCallback callback)
		{
			Runner runner = null;
			if (Thread.CurrentThread.ApartmentState == ApartmentState.MTA)
			{
				callback(null);
				return;
			}
			Runner runner2 = new Runner(callback);
			bool flag = false;
			try
			{
				runner = runner2;
				runner.Run(null);
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					((IDisposable)runner).Dispose();
				}
			}
			((IDisposable)runner).Dispose();
		}

		private MtaThread()
		{
		}
	}
	/// <summary>
	/// Owns the shared counter; Token returns it by reference so ReentranceCheck can update it
	/// atomically with Interlocked.
	/// </summary>
	internal class ReentranceGuard
	{
		private int _token;
		public ref int Token
		{
			get
			{
				return ref _token;
			}
		}
	}
	/// <summary>
	/// Scoped check against a ReentranceGuard, created at method entry and disposed on exit.
	/// </summary>
	internal class ReentranceCheck : IDisposable
	{
		private ReentranceGuard _guard;
		private int _guardValue;
		private int _lastCheck;
		public ReentranceCheck(ReentranceGuard guard)
		{
			_guard = guard;
			// Stores the count before this entry: the first, outermost check sees 0 and leaves the
			// token at 1, and a nested one sees 1 and leaves it at 2.
			int value = Interlocked.Increment(ref _guard.Token) - 1;
			_guardValue = value;
			_lastCheck = value;
		}

		private void Release()
		{
			if (_guardValue == 0)
			{
				Interlocked.Exchange(ref _guard.Token, 0);
			}
		}

		/// <summary>
		/// True for any nested check, since only the outermost one saw a zero count.
		/// </summary>
		public bool Reentering
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return _guardValue != 0;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		[SpecialName]
		public bool op_Implicit()
		{
			return _guardValue != 0;
		}

		/// <summary>
		/// Throws if this check is nested inside another active check on the same guard.
		/// </summary>
		public void VerifyAccess()
		{
			if (((_guardValue != 0) ? true : false))
			{
				throw new InvalidOperationException("Reentrance detected.This method does not support reentrance.");
			}
		}

		/// <summary>
		/// Only the outermost check resets the token to 0, so nested checks leave the count raised
		/// until the outer scope ends; in the example above, the inner Dispose changes nothing and
		/// the outer one clears the token.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				if (_guardValue == 0)
				{
					Interlocked.Exchange(ref _guard.Token, 0);
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	internal class ApplicationThread
	{
		public delegate void FunctionInvoke(object[] args);
		public delegate object FunctionInvokeReturn(object[] args);
		/// <summary>
		/// Execute treats any value other than Synchronous, including an undefined 0, as
		/// asynchronous.
		/// </summary>
		public enum InvocationMode
		{
			Synchronous = 1,
			Asynchronous = 2
		}
		/// <summary>
		/// Runs del directly when the caller is on the application dispatcher thread; otherwise it
		/// blocks in Dispatcher.Invoke at the given priority and returns what del returned.
		/// </summary>
		public static object Execute(DispatcherPriority dispatcherPriority, FunctionInvokeReturn del, object[] args)
		{
			object result;
			if (Application.Current.Dispatcher.CheckAccess())
			{
				result = del(args);
			}
			else
			{
				result = Application.Current.Dispatcher.Invoke(dispatcherPriority, del, args);
			}
			return result;
		}

		/// <summary>
		/// On the dispatcher thread del runs inline whatever the mode; from another thread
		/// Synchronous uses Invoke and waits, and any other mode uses BeginInvoke and returns
		/// without waiting.
		/// </summary>
		public static void Execute(InvocationMode invocationMode, DispatcherPriority dispatcherPriority, FunctionInvoke del, object[] args)
		{
			if (Application.Current.Dispatcher.CheckAccess())
			{
				del(args);
			}
			else if (invocationMode != InvocationMode.Synchronous)
			{
				Application.Current.Dispatcher.BeginInvoke(dispatcherPriority, del, args);
			}
			else
			{
				Application.Current.Dispatcher.Invoke(dispatcherPriority, del, args);
			}
		}

		public static void Execute(InvocationMode invocationMode, FunctionInvoke del, object[] args)
		{
			Execute(invocationMode, DispatcherPriority.Normal, del, args);
		}

		/// <summary>
		/// Behaves like the mode overload with Synchronous at Normal priority.
		/// </summary>
		public static void Execute(FunctionInvoke del, object[] args)
		{
			if (Application.Current.Dispatcher.CheckAccess())
			{
				del(args);
			}
			else
			{
				Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, del, args);
			}
		}

		public static object Execute(FunctionInvokeReturn del, object[] args)
		{
			object result;
			if (Application.Current.Dispatcher.CheckAccess())
			{
				result = del(args);
			}
			else
			{
				result = Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, del, args);
			}
			return result;
		}

		private ApplicationThread()
		{
		}
	}
}
