using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;

namespace Valvaren.Hrs.Framework.Primitives
{
    /// <summary>
    ///     Represents a basic two-dimensional buffer of pixels.
    /// </summary>
    /// <remarks>
    ///     The number of channels multiplied by the number of bytes per channel multiplied by the width and
    ///     height of the picture must be equal to the number of elements in the buffer.
    /// </remarks>
    [Serializable]
    public class PixelBuffer : ISimplePixelBuffer
    {
        private readonly int _numberOfChannels;
        private readonly int _bytesPerChannel;
        private readonly bool _isSigned;
        private readonly IntegerSize2 _dimensions;
        private readonly byte[] _buffer;

        /// <summary>
        ///     Creates a new pixel buffer.
        /// </summary>
        /// <param name="width">The buffer width in pixel units.</param>
        /// <param name="height">The buffer height in pixel units.</param>
        /// <param name="numberOfChannels">The number of channels in the buffer.</param>
        /// <param name="bytesPerChannel">The number of bytes per channel in the buffer.</param>
        /// <param name="signed">Whether the buffer is signed, for buffers with more than 1 byte per pixel.</param>
        /// <param name="buffer">The pixel buffer.</param>
        public PixelBuffer(int width, int height, int numberOfChannels, int bytesPerChannel, bool signed, byte[] buffer)
        {
            _dimensions = new IntegerSize2(width, height);
            _numberOfChannels = numberOfChannels;
            _bytesPerChannel = bytesPerChannel;
            _isSigned = signed;

            // Expected byte count, e.g. 640 x 480 x 3 channels x 1 byte = 921600. The product is
            // unchecked int arithmetic, so very large sizes can overflow and wrap.
            int bufferSizeInBytes = _dimensions.Width*_dimensions.Height*_bytesPerChannel*_numberOfChannels;
            // Rejects any mismatch, so the buffer always matches its stated format. A null buffer
            // fails here with NullReferenceException rather than ArgumentException.
            if (buffer.Length != bufferSizeInBytes) throw new ArgumentException("buffer size not consistent with buffer parameters");
            // The array is kept by reference, not copied, so later writes by the caller show
            // through CopyPixels.
            _buffer = buffer;
        }

        /// <summary>
        ///     The number of channels.
        /// </summary>
        public int NumberOfChannels
        {
            get { return _numberOfChannels; }
        }

        /// <summary>
        ///     The number of bytes per channel.
        /// </summary>
        public int BytesPerChannel
        {
            get { return _bytesPerChannel; }
        }

        /// <summary>
        ///     Whether the buffer contains signed or unsigned pixels.
        /// </summary>
        public bool IsSigned
        {
            get { return _isSigned; }
        }

        /// <summary>
        ///     The dimensions of this buffer.
        /// </summary>
        public IntegerSize2 Dimensions
        {
            get { return _dimensions; }
        }

        /// <summary>
        ///     Returns a copy of the pixel buffer.
        /// </summary>
        /// <returns>A copy of the pixel buffer.</returns>
        public byte[] CopyPixels()
        {
            // Returns a fresh array each call, so callers can modify the result without touching
            // this buffer.
            var buffer = new byte[_buffer.Length];
            Array.Copy(_buffer, buffer, _buffer.Length);
            return buffer;
        }
    }
}
