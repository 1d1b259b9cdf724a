using Valvaren.Hrs.Framework.Services;
using Xunit;

namespace Tests.VolumeService
{
    public class ResourceManagerTests
    {
        // The resource manager on a 32-bit process (its cap: 1616128 KiB) with 1000000 KiB free.
        private class ThirtyTwoBitResourceManager : ResourceManager
        {
            public override bool Is64Bit
            {
                get { return false; }
            }

            protected override long GetAvailableMemory(int? processIdToExclude)
            {
                return 1000000;
            }
        }

        [Fact]
        public void MemoryIsGrantedWithinTheCapAndRefusedPastItAndARefusalIsReportedUntilTheNextGrant()
        {
            IResourceManager resourceManager = new ThirtyTwoBitResourceManager();
            const int processId = 2000000001;

            Assert.True(resourceManager.CanAllocate(500000, processId));
            Assert.True(resourceManager.CheckMemory(processId));

            // Past the addressable maximum: refused without asking anyone to free memory.
            Assert.False(resourceManager.CanAllocate(1616129, processId));
            Assert.False(resourceManager.CheckMemory(processId));

            Assert.True(resourceManager.CanAllocate(1000000, processId));
            Assert.True(resourceManager.CheckMemory(processId));

            // A process never seen counts as not denied.
            Assert.True(resourceManager.CheckMemory(2000000002));
        }
    }
}
