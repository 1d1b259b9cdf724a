/*
 * Holds the native enumerator that Module1.CreateEnumerator builds around a managed callback.
 * Connect creates it, stores the pointer and returns it cast to the COM enumerator interface, and
 * both Dispose paths pass cleanup to CleanupUnmanaged.
 */
namespace Valvaren.Hrs.Services.ImageProvider {
    using System;
    using SAL;
    
    
    internal partial class ComEnumerator : IDisposable
    {
        private unsafe CEnumerator* _enumerator;
        private readonly object _lock = new object();

        unsafe public ComEnumerator()
        {
            _enumerator = null;
        }

        public unsafe IRenterixGERandomEnumX* Connect(ManagedEnumerator callback)
        {
            CEnumerator* connect = Module1.CreateEnumerator(callback);
            // The field keeps only the latest pointer, so a second Connect replaces the earlier
            // one.
            _enumerator = connect;
            return (IRenterixGERandomEnumX*) connect;
        }

        private void Cleanup()
        {
            CleanupUnmanaged();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanupUnmanaged();
            }
            else
                CleanupUnmanaged();
        }
        unsafe public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
