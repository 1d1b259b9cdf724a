using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>
    /// A class for executing delegates on the WPF application thread.  
    /// 
    /// Usage:
    ///  void ExampleMethodWithArgumentsReturningVoid(ApplicationThread.InvocationMode invocationMode, Object arg1, Object arg2)
    ///  {
    ///     //Execute ExampleMethodWithArguments on WPF thread.
    ///     ApplicationThread.FunctionInvoke del = new ApplicationThread.FunctionInvoke(ExampleMethodWithArguments);
    ///     ApplicationThread.Execute(invocationMode, DispatcherPriority.Render, del, new Object[] { arg1, arg2 });
    ///  }
    ///  //Method we would like to invoke from another thread
    ///  void ExampleMethodWithArguments(Object[] args)
    ///  {
    ///  }
    /// 
    ///  NOTE:  Do not attempt to run the following method asynchronously... It must run on caller thread and setup stuff on caller thread.
    ///  String ExampleMethodWithArgumentsReturningValue(Object arg1, Object arg2)
    ///  {   
    ///     ApplicationThread.FunctionInvokeReturn del = new ApplicationThread.FunctionInvokeReturn(ExampleMethodReturningValue);
    ///     return (String)ApplicationThread.Execute(DispatcherPriority.Render, del, new Object[] { arg1, arg2 });
    ///  }
    /// 
    ///  Object ExampleMethodReturningValue(Object[] args)
    ///  {
    ///      //call methods on class/ui objects that require WPF apartment.
    ///  }
    ///                 
    /// </summary>
    internal class ApplicationThread
    {
        private ApplicationThread() { }

        //Delegate that works on a void method
        public delegate void FunctionInvoke(Object[] args);
        //Delegate that works on a method returning a value
        public delegate Object FunctionInvokeReturn(Object[] args);

        /// <summary>
        /// The values start at 1, so default(InvocationMode) is neither member, and Execute treats
        /// anything other than Synchronous as asynchronous.
        /// </summary>
        public enum InvocationMode
        {
            Synchronous = 1,
            Asynchronous = 2
        }

        //General purpose functions for invoking delegates with arguments on AppPartment threads.

        //Execute method with arguments and get return value
        public static Object Execute(DispatcherPriority dispatcherPriority, FunctionInvokeReturn del, Object[] args)
        {
            // This needs a running WPF Application. On the UI thread dispatcherPriority is ignored
            // and the delegate runs at once.
            return (Application.Current.Dispatcher.CheckAccess()) ? //short circuit for CheckAccess can't reenter
                del(args) : Application.Current.Dispatcher.Invoke(dispatcherPriority, del, (Object)args);
        }
        //Execute method with arguments
        public static void Execute(InvocationMode invocationMode, DispatcherPriority dispatcherPriority, FunctionInvoke del, Object[] args)
        {
            // On the UI thread even Asynchronous mode runs inline before returning.
            if (Application.Current.Dispatcher.CheckAccess()) //short circuit for CheckAccess can't reenter
                del(args);
            else if (invocationMode == InvocationMode.Synchronous)
                Application.Current.Dispatcher.Invoke(dispatcherPriority, del, (Object)args);

            else //(Invocation::Asynchronous)
                Application.Current.Dispatcher.BeginInvoke(dispatcherPriority, del, (Object)args);
        }
        //Execute method with arguments at normal priority.
        public static void Execute(InvocationMode invocationMode, FunctionInvoke del, Object[] args)
        {
            Execute(invocationMode, DispatcherPriority.Normal, del, args);
        }
        //simplified overload for FunctionInvoke
        public static void Execute(FunctionInvoke del, Object[] args)
        {
            // This overload defaults to synchronous execution at Normal priority.
            Execute(InvocationMode.Synchronous, DispatcherPriority.Normal, del, args);
        }
        //Execute method with arguments and get return value
        public static Object Execute(FunctionInvokeReturn del, Object[] args)
        {
            return Execute(DispatcherPriority.Normal, del, args);
        }
    }
}
