/*
 * Looks up studies by strictly positive id in one static cache shared by every instance, and
 * returns their images from a per-study image cache. FromId turns a native E_FAIL from the study
 * lookup into a not-found argument error. GetImage wraps the id in an ImagePackage, hands it to
 * GetImageCallback through MtaThread.Execute, and returns the image the callback stored there.
 * Auditing is switched on once, at type load, by the ImageTransferAudit setting.
 */
using System;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DataAccess;
using System.Runtime.ExceptionServices;
using System.Configuration;

using System.Runtime.InteropServices;

using msclr.com;

namespace Valvaren.Hrs.Services.ImageProvider
{
	public sealed partial class Study : IDisposable
	{
		////////////////////////////////////////////////////////
		// Static objects

		private static DataAuditor _dataAuditor = CreateAuditor();

		////////////////////////////////////////////////////////
		// Static Members

		public static Study FromId(long id)
		{
			// Zero and negative ids are rejected before the cache is touched.
			if (id <= 0)
			{
				throw new ArgumentOutOfRangeException("id", "Study Ids must be strictly positive.");
			}
			try
			{
                object[] opts = new object[0];
                StudyCache imap = _map;
                Study result = null;
                imap.FromKey(id, out result, opts);
                return result;
			}
			catch (SEHException e)
			{
				// Only E_FAIL becomes a not-found error carrying the id; any other native error is
				// rethrown unchanged by the bare throw.
				if (e.ErrorCode == -2147467259)	// 0x80004005
				{
					// err == E_FAIL
					throw new ArgumentOutOfRangeException("id", id, "Study not found");
				}
				throw;
			}
		}


		/// <summary>
		/// The callback takes a single object, so this package carries the id in and the found
		/// image back out.
		/// </summary>
		private class ImagePackage
		{
			public Image _image;
			public ImageId _imageId;
			public ImagePackage(ImageId imageId)
			{
				_imageId = imageId;
			}
		}

		////////////////////////////////////////////////////////
		// Objects

		private readonly ImageCache _imagesById;
		private static readonly StudyCache _map = new StudyCache();
		private readonly object _syncRoot;
		private readonly UnmanagedStudyObject _study;
		private long _id;


		////////////////////////////////////////////////////////
		// Properties

		public long Id
		{
			get { return _id; }
		}


		////////////////////////////////////////////////////////
		// Public members

		public Image GetImage(ImageId id)
		{
			var package = new ImagePackage(id);
			MtaThread.Execute(this.GetImageCallback, package);
			return package._image;
		}

		private void GetImageCallback(object param)
		{
			var package = (ImagePackage)param;
			Image result = null;
			object[] opts = new object[0];
			ImageId id = package._imageId;
			result = null;
			_imagesById.FromKey(id, out result, opts);
			package._image = result;
		}

		public void NoOp()
		{
		}

		////////////////////////////////////////////////////////
		// Internal members

		private static DataAuditor CreateAuditor()
		{
			string auditPcrString = ConfigurationManager.AppSettings["ImageTransferAudit"];
			// ToLower makes the match case-insensitive, so "ON" also enables auditing; a missing
			// setting leaves the auditor null.
			if (auditPcrString != null && auditPcrString.ToLower() == "on")
			{
				return new DataAuditor();
			}
			return null;
		}

		////////////////////////////////////////////////////////
		// IDisposable

		[HandleProcessCorruptedStateExceptions]
		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only the disposing path releases the unmanaged study; with false nothing is
			// released.
			if (disposing)
			{
				((IDisposable)(this._study)).Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
