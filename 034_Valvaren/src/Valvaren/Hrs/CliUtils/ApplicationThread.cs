using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>
    /// Utility class to execute any delegate in Application thread
    /// </summary>
    class ApplicationThread
    {
        #region Constructor

        private ApplicationThread()
        {
        }

        #endregion

        #region Public API

        /// <summary>
        /// an enum for Invocation mode
        /// </summary>
        public enum InvocationMode
        {
            /// <summary>
            /// invocation is synchronous
            /// </summary>
            Synchronous = 1,

            /// <summary>
            /// invocation is asynchronous
            /// </summary>
            Asynchronous = 2
        };
        
        /// <summary>
        /// delegate for invoking method
        /// </summary>
        /// <param name="args">argument in a object[]</param>
        public delegate void FunctionInvoke(object[] args);

        /// <summary>
        /// delegate for invoking method. can return
        /// </summary>
        /// <param name="args">argument in a object[]</param>
        /// <returns>object returned by the function</returns>
        public delegate object FunctionInvokeReturn(object[] args);

        /// <summary>
        /// Execute in Application Dispatcher thread.
        /// </summary>
        /// <param name="dispatcherPriority">dispatcher priority of the call</param>
        /// <param name="del">function invokation delegate object</param>
        /// <param name="args">argument to the function invokation</param>
        /// <returns>returns a object</returns>
        public static object Execute(DispatcherPriority dispatcherPriority, FunctionInvokeReturn del, object[] args)
        {
            object obj;
            // Invoking synchronously from the UI thread onto its own dispatcher is avoided by
            // calling the delegate directly.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                obj = del(args);
            }
            else
            {
                // The array is passed as one argument matching the object[] parameter of the
                // delegate.
                obj = Application.Current.Dispatcher.Invoke(dispatcherPriority, del, args);
            }
            return obj;
        }
        
        /// <summary>
        /// Execute in Application Dispatcher thread.
        /// </summary>
        /// <param name="invocationMode">synchronous or async call </param>
        /// <param name="dispatcherPriority">dispatcher priority of the call</param>
        /// <param name="del">function invokation delegate object</param>
        /// <param name="args">argument to the function invokation</param>
        public static void Execute(InvocationMode invocationMode, DispatcherPriority dispatcherPriority, FunctionInvoke del, object[] args)
        {
            // On the UI thread the call always runs inline, even when Asynchronous is asked for.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                del(args);
            }
            else
            {
                if( invocationMode == InvocationMode.Synchronous)
                {
                    Application.Current.Dispatcher.Invoke(dispatcherPriority, del, args);
                }
                else
                {
                    // Fire and forget; exceptions surface on the dispatcher, not on this caller.
                    Application.Current.Dispatcher.BeginInvoke(dispatcherPriority, del, args );
                }
            }
        }


        /// <summary>
        /// Execute in Application Dispatcher thread.
        /// </summary>
        /// <param name="invocationMode">synchronous or async call </param>
        /// <param name="del">function invokation delegate object</param>
        /// <param name="args">argument to the function invokation</param>
        public static void Execute(InvocationMode invocationMode, FunctionInvoke del, object[] args)
        {
            Execute(invocationMode, DispatcherPriority.Normal, del, args);
        }


        /// <summary>
        /// Execute in Application Dispatcher thread.
        /// </summary>
        /// <param name="del">function invokation delegate object</param>
        /// <param name="args">argument to the function invokation</param>
        public static void Execute(FunctionInvoke del, object[] args)
        {
            Execute(InvocationMode.Synchronous,DispatcherPriority.Normal, del, args);
        }

        /// <summary>
        /// Execute in Application Dispatcher thread.
        /// </summary>
        /// <param name="del">function invokation delegate object</param>
        /// <param name="args">function args</param>
        /// <returns></returns>
        public static object Execute(FunctionInvokeReturn del, object[] args)
        {
            return Execute(DispatcherPriority.Normal, del, args);
        }

        #endregion
    }
}
