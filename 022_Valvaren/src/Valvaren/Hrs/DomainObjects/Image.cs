/*
 * Holds one image's geometry, pixel sizes, acquisition values and display lookup tables, backed by
 * a COM image handle and an event listener that are released together on disposal. Most members
 * return stored fields as they are. Lookup tables are read from their cache fields when present
 * and otherwise fetched through GetDicomLuts or GetDefaultLut. Change notifications from a
 * thumbnail provider, from an image loader finishing, and from deletion marking all pass through
 * raise_PropertyChanged under the names "Thumbnail", "ImageData" and "MarkedForDeletion". The
 * handler list is updated lock-free, and only the Thumbnail getter checks the dispatcher thread.
 */
namespace Valvaren.Hrs.DomainObjects
{
    using global::Valvaren.Hrs;
    using global::Valvaren.Hrs.CliUtils;
    using global::Valvaren.Hrs.DomainObjects.Dicom;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.Serialization;
    using global::System.Security;
    using global::System.Threading;
    using global::System.Windows.Media;
    using global::System.Windows.Threading;
    using global::log4net;
    using global::log4net.Config;
    using global::msclr.com;
    using IntegerSize2 = global::Ok.Primitives.IntegerSize2;


    /// <summary>
    /// An image from any kind of modality used for reviewing 
    /// </summary>
    public sealed partial class Image
        : IImage, IDisposable
    {
        /// <summary>
        /// Signature for a static callback taking the image whose deletion mark changed.
        /// </summary>
        private delegate void DeletionChangeDelegate(Image image);

        /// <summary>
        /// Volatile so raise_PropertyChanged and the event accessors always read the most recently
        /// published handler list.
        /// </summary>
        private volatile PropertyChangedEventHandler _propertyChanged;

        private static DeletionChangeDelegate _MarkedForDeletionChange;


        /// <summary>
        /// ExtensionDataObject is the type the data contract serializer uses to keep members it
        /// does not recognise, so they can be written back on a later serialization.
        /// </summary>
        private ExtensionDataObject _extensionData;
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionData;
            }
            set
            {
                _extensionData = value;
            }
        }

        /// <summary>
        /// Each accessor builds the new handler list from a snapshot and publishes it with
        /// CompareExchange, looping until no other thread has replaced the field in between, so
        /// concurrent subscriptions are never dropped.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this._propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, value2, propertyChangedEventHandler2);
                }
                while (propertyChangedEventHandler != propertyChangedEventHandler2);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this._propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, value2, propertyChangedEventHandler2);
                }
                while (propertyChangedEventHandler != propertyChangedEventHandler2);
            }
        }

        protected void raise_PropertyChanged(object value0, PropertyChangedEventArgs value1)
        {
            // The handler list is copied to a local first, so a concurrent unsubscribe between the
            // null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler propertyChanged = this._propertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(value0, value1);
            }
        }

        public double LocationAlongNormal
        {
            get
            {
                return _locationAlongNormal;
            }
        }

        public Vector3 Center
        {
            get
            {
                return _center;
            }
        }

        public Vector3 RowOrientation
        {
            get
            {
                return _rowOrientation;
            }
        }

        public Vector3 ColumnOrientation
        {
            get
            {
                return _columnOrientation;
            }
        }

        public Vector3 Position
        {
            get
            {
                return _position;
            }
        }

        public Vector3 Normal
        {
            get
            {
                return _normal;
            }
        }

        public IntegerSize2 SizeInPixels
        {
            get
            {
                return _sizeInPixels;
            }
        }

        public Size2 Size
        {
            get
            {
                return _size;
            }
        }

        public Size2 PixelSize
        {
            get
            {
                return _pixelSize;
            }
        }

        public ImageId Id
        {
            get
            {
                return _id;
            }
        }

        public Dispatcher Dispatcher
        {
            get
            {
                return _dispatcher;
            }
        }

        public ImageSource Thumbnail
        {
            get
            {
                ImageThumbnailProvider imageThumbnailProvider = null;
                // Throws when read from any thread other than the image's dispatcher thread.
                _dispatcher.VerifyAccess();
                // The change handler is attached only when ForImage returns true; the thumbnail is
                // read from the provider it writes out whatever the result.
                if (ImageThumbnailProvider.ForImage(this, out imageThumbnailProvider))
                {
                    imageThumbnailProvider.PropertyChanged += new PropertyChangedEventHandler(ThumbnailChanged);
                }
                return imageThumbnailProvider.Thumbnail;
            }
        }

        public IFrameOfReference FrameOfReference
        {
            get
            {
                return _frameOfReference;
            }
        }

        public PhotometricInterpretation PhotometricInterpretation
        {
            get
            {
                return _photometricInterpretation;
            }
        }

        public int ImageNumber
        {
            get
            {
                return _imageNumber;
            }
        }

        public IList<Lut> DicomLuts
        {
            get
            {
                // A cached list is returned as it is; when the field is null the tables come from
                // GetDicomLuts, and this getter does not store them itself.
                List<Lut> list = _dicomLuts;
                IList<Lut> result;
                if (list == null)
                {
                    result = this.GetDicomLuts();
                }
                else
                {
                    result = list;
                }
                return result;
            }
        }

        public Lut DefaultLut
        {
            get
            {
                // Uses the cached default table when present and otherwise returns whatever
                // GetDefaultLut produces.
                Lut lut = _defaultLut;
                Lut result;
                if (lut == null)
                {
                    result = GetDefaultLut();
                }
                else
                {
                    result = lut;
                }
                return result;
            }
        }

        public string DefaultLutDescription
        {
            get
            {
                // GetDefaultLut's return value is dropped and _defaultLutDescription is read
                // afterwards, so the description is only as current as that call leaves the field.
                if (_defaultLut == null)
                {
                    this.GetDefaultLut();
                }
                return _defaultLutDescription;
            }
        }

        /// <summary>
        /// Acquisition values are nullable, and null is returned as it is when the value is absent.
        /// </summary>
        public double? RepTime
        {
            get
            {
                return _repTime;
            }
        }

        public double? EchoTime
        {
            get
            {
                return _echoTime;
            }
        }

        public double? TubeVoltage
        {
            get
            {
                return _tubeVoltage;
            }
        }

        public double? TubeCurrent
        {
            get
            {
                return _tubeCurrent;
            }
        }

        public DateTime? ImageDateTime
        {
            get
            {
                return _imageDateTime;
            }
        }

        public string PatientPosition
        {
            get
            {
                return _patientPosition;
            }
        }

        public CompressionInfo? Compression
        {
            get
            {
                return _compression;
            }
        }

        public string ImageModality
        {
            get
            {
                return _modality;
            }
        }

        public bool MarkedForDeletion
        {
            get
            {
                return _markedForDeletion;
            }
        }

        /// <summary>
        /// Raises the notification only; it does not change _markedForDeletion, so listeners
        /// re-read the value that is already stored.
        /// </summary>
        public void MarkedForDeletionChange()
        {
            string propertyName = "MarkedForDeletion";
            raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Re-raises a thumbnail provider's change as a "Thumbnail" change of this image, with this
        /// image as the sender instead of the provider.
        /// </summary>
        internal void ThumbnailChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = "Thumbnail";
            raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        internal ComImageHandle ComImage
        {
            get
            {
                return this._image;
            }
        }

        /// <summary>
        /// Maps an attribute type to its width in bytes, so a value count times this size gives a
        /// byte length; for example, 10 UnsignedShort values span 10 × 2 = 20 bytes, and 3 Double
        /// values span 3 × 8 = 24.
        /// </summary>
        private static int GetAttributeTypeSize(tagERenterixAGAttributeType attrType)
        {
            switch (attrType)
            {
                case tagERenterixAGAttributeType.RenterixAGAttributeType_Byte:
                    return 1;
                case tagERenterixAGAttributeType.RenterixAGAttributeType_Word:
                    return 2;
                case tagERenterixAGAttributeType.RenterixAGAttributeType_UnsignedShort:
                    return 2;
                case tagERenterixAGAttributeType.RenterixAGAttributeType_Int:
                    return 4;
                case tagERenterixAGAttributeType.RenterixAGAttributeType_UnsignedInt:
                    return 4;
                case tagERenterixAGAttributeType.RenterixAGAttributeType_Float:
                    return 4;
                case tagERenterixAGAttributeType.RenterixAGAttributeType_Double:
                    return 8;
                // Any type not listed yields 0, so a length computed from it comes out as 0 bytes.
                default:
                    return 0;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnImageLoaded()
        {
            // The null check makes this run once per loader: a repeated call after the loader has
            // been cleared raises nothing.
            if (_imageLoader != null)
            {
                // A new delegate instance still unsubscribes the earlier one, because delegate
                // equality compares target and method.
                _imageLoader.ImageLoaded -= new Action(OnImageLoaded);
                _imageLoader = null;
                // Listeners get an "ImageData" change only after the loader has been detached and
                // cleared.
                string propertyName = "ImageData";
                raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally makes the COM image handle's Dispose run even when disposing the
                // event listener throws.
                try
                {
                    _eventListener.Dispose();
                }
                finally
                {
                    _image.Dispose();
                }
            }
        }

        public void Dispose()
        {
            // Performs the managed cleanup and then tells the garbage collector not to call a
            // finalizer for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private double _locationAlongNormal;

        private Vector3 _center;

        private Vector3 _rowOrientation;

        private Vector3 _columnOrientation;

        private Vector3 _normal;

        private Vector3 _position;

        private Size2 _size;

        private Size2 _pixelSize;

        private IntegerSize2 _sizeInPixels;

        private IFrameOfReference _frameOfReference;

        private ImageId _id;

        private PhotometricInterpretation _photometricInterpretation;

        private int _imageNumber;

        /// <summary>
        /// Null until filled; while it is null the DicomLuts getter falls back to GetDicomLuts.
        /// </summary>
        private List<Lut> _dicomLuts;

        /// <summary>
        /// Null means the default table has not been resolved, which makes both DefaultLut and
        /// DefaultLutDescription call GetDefaultLut.
        /// </summary>
        private Lut _defaultLut;

        private string _defaultLutDescription;

        /// <summary>
        /// Non-null from the time a loader is attached until OnImageLoaded detaches it.
        /// </summary>
        [NonSerialized]
        private ImageLoader _imageLoader;

        private double? _echoTime;

        private double? _repTime;

        private double? _tubeVoltage;

        private double? _tubeCurrent;

        private DateTime? _imageDateTime;

        private string _patientPosition;

        private CompressionInfo? _compression;

        private string _modality;

        private bool _markedForDeletion;

        [NonSerialized]
        private Dispatcher _dispatcher;

        [NonSerialized]
        private readonly ImageEventListener _eventListener;

        /// <summary>
        /// Disposed last in Dispose(bool); ComImage hands out this same handle.
        /// </summary>
        [NonSerialized]
        private readonly ComImageHandle _image;

        private static ILog _log;
    }

}
