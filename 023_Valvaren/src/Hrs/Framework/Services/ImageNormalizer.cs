using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Services.Client;
using Image = Valvaren.Hrs.Services.Client.Image;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// This class provides a utility for normalizing an image, that is, moving the highest 
  /// and lowest value pixels to the HighestValue and LowestValue points of the image
  /// </summary>
  public partial class ImageNormalizer
  {
    #region constants
    /// <summary>
    /// This is the 16 bit max unsigned, which we take advantage of in a few ways,
    /// including as an initial value for "unset" _minimumValue (which is important because
    /// MinimumValue is exposed and used by VSUN). This value also indicates that 
    /// we are unused.
    /// </summary>
    public const UInt16 UnusedValue = 65535;

    /// <summary>
    /// used to convert signed int in the range of [-32768,32767] to [0,65535].
    /// </summary>
    public const Int32 SignedDataOffset = 32768;
    #endregion

    /// <summary>
    /// ctor that does all the work - this is meant to be done once per image.
    /// It does the following:
    ///  - converts signed pixel data to unsigned data, recording the minimum and maximum values,
    ///     or scans unsigned data for its minimum and maximum values.
    ///  - remaps the pixel values using the supplied histogram.
    /// </summary>
    /// <param name="image">The image whose buffer we should normalize</param>
    /// <param name="histogram">empty integer array with dimension of 65536</param>
    public ImageNormalizer(Image image, UInt32[] histogram)
    {
      if (image == null)
      {
        throw new ArgumentNullException("image");
      }

      if (histogram == null)
      {
        throw new ArgumentNullException("histogram");
      }

      if (histogram.Length != 65536)
      {
        throw new ArgumentException("This histogram provided is not large enough");
      }

      if (VolumeServiceHelpers.Is16BitSignedOrUnsignedGrayscaleData(image) == false)
      {
        throw new IncompatibleImageException("Cannot normalize unsupported image format. "
          + "Signed/unsigned 16bit greyscale data is supported only.");
      }

      // The image's own buffer is used, so all changes below modify the caller's image in place.
      _buffer = image.PixelBuffer.Pixels;

      // If the source is signed data, we need to convert it into unsigned 
      // data keeping in mind that non-pixeldata bytes shouldn't be swapped
      // This first operation on the buffer gives us min/max values
      if (image.PixelBuffer.IsSigned == true)
      {
        _originalPixelDataIsSigned = true;

        // Conversion gives both minimum and maximum in the same pass, so no separate scan is
        // needed.
        Pair<UInt16> minMax = ConvertSigned16BitToUnsigned16Bit(_buffer);
        _minimumValue = minMax.First;
        _maximumValue = minMax.Second;

        // The buffer now holds unsigned values, so the flag is cleared to match; the original
        // state is kept in OriginalPixelDataIsSigned.
        image.PixelBuffer.IsSigned = false;
      }
        // Scan unsigned values now.
      else
      {
        FindMinimumAndMaximum();
      }

      // Runs after min and max are known, so the histogram is filled from unsigned data.
      RemapPixelValuesForReservedOutsideOfDataValue(histogram);
    }

    /// <summary>
    /// MinimumValue 
    /// </summary>
    public UInt16 MinimumValue
    {
      get { return _minimumValue; }
    }

    /// <summary>
    /// MaximumValue 
    /// </summary>
    public UInt16 MaximumValue
    {
      get { return _maximumValue; }
    }

    /// <summary>
    /// Whether the original buffer is signed 
    /// </summary>
    public bool OriginalPixelDataIsSigned
    {
      get { return _originalPixelDataIsSigned; }
    }

    private byte[] _buffer;
    /// <summary>
    /// Starts at 65535 so any real pixel value can lower it while scanning.
    /// </summary>
    private UInt16 _minimumValue = UnusedValue;
    private UInt16 _maximumValue;
    private bool _originalPixelDataIsSigned;
  }
}
