/*
 * Declares a disposable task that is started, waited on, or given success and failure
 * continuations.
 */
using System;

namespace Valvaren.Hrs.Framework.Services.Segmentation
{
    public interface ITask<TValue> : IDisposable
    {
        void Start();
        void WhenDone(Action<TValue> onSuccess, Action<Exception> onFailure);
        void Wait();
    }
}
