// Stands in for the native COM memory store that 007's NativeMemoryStore wraps (a C++ COM server,
// not in the repo): its interface, and a store holding native blocks that frees the oldest ones on request.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Interop.com
{
    public interface INativeMemoryStore
    {
        /// <summary>Frees stored blocks until at least memorySize bytes are freed or none are left; returns the bytes freed.</summary>
        long FreeAvailableMemory(long memorySize);
    }

    public class NativeMemoryStoreServer : INativeMemoryStore
    {
        private readonly Queue<KeyValuePair<IntPtr, long>> _blocks = new Queue<KeyValuePair<IntPtr, long>>();

        public long StoredBytes { get; private set; }

        public void Store(long size)
        {
            _blocks.Enqueue(new KeyValuePair<IntPtr, long>(Marshal.AllocHGlobal(new IntPtr(size)), size));
            StoredBytes += size;
        }

        public long FreeAvailableMemory(long memorySize)
        {
            long freed = 0;
            while (freed < memorySize && _blocks.Count > 0)
            {
                var block = _blocks.Dequeue();
                Marshal.FreeHGlobal(block.Key);
                freed += block.Value;
            }
            StoredBytes -= freed;
            return freed;
        }
    }
}
