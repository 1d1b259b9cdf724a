/*
 * Allocates a byte array of a fixed size and pins it with a GCHandle, so its address cannot move.
 * The buffer is offered as the array, a raw byte pointer and an IntPtr. Dispose frees the handle,
 * or the finalizer does if Dispose is never called. After that, every accessor throws
 * ObjectDisposedException.
 */
using System;
using System.Runtime.InteropServices;


namespace Valvaren.Hrs.Framework.Services {
    public sealed unsafe class MemoryBuffer<T> : IBuffer<T> where T : struct {
        public MemoryBuffer(int sizeInBytes) {
            // A size of 0 is accepted and gives an empty array. Only negative sizes are rejected.
            if (sizeInBytes < 0) {
                throw new ArgumentOutOfRangeException("sizeInBytes");
            }

            _sizeInBytes = sizeInBytes;
            // The handle stays allocated, and the array stays pinned, until Dispose or the
            // finalizer runs.
            _pinnedByteBuffer = GCHandle.Alloc(new byte[sizeInBytes], GCHandleType.Pinned);
        }

        ~MemoryBuffer() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public byte[] ByteArray {
            get {
                ThrowIfDisposed();
                return (byte[])_pinnedByteBuffer.Target;
            }
        }

        public int SizeInBytes {
            get {
                ThrowIfDisposed();
                return _sizeInBytes;
            }
        }

        public byte* Bytes {
            get {
                ThrowIfDisposed();
                // The pointer is only good while the buffer is undisposed. Once the handle is
                // freed, the array may be moved or collected.
                return (byte*)_pinnedByteBuffer.AddrOfPinnedObject().ToPointer();
            }
        }

        public IntPtr Pointer {
            get {
                ThrowIfDisposed();
                return _pinnedByteBuffer.AddrOfPinnedObject();
            }
        }

        private void Dispose(bool disposing) {
            // The _disposed flag makes the Free run at most once, even if Dispose is called again.
            // The disposing flag changes nothing, because the pinned handle is the only resource.
            if (!_disposed && _pinnedByteBuffer.IsAllocated) {
                _pinnedByteBuffer.Free();
            }
            _disposed = true;
        }

        private void ThrowIfDisposed() {
            if (_disposed) {
                throw new ObjectDisposedException("MemoryBuffer");
            }
        }

        private int _sizeInBytes;
        private GCHandle _pinnedByteBuffer;
        private bool _disposed;
    }
}
