/*
 * Presents a COM memory-store object as an IMemoryStore. The object is kept in a ComObjectHolder
 * from construction until Dispose. FreeAvailableMemory forwards each call to the native object,
 * and Reset does nothing.
 */
namespace Valvaren.Hrs.ResourceLifetimeManagement
{
    public class NativeMemoryStore : IMemoryStore, System.IDisposable
    {

        private readonly Interop.com.ComObjectHolder _spMemoryStore;

        /// <summary>Wraps the native COM memory store; the holder keeps its reference until Dispose.</summary>
        public NativeMemoryStore(object memoryStore)
        {
            _spMemoryStore = new Interop.com.ComObjectHolder();
            _spMemoryStore.Attach(memoryStore);
        }

        public void Reset() {}

        public long FreeAvailableMemory(long memorySize)
        {
            // The cast runs on every call, so an object lacking INativeMemoryStore fails here with
            // InvalidCastException. After disposal the held reference is null.
            return ((Interop.com.INativeMemoryStore)_spMemoryStore.GetInterface()).FreeAvailableMemory(memorySize);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposing the holder releases the COM reference it owns.
            if (disposing)
            {
                ((System.IDisposable)_spMemoryStore).Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
