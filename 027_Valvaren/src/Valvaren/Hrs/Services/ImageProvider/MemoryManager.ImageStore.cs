namespace Valvaren.Hrs.Services.ImageProvider
{
    public sealed partial class MemoryManager
    {
        /// <summary>Asks the image store to free up to the given bytes of unlocked pixels; returns the bytes freed.</summary>
        public static long FreeAvailableMemory(long bytes)
        {
            return global::SAL.ImageStore.FreeMemory(bytes);
        }
    }
}
