using System;
using System.IO;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Moves rendered buffers through WCF streams: the service hands a buffer out as a stream that
    /// owns it, and the client reads a stream back into a buffer.
    /// </summary>
    public static class BufferStreams
    {
        /// <summary>
        /// A stream over the buffer's bytes; closing the stream disposes the buffer.
        /// </summary>
        public static Stream ToStream<T>(this IBuffer<T> buffer) where T : struct
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            return new BufferOwningStream(buffer);
        }

        /// <summary>
        /// Reads the stream to its end into a new buffer of elements of type T, and closes it.
        /// </summary>
        public static IBuffer<T> ReadBuffer<T>(this Stream stream) where T : struct
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            using (stream)
            using (var bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                var buffer = new MemoryBuffer<T>((int)bytes.Length);
                Buffer.BlockCopy(bytes.GetBuffer(), 0, buffer.ByteArray, 0, (int)bytes.Length);
                return buffer;
            }
        }

        private sealed unsafe class BufferOwningStream : UnmanagedMemoryStream
        {
            private IDisposable _owned;

            public BufferOwningStream(IBuffer owned)
                : base(owned.Bytes, owned.SizeInBytes)
            {
                _owned = owned;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && _owned != null)
                {
                    _owned.Dispose();
                    _owned = null;
                }
                base.Dispose(disposing);
            }
        }
    }
}
