using System;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// The base of the synchronizers of an element's add-ons (selection, sequence identifier):
    /// disposed once, shut down on the application thread by the add-on itself.
    /// </summary>
    internal abstract class AddonSynchronizerBase : IDisposable
    {
        protected bool _disposed;
        protected readonly object _syncLock = new object();

        protected abstract void ShutdownAdddonSynchronizerHandler(object[] args);

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
