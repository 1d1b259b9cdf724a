using System;

namespace Valvaren.Hrs.Framework.Services
{
  public partial class ImageNormalizer
  {
    /// <summary>
    /// Every occurrence of the 16-bit value from (little-endian words of the buffer) becomes to.
    /// </summary>
    public static void RemapUnsignedValue(byte[] buffer, UInt16 from, UInt16 to)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException("buffer");
      }
      for (int i = 0; i + 1 < buffer.Length; i += 2)
      {
        if (ReadWord(buffer, i) == from)
        {
          WriteWord(buffer, i, to);
        }
      }
    }

    /// <summary>
    /// Shifts unsigned words down by 32768 into signed words, e.g. 32868 becomes 100 and 0 becomes
    /// -32768.
    /// </summary>
    public static void ConvertUnsigned16BitToSigned16Bit(byte[] buffer)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException("buffer");
      }
      for (int i = 0; i + 1 < buffer.Length; i += 2)
      {
        WriteWord(buffer, i, (UInt16)(ReadWord(buffer, i) - SignedDataOffset));
      }
    }

    /// <summary>
    /// Shifts signed words up by 32768 into unsigned words (-32768 becomes 0) and returns the
    /// smallest and largest value after the shift.
    /// </summary>
    private static Pair<UInt16> ConvertSigned16BitToUnsigned16Bit(byte[] buffer)
    {
      UInt16 minimum = UInt16.MaxValue;
      UInt16 maximum = UInt16.MinValue;
      for (int i = 0; i + 1 < buffer.Length; i += 2)
      {
        var value = (UInt16)((Int16)ReadWord(buffer, i) + SignedDataOffset);
        WriteWord(buffer, i, value);
        minimum = Math.Min(minimum, value);
        maximum = Math.Max(maximum, value);
      }
      return new Pair<UInt16>(minimum, maximum);
    }

    private void FindMinimumAndMaximum()
    {
      for (int i = 0; i + 1 < _buffer.Length; i += 2)
      {
        UInt16 value = ReadWord(_buffer, i);
        _minimumValue = Math.Min(_minimumValue, value);
        _maximumValue = Math.Max(_maximumValue, value);
      }
    }

    /// <summary>
    /// UnusedValue marks pixels outside the data, so a pixel that holds it is moved one below;
    /// the histogram then counts every pixel value.
    /// </summary>
    private void RemapPixelValuesForReservedOutsideOfDataValue(UInt32[] histogram)
    {
      for (int i = 0; i + 1 < _buffer.Length; i += 2)
      {
        UInt16 value = ReadWord(_buffer, i);
        if (value == UnusedValue)
        {
          value = UnusedValue - 1;
          WriteWord(_buffer, i, value);
        }
        ++histogram[value];
      }
      if (_maximumValue == UnusedValue)
      {
        _maximumValue = UnusedValue - 1;
      }
      if (_minimumValue == UnusedValue)
      {
        _minimumValue = UnusedValue - 1;
      }
    }

    private static UInt16 ReadWord(byte[] buffer, int index)
    {
      return (UInt16)(buffer[index] | (buffer[index + 1] << 8));
    }

    private static void WriteWord(byte[] buffer, int index, UInt16 value)
    {
      buffer[index] = (byte)value;
      buffer[index + 1] = (byte)(value >> 8);
    }
  }
}
