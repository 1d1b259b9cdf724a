using System.ComponentModel;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Windows;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Contains 2d image pixel data.
    /// </summary>
    public interface IPixelBuffer : IDispatcherObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns number of channels in pixel.
        /// </summary>
        int NumberOfChannels { get; }

        /// <summary>
        /// Returns number of bytes occupied by each channel in pixel.
        /// </summary>
        int BytesPerChannel { get; }

        /// <summary>
        /// Returns value indicating whether pixel data is signed or not.
        /// </summary>
        bool IsSigned { get; }

        /// <summary>
        /// Returns value indicating whether pixel data is lossy compressed.
        /// </summary>
        bool IsLossyCompressed { get; }

        /// <summary>
        /// Returns value indicating whether pixel data represents colour pixel.
        /// </summary>
        bool IsColour { get; }

        /// <summary>
        /// Returns value indicating whether pixel buffer contains pixel planes.
        /// </summary>
        bool HasPixelPlanes { get; }

        /// <summary>
        /// Returns size of additional data that holds padded pixels in this buffer.
        /// </summary>
        IntegerSize2 PaddingSize { get; }

        /// <summary>
        /// Returns width and height of this buffer in pixels including padding pixels.
        /// </summary>
        IntegerSize2 Size { get; }

        /// <summary>
        /// Returns pixel data.
        /// </summary>
        byte[] GetPixels();
    }
}
