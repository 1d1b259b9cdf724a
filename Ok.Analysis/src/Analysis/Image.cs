using System;
using System.Runtime.InteropServices;
using Ok.Primitives;
using Ok.Rendering;

namespace Ok.Analysis
{
    /// <summary>
    /// Represents a CT image with the necessary information needed for segmentation.
    /// </summary>
    public partial class Image : IDisposable
    {
        /// <summary>
        /// The native image is released through its link count in Dispose. UnmanagedImage hands out
        /// this pointer without adding a reference.
        /// </summary>
        private unsafe VyImage* m_image;

        private IntegerSize2 m_size;
        private Vector3 m_rowOrientation;
        private Vector3 m_columnOrientation;
        private Vector3 m_normal;
        private Vector3 m_position;
        private double m_minimumPixelDimensionMM;
        private Modality m_modality;
        /// <summary>
        /// Null when no padding value is in use.
        /// </summary>
        private int? m_paddingValue;
        /// <summary>
        /// Disposed together with the native image in Dispose(true).
        /// </summary>
        private readonly PinnedBuffer m_pinned_managed_buffer;
        private bool m_disposed;

        /// <summary>
        /// Size of the image in pixels.
        /// </summary>
        public IntegerSize2 Size { get { return m_size; } }

        /// <summary>
        /// Orientation of patients' rows as displayed on the screen.
        /// </summary>
        public Vector3 RowOrientation { get { return m_rowOrientation; } }

        /// <summary>
        /// Orientation of patients' columns as displayed on the screen.
        /// </summary>
        public Vector3 ColumnOrientation { get { return m_columnOrientation; } }

        /// <summary>
        /// Normal to the image.
        /// </summary>
        public Vector3 Normal { get { return m_normal; } }

        /// <summary>
        /// The patient-space coordinate of an edge of the data pixel.
        /// </summary>
        public Vector3 Position { get { return m_position; } }

        /// <summary>
        /// Minimum dimension of a pixel in MM, useful for resolution calculations.
        /// </summary>
        public double MinimumPixelDimension { get { return m_minimumPixelDimensionMM; } }

        /// <summary>
        /// Padding value, if any, that is in use.
        /// </summary>
        public int? PaddingValue { get { return m_paddingValue; } }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public unsafe VyImage* UnmanagedImage
        {
            get { return m_image; }
        }

        private unsafe void FinalizeUnmanagedResources()
        {
            // Drops this wrapper's link on the native image. The cast to VyLinkCount* is what the
            // shared release call takes.
            VyLib.VyLinkCountRelease((VyLinkCount*)m_image);
        }

        /// <summary>
        /// Determines the pixel format of the image data.
        /// </summary>
        /// <param name="pixelFormat">The pixel format.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Bad format.</exception>
        private static VyData.DataType GetVyDataType(PixelFormat pixelFormat)
        {
            // 1 unsigned byte maps to UInt8, and 2 bytes map to Int16 or UInt16 by sign. Signed
            // 8-bit data and any other size, such as 4 bytes, throw ArgumentException.
            switch (pixelFormat.BytesPerPixel)
            {
                case 1:
                    if (pixelFormat.IsSigned)
                        throw new ArgumentException("GetVyDataType: VyLib does not support signed 8-bit data");
                    return VyData.DataType.UInt8;
                case 2:
                    return pixelFormat.IsSigned ? VyData.DataType.Int16 : VyData.DataType.UInt16;
                default:
                    throw new ArgumentException("GetVyDataType: unsupported pixel type");
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Internal Dispose method.  Implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool doDispose)
        {
            // No finalizer is declared, so only an explicit Dispose frees anything. Dispose(false)
            // does nothing.
            if (doDispose && !m_disposed)
            {
                m_disposed = true;
                // The try/finally still disposes the pinned buffer when releasing the native image
                // throws.
                try
                {
                    FinalizeUnmanagedResources();
                }
                finally
                {
                    m_pinned_managed_buffer.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the unmanaged image and the pinned buffer.
        /// </summary>
        public void Dispose()
        {
            // Use C# destructor syntax for finalization code.
            // This destructor will run only if the Dispose method
            // does not get called.
            // It gives your base class the opportunity to finalize.
            // Do not provide destructors in types derived from this class.

            this.Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
