/*
 * Holds an image reference, an option string and a DICOM LUT flag and index behind read-only
 * properties, and releases the IPP collection when cleared or disposed.
 */
using System;
using log4net;

namespace Valvaren.Hrs.DomainObjects.IP {
	public sealed partial class InitialPresentation : IInitialPresentation, IDisposable {
		private readonly msclr.com.IPPCollection _ippCollection;
		private IImage _image;
		private string _options;
		private bool _hasDicomLut;
		private int _dicomLutIndex;

		void Clear() {
			_image = null;
			_ippCollection.Release();
		}


		public string Options { get { return _options; } }

		public bool HasDicomLut { get { return _hasDicomLut; } }

		public int DicomLutIndex { get { return _dicomLutIndex; } }

		void ReleaseIpp() {
			_ippCollection.Release();
		}

		#region IDisposable Members

		/// <summary>
		/// With disposing true, the image is dropped and the collection released, and the finally
		/// still disposes the collection if Release throws; with false, only Release runs.
		/// </summary>
		protected void Dispose(bool disposing) {
			if (disposing) {
				try {
					_image = null;
					_ippCollection.Release();
				} finally {
					_ippCollection.Dispose();
				}
				return;
			}
			_ippCollection.Release();
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
