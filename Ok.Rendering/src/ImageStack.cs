using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using std;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace Ok.Rendering
{
  /// <summary>
  /// Collection of <see cref="ImageStackFragment"/> stored along the Z axis.
  /// </summary>
  public partial class ImageStack : IEnumerable<ImageStackRecord>, IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ImageStack"/> class.
    /// </summary>
    public unsafe ImageStack()
    {
      // The native stack is created at construction. This class has no finalizer, so it is freed
      // only through Dispose.
      this.m_image_stack = Module1.yy();
    }

    private void FreeOnDispose()
    {
      FreeImageStack();
    }

    /// <summary>
    /// Retrieves the image record at the specified index.
    /// </summary>        
    /// <value></value>
    /// <returns>The requested <see cref="ImageRecord"/>.</returns>
    public ImageStackRecord this[Int32 index]
    {
      get
      {
        // Indexes the managed record list. An index outside 0..Count-1 throws
        // ArgumentOutOfRangeException.
        ImageStackRecord __ret0 = this.m_records[index];
        return __ret0;
      }
    }

    /// <summary>
    /// Gets the <see cref="ImageRecord"/> at the specified ZPosition from the <see cref="ImageStack"/>.
    /// </summary>
    /// <param name="zPosition">The ZPosition to request.</param>
    /// <param name="tolerance">The tolerance to use, if the specified image is not found an exact Z position.</param>
    /// <returns>The requested <see cref="ImageRecord"/> or null, if there is no image at the specified Z position.</returns>
    public ImageStackRecord GetImageAtZPosition(Double zPosition, Double tolerance)
    {
      ImageStackRecord __ret0;
      Double lDistToLower, lDistToHigher;
      Int32 higher, lower;
      // An index of -1 means there is no record on that side of zPosition.
      GetIndicesAroundZ(zPosition, out lower, out higher);

      // MaxValue means a missing side loses every comparison below.
      lDistToHigher = Double.MaxValue;
      lDistToLower = Double.MaxValue;

      if (lower != -1) {
        // This variable holds the distance to the record at index lower. lDistToLower holds the
        // distance to the higher one.
        lDistToHigher = Math.Abs(m_records[lower].ZCoord - zPosition);
      }

      if (higher != -1) {
        lDistToLower = Math.Abs(m_records[higher].ZCoord - zPosition);
      }

      // Ties go to the lower record. Example: records at 10 and 12, z = 11, tolerance 1 returns
      // the record at 10. With tolerance 0.5 the method returns null.
      if (lDistToHigher <= lDistToLower && lDistToHigher <= tolerance) {
        __ret0 = m_records[lower];
        return __ret0;
      }
      else if (lDistToLower <= tolerance) {
        __ret0 = m_records[higher];
        return __ret0;
      }
      else {
        __ret0 = null;
        return __ret0;
      } /* end if */
    }

    /// <summary>
    /// Gets the <see cref="ImageRecord"/>s around the specified ZPosition.
    /// </summary>
    /// <param name="zPosition">The ZPosition to request.</param>
    /// <param name="lower">The <see cref="ImageRecord"/> that is lower of the specified Z position.</param>
    /// <param name="higher">The <see cref="ImageRecord"/> that is higher of the specified Z position.</param>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
    public void GetImagesAroundZPosition(Double zPosition, out ImageStackRecord lower, out ImageStackRecord higher)
    {
      int higherIndex, lowerIndex;
      GetIndicesAroundZ(zPosition, out lowerIndex, out higherIndex);
      // Each side is null when no record lies on that side.
      lower = (lowerIndex == -1) ? null : this[lowerIndex];
      higher = (higherIndex == -1) ? null : this[higherIndex];
    }

    /// <summary>
    /// Gets the unmanaged vxr image stack pointer.
    /// </summary>
    /// <value></value>
    public unsafe nint UnmanagedVxrImageStackPointer
    {
      get
      {
        // Exposes the native pointer as an IntPtr. The stack keeps ownership, so the value is
        // invalid after Dispose.
        nint __ret0 = (System.IntPtr)(void*)this.m_image_stack;
        return __ret0;
      }
    }

    /// <summary>
    /// Gets an enumerator that can be used to iterate through the <see cref="ImageStack"/>.
    /// </summary>        
    /// <returns>An enumerator that can be used to iterate through the <see cref="ImageStack"/>.</returns>
    public IEnumerator<ImageStackRecord> GetEnumerator()
    {
      IEnumerator<ImageStackRecord> __ret0 = this.m_records.GetEnumerator();
      return __ret0;
    }

    /// <summary>
    /// Used to provide strongly-typed <see cref="IEnumerator"/> for typed enumeration interfaces.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    public virtual IEnumerator GetObjectEnumerator()
    {
      IEnumerator __ret0 = this.GetEnumerator();
      return __ret0;
    }

    /// <summary>
    /// Gets an enumerator that can be used to iterate through the <see cref="ImageStack"/>.
    /// </summary>        
    /// <returns>An enumerator that can be used to iterate through the <see cref="ImageStack"/>.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetObjectEnumerator();
    }

    internal unsafe VxrImageStack* UnmanagedImageStack
    {
      get
      {
        VxrImageStack* __ret0 = this.m_image_stack;
        return __ret0;
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool cppDtorCalled)
    {
      if (cppDtorCalled) {
        try {
          FreeOnDispose();
        }
        finally {
        }
      }
    }

    /// <summary>
    /// Dispose class
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Capacity 2048 is reserved up front so large stacks do not regrow the list while loading.
    /// </summary>
    readonly List<ImageStackRecord> m_records = new List<ImageStackRecord>(2048);
    unsafe VxrImageStack * m_image_stack;
    /// <summary>
    /// The stack owns its native object by default.
    /// </summary>
    Boolean m_have_ownership = true;
  }
}
