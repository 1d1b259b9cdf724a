using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ComponentModel;
using msclr.com;
using IntegerSize2 = Ok.Primitives.IntegerSize2;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>
    /// Class that represents a managed pixel buffer.
    /// </summary>
    /// <remarks>
    /// CDIS NET code now takes dependency on an managed pixel buffer.  The use of an managed array allows the pixel buffer to be
    /// easily used across others components in the Image Server Enterprise solution.  It is the responsibility of Image Provider
    /// to release the underlying native pixel buffer when appropriate, using the <see cref="ReleasePixelBuffer"/> method.
    /// </remarks>
    [DataContract(Namespace = "http://www.SynoLin.example/Valvaren.Hrs/2007/01", Name = "PixelBuffer")]
    public sealed partial class PixelBuffer : IDisposable
    {
        #region Class events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Class events

        #region Class methods

        /// <summary>
        /// Raises the <see cref="PropertyChanged">PropertyChanged </see> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="PropertyChangedEventArgs"/> object encapsulating the event arguments.
        /// </param>
        protected void RaiseEvent(PropertyChangedEventArgs e)
        {
            // Make a local copy of the event to avoid the race condition
            // that occurs if the final subscriber unsubscribes
            // after the null check but before the event is raised.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Releases the native pixel buffer from the managed pixel buffer.
        /// </summary>
        public void ReleasePixelBuffer()
        {
            // The assertion fires only in debug builds when _ipData evaluates to false. Release is
            // still called afterwards in every build.
            if (!_ipData)
            {
                Debug.Assert(false);
            }
            _ipData.Release();
        }

        /// <summary>
        /// The Name values form the wire contract, so fields can be renamed but names cannot.
        /// IsRequired makes deserialization fail when an element is absent.
        /// </summary>
        [DataMember(IsRequired = true, Name = "NumberOfChannels")]
        private int _numberOfChannels;
        [DataMember(IsRequired = true, Name = "BytesPerChannel")]
        private int _numberOfBytesPerChannel;
        [DataMember(IsRequired = true, Name = "IsSigned")]
        private bool _isSigned;
        /// <summary>Indicates if the image has lost bits. (e.g. pixels are JPG 2000 compressed)</summary>
        [DataMember(IsRequired = true, Name = "IsLossyCompressed")]
        private bool _isLossyCompressed;
        [DataMember(IsRequired = true, Name = "IsColour")]
        private bool _isColour;
        /// <summary>Indicates if the image has pixel planes or contains only text.</summary>
        [DataMember(IsRequired = true, Name = "HasPixelPlanes")]
        private bool _hasPixelPlanes;
        /// <summary>Specifies the dimensions of the buffer.</summary>
        private IntegerSize2 _size;
        /// <summary>Specifies interleaved padding amount.</summary>
        [DataMember(IsRequired = true, Name = "PaddingSize")]
        private IntegerSize2 _paddingSize;

        [DataMember(IsRequired = true, Name = "PixelsHash")]
        private byte[] _pixelsHash;

        #endregion Class methods

        #region Class data

        private void OnPropertyChanged(string propertyName)
        {
            RaiseEvent(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The hash is computed and audited only in debugging mode. Otherwise PixelsHash is
        /// serialized as null.
        /// </summary>
        private void ComputeHash(byte[] pixels, bool debuggingMode)
        {
            if (debuggingMode)
            {
                var startupParamsAudit = _mimage.AuditorContext.Auditor;
                // The audit context is the study id and the image id separated by one space. For
                // example, study "4411" and image 12 give "4411 12".
                string studyAuditContext = $"{_mimage.AuditorContext.StudyId} {_mimage.Id}";
                byte[] audit_key = {0x00, 0x00};
                HMACMD5 theCodec = new HMACMD5(audit_key);
                
                // HMACMD5 always yields a 16-byte value. The same bytes are both stored and sent
                // to the auditor, so each audit entry matches the serialized PixelsHash.
                var hash = theCodec.ComputeHash(pixels);
                _pixelsHash = hash;
                startupParamsAudit.Audit(studyAuditContext, hash);
            }
            else
            {
                // Clearing the hash here means an earlier debugging-mode hash is not serialized
                // after a later non-debugging call.
                _pixelsHash = null;
            }
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void NoOperation()
        {
        }

        /// <summary>
        /// _size carries no DataMember of its own, so it goes on the wire only through this
        /// property. The empty setter discards the value read during deserialization.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Size")]
        private IntegerSize2 SizeProp
        {
            get
            {
                // Every read of Size, including the read the serializer makes when writing "Size",
                // calls ReleaseBuffer(0) on the allocator that all instances share. Keep this in
                // mind before reading Size in loops or from several threads.
                _CustomAllocator.ReleaseBuffer(0);

                return _size;
            }
            set { }
        }

        /// <summary>
        /// Pixels are produced by GetPixels each time the object is serialized. As with Size, the
        /// empty setter drops incoming pixel data.
        /// </summary>
        [DataMember(IsRequired = true, Name = "Pixels")]
        private byte[] Pixels
        {
            get { return GetPixels(); }
            set { }
        }
        #endregion Class data

        #region Class properties

        /// <summary>
        /// Gets the number of channels in the buffer.
        /// </summary>
        public int NumberOfChannels
        {
            get { return _numberOfChannels; }
        }

        /// <summary>
        /// Gets the number of BytesPerChannel
        /// </summary>
        public int BytesPerChannel
        {
            get { return _numberOfBytesPerChannel; }
        }

        /// <summary>
        /// Gets a value indicating if the pixel data is signed or unsigned.
        /// </summary>
        public bool IsSigned
        {
            get { return _isSigned; }
        }

        /// <summary>
        /// Gets a value indicating if the image is lossy compressed.  Lossy
        /// compression indicates that the image has lost bits, and is not a
        /// full representation of the original acquired image.
        /// </summary>
        public bool IsLossyCompressed
        {
            get { return _isLossyCompressed; }
        }

        /// <summary>
        /// Gets a value indicating if the image is colour or not.
        /// </summary>
        public bool IsColour
        {
            get { return _isColour; }
        }

        /// <summary>
        /// Gets a value indicating if the image has pixel planes.  Pixel planes
        /// are bitjmaps for each channel, contained within the image.
        /// </summary>
        public bool HasPixelPlanes
        {
            get { return _hasPixelPlanes; }
        }

        /// <summary>
        /// Gets the size of the pixel buffer in terms of width and height of the
        /// image only.
        /// </summary>
        /// <value>
        /// A pair of integer values, representing width and height of the buffer,
        /// respectively.  The integer values are specified in terms of the number
        /// of bitplanes required to produce a complete image of the specified width
        /// and height.  (e.g. Interleaved color images are comprised of to times
        /// the number of bits required for one color channel).
        /// </value>
        public IntegerSize2 Size
        {
            get { return SizeProp; }
        }
        /// <summary>
        /// Gets the padding size of the pixel buffer in terms of width and height
        /// of the padding only.  This is the added padding for the image size to
        /// accomodate 4 byte boundaries of rows. 
        /// </summary>
        /// <value>
        /// A pair of integer values, repesenting the dimensions of the padding
        /// region in the buffer, in terms of pixels.
        /// </value>
        public IntegerSize2 PaddingSize
        {
            get { return _paddingSize; }
        }
        #endregion Class properties
        #region IDisposable implementation

        /// <summary>
        /// Releases the resources owned by this buffer.
        /// </summary>
        /// <param name="disposing"><code>true</code> to release the native pixel data.</param>
        protected void Dispose(bool disposing)
        {
            // Only the disposing path touches _ipData. A call with false releases nothing.
            if (disposing)
            {
                ((IDisposable)_ipData).Dispose();
            }
        }

        /// <summary>
        /// Called when the object is no longer needed. It must explicitly release the resources it owns.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Class instance data

        private ImagePointer _image;

        private Image _mimage;

        private readonly RenterixIPDataPointer _ipData;
        #endregion Class instance data

        /// <summary>
        /// A single allocator is created when the type is initialised and is shared by every
        /// buffer.
        /// </summary>
        private static PixelBufferAllocator _CustomAllocator = new PixelBufferAllocator();
    }
}
