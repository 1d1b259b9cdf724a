/*
 * Runs an action on the dispatcher's thread: it runs synchronously when the caller is already on
 * that thread, and otherwise it is queued at Normal priority.
 */
using System;
using System.Windows.Threading;

namespace Valvaren.Hrs.Framework.Services
{
    public static class ExtensionMethods
    {
        public static DispatcherOperation ExecuteOnDispatcherThread(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action.Invoke();
                // Null means the action has already run, so there is no operation to wait on.
                return null;
            }

            return dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
