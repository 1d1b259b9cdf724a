/*
 * Runs a delegate on the WPF application's dispatcher thread. If the caller already has dispatcher
 * access, the delegate is called directly. Otherwise Dispatcher.Invoke waits for it to finish, or
 * BeginInvoke queues it and returns at once, at the given priority. The shorter overloads use
 * Normal priority and synchronous mode.
 */
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.CliUtils
{
	internal class ApplicationThread
	{
		public enum InvocationMode
		{
			Synchronous = 1,
			Asynchronous = 2
		}

		public delegate void FunctionInvoke(object[] args);
		public delegate object FunctionInvokeReturn(object[] args);

		public static object Execute(DispatcherPriority dispatcherPriority, FunctionInvokeReturn del, object[] args)
		{
			if (Application.Current.Dispatcher.CheckAccess())
			{
				return del(args);
			}
			// Casting args to object picks the single-argument Invoke overload, so the delegate
			// gets the whole array rather than its elements as separate arguments.
			return Application.Current.Dispatcher.Invoke(dispatcherPriority, del, (object) args);
		}

		public static void Execute(InvocationMode invocationMode, DispatcherPriority dispatcherPriority, FunctionInvoke del, object[] args)
		{
			// On the dispatcher thread the delegate runs inline even in Asynchronous mode, so it
			// has finished before Execute returns.
			if (Application.Current.Dispatcher.CheckAccess())
			{
				del(args);
			}
			else if (invocationMode == InvocationMode.Synchronous)
			{
				Application.Current.Dispatcher.Invoke(dispatcherPriority, del, (object) args);
			}
			else
			{
				Application.Current.Dispatcher.BeginInvoke(dispatcherPriority, del, (object) args);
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

		private ApplicationThread()
		{
		}
	}
}
