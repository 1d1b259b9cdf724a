using System;
using System.Runtime.InteropServices;

namespace Ok.Rendering
{
  /// <summary>
  /// VxrExtrudedShapeBitTreeGenerator
  /// </summary>
  /// <remarks>
  /// Generates a BitVolume from a bitmap
  /// </remarks>
  public sealed partial class ExtrudedShapeBitTreeGenerator : IDisposable
  {
    /// <summary>
    /// Owns the native generator; it is disposed along with this object.
    /// </summary>
    private readonly BitTreeGeneratorHandle m_generator;

    /// <summary>
    /// Generates a BitVolume from a bitmap
    /// </summary>
    /// <param name="bitmap"> the bitmap to extrude</param>
    /// <param name="bitmapToSegmentation">the transform from bitmap to segmentation coordinates</param>
    /// <returns> the extruded BitVolume</returns>
    public BitVolume GenerateBitTreeFromBitmap(RasterImage bitmap, Ok.Primitives.Matrix44 bitmapToSegmentation)
    {
      // The overload takes a third argument, which is null here.
      BitVolume extruded_bitVolume = GenerateBitTreeFromBitmap(bitmap, bitmapToSegmentation, null);
      return extruded_bitVolume;
    }

    #region IDisposable Members

    public void ReleaseManagedGeneratorState()
    {
    }

    /// <summary>
    /// The class is sealed and has no finalizer, so only an explicit Dispose releases the
    /// generator.
    /// </summary>
    protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          ReleaseManagedGeneratorState();
        }
        finally
        {
          // dispose the underlying extruded shape bit tree generator
          m_generator.Dispose();
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
