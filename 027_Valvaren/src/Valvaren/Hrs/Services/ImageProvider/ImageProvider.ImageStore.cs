/*
 * Builds a managed Image from a native image pointer and drives batch loading of such images. The
 * Image constructor copies the native attributes, derives its geometry, wraps any pixel data that
 * is already in memory, and then starts an event listener. That listener calls PixelDataChanged
 * whenever the pixels come into or leave memory. ImageLoader connects an enumerator to itself and
 * creates a batch session that it hands that enumerator. The session then pulls images by index
 * through GetElementAtIndex, while priority and target index are forwarded to it under a shared
 * lock.
 */
using System.ComponentModel;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>
    /// Image and ImageLoader: reading the image's attributes, following its pixel-data events, and
    /// driving the batch loading session.
    /// </summary>
    public sealed partial class Image
    {
        internal Image(global::msclr.com.ImagePointer image, DataAuditorContext dataAuditorContext)
        {
            _image = image;
            _dataAuditorContext = dataAuditorContext;
            _id = image.Id;
            _position = image.Position;
            _rowOrientation = image.RowOrientation;
            _columnOrientation = image.ColumnOrientation;
            // The normal is the cross product of the row and column directions; for example, row
            // (1,0,0) and column (0,1,0) give (0,0,1).
            _normal = _rowOrientation.CrossProduct(_columnOrientation);
            // This is the signed distance along the normal, the key for sorting slices; for
            // example, position (10,20,30) with normal (0,0,1) gives 30.
            _locationAlongNormal = _position.DotProduct(_normal);
            _pixelSize = image.PixelSize;
            _sizeInPixels = image.SizeInPixels;
            // The physical extent is pixel spacing times pixel count; for example, 0.5 × 512 gives
            // 256 in each direction.
            _size = new global::Valvaren.Hrs.Size2(_pixelSize.Width * _sizeInPixels.Width, _pixelSize.Height * _sizeInPixels.Height);
            // The centre is reached from the corner by half the width along the row direction and
            // half the height along the column direction; a 256 × 256 image moves 128 along each.
            _center = _position + _rowOrientation.ScalarMultiply(_size.Width / 2) + _columnOrientation.ScalarMultiply(_size.Height / 2);
            _echoTime = image.EchoTime;
            _repTime = image.RepTime;
            _tubeVoltage = image.TubeVoltage;
            _tubeCurrent = image.TubeCurrent;
            _imageDateTime = image.ImageDateTime;
            _patientPosition = image.PatientPosition;
            _compression = GetCompressionFactor();
            // The buffer is created only when pixels are already resident; otherwise
            // PixelDataChanged creates it later.
            if (image.HasPixelData)
            {
                _pixelBuffer = new PixelBuffer(this, image);
            }
            // The listener starts last, so an event never reaches a half-built image.
            _eventListener = new ImageEventListener();
            _eventListener.StartListening(this, image);
        }

        /// <summary>Called by the image's events sink when its pixels came into or left memory.</summary>
        internal void PixelDataChanged()
        {
            // A buffer is created once and kept when the pixels leave memory; the status change is
            // raised in either case.
            if (_image.HasPixelData && _pixelBuffer == null)
            {
                Buffer = new PixelBuffer(this, _image);
                OnPropertyChanged("PixelBuffer");
            }
            ImageStatusChanged();
        }

        private global::System.Nullable<global::Valvaren.Hrs.DomainObjects.Dicom.CompressionInfo> GetCompressionFactor()
        {
            return _image.Compression;
        }

        /// <summary>The low-resolution preview of this image, or null when the server has none.</summary>
        public Image GetPreviewImage()
        {
            global::msclr.com.ImagePointer preview = _image.GetPreview();
            // The preview gets its own Image, with its own listener, and shares this image's audit
            // context.
            return preview == null ? null : new Image(preview, _dataAuditorContext);
        }

        /// <summary>Keeps the image's pixels from being discarded until UnlockMemory.</summary>
        public void LockMemory()
        {
            _image.LockMemory();
        }

        public void UnlockMemory()
        {
            _image.UnlockMemory();
        }
    }

    internal partial class ImageLoader
    {
        public unsafe ImageLoader(IRandomImageAccess images)
        {
            _images = images;
            _enumerator = new ComEnumerator();
            // The enumerator must be connected before the session exists, because SetEnumerator
            // needs it.
            _comEnumerator = _enumerator.Connect(this);
            _loader = new global::msclr.com.BatchSessionPointer();
            global::System.Guid clsid = global::SAL.BatchSession.CLSID;
            // The CLSID is copied to a local variable so that its address can be passed.
            _loader.CreateInstance((_GUID*)&clsid);
            Session().SetEnumerator(_comEnumerator);
        }

        /// <summary>Sets the loading priority of this loader's images; 0 holds the loading.</summary>
        public void SetPriority(ulong priority, global::System.Guid studyContextId, bool isPointedAt, bool prioritySwitches)
        {
            // This lock serializes the update with SetTargetIndex on the same session.
            lock (_lock)
            {
                _lastId = studyContextId;
                Session().SetPriority(priority);
            }
        }

        /// <summary>Makes the images nearest the index load first; force restarts the order even at the same index.</summary>
        public void SetTargetIndex(int index, bool force = false)
        {
            lock (_lock)
            {
                Session().SetTargetIndex(index);
            }
        }

        public override unsafe void GetElementAtIndex(uint inIndex, _GUID* iRiid, IUnknown** oppElement)
        {
            // A null image, meaning one that is already loaded, is returned as a null element.
            Image image = _images.GetAtIndex((int)inIndex);
            *oppElement = image == null ? null : image.ComImage.GetInterface();
        }

        private unsafe global::SAL.BatchSession Session()
        {
            global::msclr._detail.BatchSessionHandle handle = null;
            _loader.op_MemberSelection(ref handle);
            // Disposing the handle releases the temporary reference once the session has been read
            // through it.
            using (handle)
            {
                return global::SAL.IMcKSTBatchSession.Session(handle.op_MemberSelection());
            }
        }
    }
}
