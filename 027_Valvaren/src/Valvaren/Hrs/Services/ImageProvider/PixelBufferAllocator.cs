using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using log4net;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>
    /// Use this class (instead of new byte[...) to allocate memory for pixels. If the application is long
    /// running, using GetBuffer() helps reducing mem fragmentation. The buffer returned is thread storage slot,
    /// so it's not to be used between different calls.
    /// <seealso cref="System.ThreadStaticAttribute"/>
    /// </summary>
    public sealed class PixelBufferAllocator
    {
        /// <summary>
        /// The field is static and per thread, so every allocator instance on one thread shares one
        /// accessor and one in-use flag. It starts null on each thread, which is why GetBuffer
        /// creates it lazily.
        /// </summary>
        [ThreadStatic]
        static StorageAccessor _storageAccessor;
        /// <summary>
        /// Simple class to expose buffers that are unique for each thread.
        /// </summary>
        class StorageAccessor
        {
            Dictionary<uint, byte[]> _data;
            bool _bufferInUse=false;
            public StorageAccessor()
            {
                _data = new Dictionary<uint, byte[]>();
                _bufferInUse = false;
            }
            /// <summary>
            /// Returns a buffer for the specified size.
            /// </summary>
            /// <param name="size"></param>
            /// <returns></returns>
            public byte[] GetBuffer(uint size, bool zeroOutMemory)
            {
                byte[] buffer = null;
                // Only one buffer per thread may be out at a time. A second GetBuffer before
                // ReleaseBuffer throws, even for a different size.
                if (_bufferInUse)
                    ReportError("Can't access buffer while previous returned buffer is still in use");
                buffer = null;
                // Buffers are cached by exact size and never removed, so sizes 10 and 11 each keep
                // their own array for the life of the thread.
                if (!_data.TryGetValue(size, out buffer))
                {
                    Debug.Assert(size < Int32.MaxValue);
                    buffer = new byte[size];
                    _data[size] = buffer;
                }
                // A reused buffer still holds the previous caller's bytes unless zeroOutMemory is
                // set.
                if (zeroOutMemory)
                    ZeroOutBuffer(buffer);

                _bufferInUse = true;
                return buffer;
            }
            /// <summary>
            /// Releases the currently used buffer. The size is ignored at the moment (we could allocate for size 10  return a buffer larger than 10). 
            /// </summary>
            /// <param name="size"></param>
            public void ReleaseBuffer(uint size)
            {
                if (!_bufferInUse)
                    ReportError("Can't release a buffer that is not in use");
                _bufferInUse = false;
            }
            static void ZeroOutBuffer(byte[] buffer)
            {
                for (int i = 0; i != buffer.Length; ++i)
                {
                    buffer[i] = 0;
                }
            }
            private void ReportError(string message)
            {
                ILog log = LogManager.GetLogger("PixelBufferAllocator");
                log.InfoFormat(message);
                throw new InvalidOperationException(message);
            }
        }

        private HashSet<UInt32> _bufferSizes=new HashSet<uint>();
        public PixelBufferAllocator()
        {
        }
        /// <summary>
        /// Returns a byte[buffersize] 
        /// </summary>
        /// <returns></returns>
        public byte[] GetBuffer(UInt32 size, bool zeroOutMemory)
        {
            ReportStats(size);
            if (null == _storageAccessor)
                _storageAccessor = new StorageAccessor();
            return _storageAccessor.GetBuffer(size, zeroOutMemory);
        }
        /// <summary>
        /// Releases the previously allocated buffer. The size parameter is currently ignored.
        /// </summary>
        /// <param name="size"></param>
        public void ReleaseBuffer(UInt32 size)
        {
            // This must run on the thread that called GetBuffer, because each thread has its own
            // accessor.
            _storageAccessor.ReleaseBuffer(size);
        }
        private void ReportStats(UInt32 size)
        {
            // _bufferSizes is shared by all threads using this instance, hence the lock. Each size
            // is logged once per instance.
            lock (_bufferSizes)
            {
                if (!_bufferSizes.Contains(size))
                {
                    ILog log = LogManager.GetLogger("PixelBufferAllocator");
                    log.InfoFormat("PixelBufferAllocator: new buffer size: {0}", size);
                    _bufferSizes.Add(size);
                }
            }

        }
    }
}
