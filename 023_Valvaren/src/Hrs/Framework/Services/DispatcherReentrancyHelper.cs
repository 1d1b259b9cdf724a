/*
 * Runs actions on a WPF dispatcher so that one requested while another such action is already
 * running is not nested inside it but queued to run right after it. Each dispatcher gets its own
 * queue. Its head is the action currently running, so a non-empty queue signals reentrancy. The
 * outermost call drains the queue, and reentrant calls only add to it. If an action throws, the
 * actions still waiting are dropped and the exception propagates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Valvaren.Hrs.Framework.Services
{
    public static class DispatcherReentrancyHelper
    {
        /// <summary>
        /// One queue per dispatcher, guarded by locking the dictionary itself. The entry is removed
        /// once that dispatcher's shutdown finishes.
        /// </summary>
        private static readonly Dictionary<Dispatcher, ActionQueue> _DispatcherActionQueues =
            new Dictionary<Dispatcher, ActionQueue>();

        public static void InvokeNowOrNext(this Dispatcher dispatcher, Action action)
        {
            // By default a reentrant request just queues the same action to run after the current
            // one.
            dispatcher.InvokeNowOrNext(action, reentrantInvoke => reentrantInvoke(action));
        }

        public static void InvokeNowOrNext(
            this Dispatcher dispatcher, Action onNoReentrancy, Action<Action<Action>> onReentrancy)
        {
            Action action = () =>
                InvokeActionAfterAnyCurrentActionCompletes(dispatcher, onNoReentrancy, onReentrancy);

            // On the dispatcher's own thread, Send priority runs the wrapper inline at once. From
            // another thread, Invoke blocks until the dispatcher has run it.
            if (dispatcher.CheckAccess())
                dispatcher.Invoke(DispatcherPriority.Send, action);
            else
                dispatcher.Invoke(action);
        }

        private static void InvokeActionAfterAnyCurrentActionCompletes(
            Dispatcher dispatcher, Action onNoReentrancy, Action<Action<Action>> onReentrancy)
        {
            int reentrancyCount;
            ActionQueue actions;
            lock (_DispatcherActionQueues)
            {
                if (!_DispatcherActionQueues.TryGetValue(dispatcher, out actions))
                {
                    _DispatcherActionQueues[dispatcher] = actions = new ActionQueue();
                    dispatcher.ShutdownFinished +=
                        (s, e) =>
                        {
                            lock (_DispatcherActionQueues)
                            {
                                _DispatcherActionQueues.Remove(dispatcher);
                            }
                        };
                }
            }

            // The count is nonzero only while Process is running an action for this dispatcher.
            reentrancyCount = actions.Count;
            if (reentrancyCount == 0)
                actions.Enqueue(onNoReentrancy);
            else
                onReentrancy(reentrantAction =>
                                 {
                                     // A null passed to the callback queues nothing.
                                     if (reentrantAction != null)
                                         actions.Enqueue(reentrantAction);
                                 });

            // Only the call that found the queue empty drains it. Reentrant calls return, and that
            // outer loop picks up what they queued.
            if (reentrancyCount == 0)
                actions.Process(dispatcher);
        }

        #region Nested Type: ActionQueue

        private class ActionQueue
        {
            private readonly Queue<Action> _reentrantActionQueue = new Queue<Action>();

            public ActionQueue()
            {
                _reentrantActionQueue = new Queue<Action>();
            }

            public int Count
            {
                get { return _reentrantActionQueue.Count; }
            }

            public void Enqueue(Action action)
            {
                _reentrantActionQueue.Enqueue(action);
            }

            public void Process(Dispatcher dispatcher)
            {
                while (_reentrantActionQueue.Count > 0)
                {
                    Exception exception = null;
                    try
                    {
                        // Peek keeps the running action counted, so nested calls see reentrancy.
                        // With A running the count is 1, a nested call queues B making it 2, and
                        // after A is dequeued the loop runs B.
                        _reentrantActionQueue.Peek()();
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                        throw;
                    }
                    finally
                    {
                        _reentrantActionQueue.Dequeue();
                        if (exception != null)
                            DiscardPendingActionsOnActionException(dispatcher);
                    }
                }
            }

            private void DiscardPendingActionsOnActionException(Dispatcher dispatcher)
            {
                // Runs after the failing action was dequeued, so the count covers only the actions
                // that were still waiting.
                bool discardedActions = Count > 0;
                _reentrantActionQueue.Clear();

                if (discardedActions)
                    PreventDispatcherExceptionHandling(dispatcher);
            }

            private static void PreventDispatcherExceptionHandling(Dispatcher dispatcher)
            {
                DispatcherUnhandledExceptionFilterEventHandler handler = null;
                // Setting RequestCatch to false keeps the dispatcher from catching the next
                // filtered exception. The handler then unsubscribes itself, so it affects only
                // that one exception.
                handler = (s, e) =>
                              {
                                  e.RequestCatch = false;
                                  dispatcher.UnhandledExceptionFilter -= handler;
                              };
                dispatcher.UnhandledExceptionFilter += handler;
            }
        }

        #endregion
    }
}
