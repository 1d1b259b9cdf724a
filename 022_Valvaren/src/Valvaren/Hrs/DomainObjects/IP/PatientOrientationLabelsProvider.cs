/*
 * Wraps an IPP mapper and a DICOM attribute collection that are released on clear or disposal, and
 * copies an annotation plane's axes into a native orientation struct.
 */
using System;
using Valvaren.Hrs.DomainObjects.Annotations;


namespace Valvaren.Hrs.DomainObjects.IP {
	public sealed partial class PatientOrientationLabelsProvider : IPatientOrientationLabelsProvider {
		private readonly msclr.com.IPPMapper _ippMapper;
		private readonly msclr.com.DicomAttrCollection _dicomAttrCollection;

		private bool _disposed;

		private double _angle;

		void Clear() {
			_disposed = true;
			ClearIpp();
		}

		void ClearIpp() {
			_ippMapper.Release();
			_dicomAttrCollection.Release();
		}

		/// <summary>
		/// Writes the struct as six consecutive doubles: slots 0–2 get the X axis's X, Y, Z and
		/// slots 3–5 the Y axis's. An X axis (1,0,0) and Y axis (0,1,0) give 1,0,0,0,1,0.
		/// </summary>
		private static unsafe void Convert(AnnotationPlane annotationPlane, global::tagSRenterixIPPImageOrientation* orientation) {
			{
				double* values = (double*)orientation;
				Vector3 xaxis = annotationPlane.XAxis;
				values[0] = xaxis.X;
				xaxis = annotationPlane.XAxis;
				values[1] = xaxis.Y;
				xaxis = annotationPlane.XAxis;
				values[2] = xaxis.Z;
				Vector3 yaxis = annotationPlane.YAxis;
				values[3] = yaxis.X;
				yaxis = annotationPlane.YAxis;
				values[4] = yaxis.Y;
				yaxis = annotationPlane.YAxis;
				values[5] = yaxis.Z;
			}
		}

		/// <summary>
		/// Disposing marks the object disposed and releases both objects, then the nested finally
		/// blocks dispose the attribute collection and then the mapper, even if an earlier step
		/// throws.
		/// </summary>
		protected void Dispose(bool disposing) {
			if (disposing) {
				try {
					_disposed = true;
					ClearIpp();
				} finally {
					try {
						_dicomAttrCollection.Dispose();
					} finally {
						_ippMapper.Dispose();
					}
				}
				return;
			}
			ClearIpp();
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
