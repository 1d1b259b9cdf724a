namespace Valvaren.Hrs.ResourceLifetimeManagement
{
    public class NativeMemoryStore : IMemoryStore, System.IDisposable
    {

        private readonly Interop.com.ComObjectHolder _spMemoryStore;

        public void Reset() {}

        /// <summary>
        /// Only an explicit Dispose frees the underlying COM store; with false, no other objects
        /// are touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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
