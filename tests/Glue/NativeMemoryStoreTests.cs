using Interop.com;
using Valvaren.Hrs.ResourceLifetimeManagement;
using Xunit;

namespace Tests.Glue
{
    public class NativeMemoryStoreTests
    {
        [Fact]
        public void FreesMemoryThroughTheNativeStoreItWraps()
        {
            var nativeStore = new NativeMemoryStoreServer();
            nativeStore.Store(4096);
            nativeStore.Store(4096);
            nativeStore.Store(4096);
            IMemoryStore store = new NativeMemoryStore(nativeStore);

            Assert.Equal(8192, store.FreeAvailableMemory(5000));
            Assert.Equal(4096, nativeStore.StoredBytes);
            Assert.Equal(4096, store.FreeAvailableMemory(100000));
            Assert.Equal(0, store.FreeAvailableMemory(1));
        }
    }
}
