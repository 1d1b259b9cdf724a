using System;
using System.Threading;
using System.Windows.Threading;
using Ok.Analysis;

namespace Valvaren.Hrs.Framework.Services.Segmentation
{
    /// <summary>
    /// Tasks that run work on a dispatcher's thread and can be aborted through the analysis
    /// library's aborter.
    /// </summary>
    public static class AbortableTask
    {
        /// <summary>
        /// A task that, once started, runs work on the dispatcher's thread; work reports its result
        /// through the callback it is given and watches the aborter.
        /// </summary>
        public static IAbortableTask<TValue> Run<TValue>(Dispatcher dispatcher, Action<Aborter, Action<TValue>> work)
        {
            if (dispatcher == null)
                throw new ArgumentNullException("dispatcher");
            if (work == null)
                throw new ArgumentNullException("work");
            return new DispatcherTask<TValue>(dispatcher, work);
        }

        /// <summary>
        /// A task already done with the given result.
        /// </summary>
        public static IAbortableTask<TValue> FromResult<TValue>(TValue result)
        {
            var task = new DispatcherTask<TValue>(null, null);
            task.Complete(result, null);
            return task;
        }

        private sealed class DispatcherTask<TValue> : IAbortableTask<TValue>
        {
            private readonly Dispatcher _dispatcher;
            private readonly Action<Aborter, Action<TValue>> _work;
            private readonly Aborter _aborter = new Aborter();
            private readonly ManualResetEvent _done = new ManualResetEvent(false);
            private readonly object _lock = new object();
            private Action<TValue> _onSuccess;
            private Action<Exception> _onFailure;
            private bool _started;
            private bool _completed;
            private TValue _result;
            private Exception _error;

            public DispatcherTask(Dispatcher dispatcher, Action<Aborter, Action<TValue>> work)
            {
                _dispatcher = dispatcher;
                _work = work;
            }

            public void Start()
            {
                lock (_lock)
                {
                    if (_started || _completed)
                        return;
                    _started = true;
                }
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(Execute));
            }

            private void Execute()
            {
                try
                {
                    // Complete ignores all calls after the first, so work that reported a result
                    // keeps it, and work that returns without reporting completes with the default.
                    _work(_aborter, result => Complete(result, null));
                    Complete(default(TValue), null);
                }
                catch (Exception e)
                {
                    Complete(default(TValue), e);
                }
            }

            internal void Complete(TValue result, Exception error)
            {
                Action<TValue> onSuccess;
                Action<Exception> onFailure;
                lock (_lock)
                {
                    if (_completed)
                        return;
                    _completed = true;
                    _result = result;
                    _error = error;
                    onSuccess = _onSuccess;
                    onFailure = _onFailure;
                }
                _done.Set();
                Report(onSuccess, onFailure);
            }

            /// <summary>
            /// The callbacks run once, when the task is done (at once if it already is).
            /// </summary>
            public void WhenDone(Action<TValue> onSuccess, Action<Exception> onFailure)
            {
                lock (_lock)
                {
                    if (!_completed)
                    {
                        _onSuccess = onSuccess;
                        _onFailure = onFailure;
                        return;
                    }
                }
                Report(onSuccess, onFailure);
            }

            private void Report(Action<TValue> onSuccess, Action<Exception> onFailure)
            {
                if (_error != null)
                {
                    if (onFailure != null)
                        onFailure(_error);
                }
                else if (onSuccess != null)
                {
                    onSuccess(_result);
                }
            }

            public void Wait()
            {
                bool started;
                lock (_lock)
                {
                    started = _started || _completed;
                }
                if (started)
                    _done.WaitOne();
            }

            public void Abort()
            {
                _aborter.Abort();
            }

            public void Dispose()
            {
                Abort();
                Wait();
                _aborter.Dispose();
                _done.Close();
            }
        }
    }
}
