/*
 * Runs delegates on the WPF application's dispatcher thread. A caller already on that thread has
 * the delegate called directly; any other caller has it marshalled through the dispatcher at the
 * given priority. The shorter overloads default to synchronous mode and Normal priority.
 */
using System.Windows.Threading;
using System.Windows;

namespace Valvaren.Hrs.CliUtils
{
  internal class ApplicationThread
  {
    public enum InvocationMode
    {
      Synchronous=1,
      Asynchronous,
    };

    public delegate void FunctionInvoke (object[] args);

    public delegate object FunctionInvokeReturn(object[] args);

    public static object Execute(DispatcherPriority dispatcherPriority, FunctionInvokeReturn del,
      object[] args)
    {
      Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
      // CheckAccess is true only on the dispatcher's own thread. There the delegate runs inline
      // and its result is returned as is.
      if (dispatcher.CheckAccess())
      {
        return del(args);
      }
      else
      {
        return dispatcher.Invoke(dispatcherPriority, del, args);
      }
    }

    public static void Execute(InvocationMode invocationMode,  DispatcherPriority dispatcherPriority, 
      FunctionInvoke del, object[] args)
    {
      Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
      if (dispatcher.CheckAccess())
      {
        del(args);
      }
      else
      {
        // Only Synchronous waits for completion. Asynchronous queues the call with BeginInvoke and
        // returns at once. On the dispatcher thread the call still runs inline, even in
        // Asynchronous mode.
        if (invocationMode == InvocationMode.Synchronous)
        {
          dispatcher.Invoke(dispatcherPriority, del, args);
        } 
        else
        {
          dispatcher.BeginInvoke(dispatcherPriority, del, args);
        }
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

    // Private constructor to disable instantiation
    private ApplicationThread() { }
  }
}
