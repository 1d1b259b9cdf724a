using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Ok.Primitives;

namespace Ok.Analysis
{
    /// <summary>
    /// A stack of 3D images, used as a container for segmentation routines.
    /// </summary>
    public partial class ImageStack : IDisposable
    {
        /// <summary>
        /// The native stack is released through its link count in Dispose. UnmanagedImageStack
        /// returns it without adding a reference.
        /// </summary>
        private unsafe VyImageStack* m_image_stack;
        private int m_number_of_images;
        private Matrix44 m_volumeToPatient;

        private Vector3 m_patientRowOrientation;
        private Vector3 m_patientColumnOrientation;

        private Modality m_modality;

        private double m_minimumPixelDimension;

        private Vector3 m_origin;

        private int? m_paddingValue;

        /// <summary>
        /// The number of 2D images in the stack.
        /// </summary>
        public int NumberOfImages { get { return m_number_of_images; } }

        /// <summary>
        /// The transformation from z-slice index to patient space.
        /// </summary>
        public Matrix44 VolumeToPatient { get { return m_volumeToPatient; } }

        /// <summary>
        /// The orientation of patients as displayed on the screen.
        /// </summary>
        public Vector3 RowOrientation { get { return m_patientRowOrientation; } }

        /// <summary>
        /// The orientation of patients as displayed on the screen.
        /// </summary>
        public Vector3 ColumnOrientation { get { return m_patientColumnOrientation; } }

        /// <summary>
        /// Smallest pixel dimension in MM, for resolution calculations.
        /// </summary>
        public double MinimumPixelDimension { get { return m_minimumPixelDimension; } }

        /// <summary>
        /// The origin of the image stack.
        /// </summary>
        public Vector3 Origin { get { return m_origin; } }

        /// <summary>
        /// In use padding value, if any.
        /// </summary>
        public int? PaddingValue { get { return m_paddingValue; } }

        /// <summary>
        /// Internal use only.
        /// </summary>
        public unsafe VyImageStack* UnmanagedImageStack
        {
            get { return m_image_stack; }
        }

        private unsafe void FinalizeUnmanagedResources()
        {
            // Drops this wrapper's link on the native stack, once: the cleared field makes a
            // second Dispose release nothing.
            if (m_image_stack != null)
            {
                VyLib.VyLinkCountRelease((VyLinkCount*)m_image_stack);
                m_image_stack = null;
            }
        }

        /// <summary>
        /// Computes the z-dimension scale factor and the spacings of each slice (aka the origin) as seen by VyLib
        /// </summary>
        /// <param name="images">The images.</param>
        /// <param name="pixelDimensionsMM">The pixel dimensions.</param>
        /// <returns></returns>
        private static double[] ComputeZSlicePositions(ImageRecord[] images, double pixelDimensionsMM)
        {
            var slices = new List<double>();
            // Positions are measured from images[0]. After an ascending sort by
            // LocationAlongNormal they are all non-negative. An empty array throws
            // IndexOutOfRangeException here.
            double originZ = images[0].LocationAlongNormal;

            for (int i = 0; i < images.Length; ++i)
            {
                double z = images[i].LocationAlongNormal - originZ;
                // Converts millimetres to pixel units, so slices need not be evenly spaced.
                // Example: locations 10, 12.5 and 15 mm with 0.5 mm pixels give 0, 5 and 10. A
                // zero pixelDimensionsMM yields NaN for the first slice and infinities for the
                // rest.
                double zInPixels = z / pixelDimensionsMM;
                slices.Add(zInPixels);
            }

            return slices.ToArray();
        }

        /// <summary>
        /// Computes the volume-to-patient transform for the given image.
        /// </summary>
        /// <param name="rowOrientation">The row orientation.</param>
        /// <param name="columnOrientation">The column orientation.</param>
        /// <param name="normal">Normal to the slice.</param>
        /// <param name="pixelDimensionsMM">Dimensions of a pixels in MM.</param>
        /// <param name="originInPatientSpace">The origin in patient space.</param>
        /// <returns>a <see cref="Matrix44"/></returns>
        private static Matrix44 ComputeVolumeToPatientTransform(Vector3 rowOrientation, Vector3 columnOrientation, Vector3 normal, double pixelDimensionsMM, Vector3 originInPatientSpace)
        {
            // Normalize base vectors to Patient coordinate
            Vector3 N0 = VectorHelpers.Normalize(rowOrientation);
            Vector3 N1 = VectorHelpers.Normalize(columnOrientation);
            Vector3 N2 = VectorHelpers.Normalize(normal);

            Matrix44 normalizeToPatientCoordinate = MatrixHelpers.LinearCombination(N0, N1, N2);

            // Scale the z dimension appropriately
            Matrix44 scaleFromCTToPatientCoordinate = MatrixHelpers.Scale(new Vector3(pixelDimensionsMM, pixelDimensionsMM, pixelDimensionsMM));

            // Add offset to volume's "origin" to make it appropriate in patient space
            Matrix44 connectedTransforms = MatrixHelpers.ConnectSpaces(scaleFromCTToPatientCoordinate, normalizeToPatientCoordinate, MatrixHelpers.Translate(originInPatientSpace));

            // The same pixelDimensionsMM divides z in ComputeZSlicePositions and scales all three
            // axes here. So slice position 5 at 0.5 mm maps back to 2.5 mm along the normal before
            // the origin offset is added. Changing one without the other skews slice spacing.
            return connectedTransforms;
        }

        #region IDisposable Members

        /// <summary>
        /// Internal Dispose method.  Implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool doDispose)
        {
            // No finalizer is declared, so the native stack is released only by an explicit
            // Dispose.
            if (doDispose)
                FinalizeUnmanagedResources();
        }

        /// <summary>
        /// Releases the unmanaged image stack.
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
