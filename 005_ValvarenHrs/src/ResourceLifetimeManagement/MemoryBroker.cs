using System;
using System.Runtime;

namespace Valvaren.Hrs.ResourceLifetimeManagement
{
    /// <summary>
    /// A grant of memory in advance: how much was promised, and how much of it the requester went
    /// on to use.
    /// </summary>
    public class MemoryPromise
    {
        public MemoryPromise(long requested, long promised)
        {
            Requested = requested;
            Promised = promised;
        }

        public long Requested { get; private set; }

        public long Promised { get; private set; }

        public long Used { get; set; }
    }

    /// <summary>
    /// Promises memory when the process can get it: the whole request when the runtime says that
    /// much can be allocated, nothing otherwise.
    /// </summary>
    public class MemoryBroker : IMemoryBroker
    {
        private const long _BytesPerMegabyte = 1024L * 1024L;

        public MemoryPromise RequestMemory(long memorySize)
        {
            if (memorySize <= 0)
            {
                return new MemoryPromise(memorySize, 0);
            }

            var megabytes = (int)Math.Min(int.MaxValue, (memorySize + _BytesPerMegabyte - 1) / _BytesPerMegabyte);
            try
            {
                using (new MemoryFailPoint(megabytes))
                {
                    return new MemoryPromise(memorySize, memorySize);
                }
            }
            catch (InsufficientMemoryException)
            {
                return new MemoryPromise(memorySize, 0);
            }
        }
    }
}
