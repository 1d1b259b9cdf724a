using msclr.com;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>PixelBuffer: the buffer over the image's pixel data.</summary>
    public sealed partial class PixelBuffer
    {
        internal PixelBuffer(Image image, ImagePointer native)
        {
            _mimage = image;
            _image = native;
            _ipData = new RenterixIPDataPointer(native);
            _numberOfChannels = native.NumberOfChannels;
            _numberOfBytesPerChannel = native.BytesPerChannel;
            _isSigned = native.IsSigned;
            _isLossyCompressed = native.IsLossyCompressed;
            _isColour = native.NumberOfChannels > 1;
            _hasPixelPlanes = true;
            _size = native.SizeInPixels;
            _paddingSize = native.PaddingSize;
        }

        /// <summary>Holds the native pixels in memory until ReleasePixelBuffer; false when they are gone.</summary>
        public bool AcquirePixelBuffer()
        {
            return _ipData.Acquire();
        }

        /// <summary>
        /// Copies the pixels into the thread's allocator buffer, which stays in use until Size is read
        /// (the serializer writes Pixels before Size), and audits their hash when auditing is on.
        /// </summary>
        private byte[] GetPixels()
        {
            byte[] pixels = _CustomAllocator.GetBuffer((uint)_ipData.Length, false);
            _ipData.CopyTo(pixels);
            ComputeHash(pixels, _mimage.AuditorContext != null && _mimage.AuditorContext.Auditor != null);
            return pixels;
        }
    }
}
