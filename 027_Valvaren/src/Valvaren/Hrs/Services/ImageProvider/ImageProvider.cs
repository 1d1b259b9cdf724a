/*
 * Defines Image, a data contract that carries an image's geometry (center, orientations, normal,
 * position, physical and pixel sizes), its acquisition values and a pixel buffer. It also defines
 * ImageLoader, an enumerator whose size comes from a random-access image source. The serializer
 * reads and writes Image's private fields directly, while callers see them through getters. Each
 * Image owns a COM image pointer and an event listener, and Dispose releases both; ImageLoader
 * likewise owns a ComEnumerator and a batch session. When ImageStatusChanged runs, Image re-reads
 * its compression and tells PropertyChanged subscribers if it changed.
 */
#pragma warning disable 1591

namespace Valvaren.Hrs.Services.ImageProvider {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Image", Namespace="http://www.SynoLin.example/Valvaren.Hrs/2007/01")]
    public sealed partial class Image : global::System.IDisposable {
        
        /// <summary>
        /// Backing delegate list for PropertyChanged; it is null while nobody is subscribed, and
        /// both raise helpers check for that before invoking.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        
        private delegate void OnPropertyChangedDelegate(Image instance, string value);
        
        private static OnPropertyChangedDelegate _OnPropertyChanged;
        
        private readonly global::Valvaren.Hrs.Services.ImageProvider.ImageEventListener _eventListener;
        
        /// <summary>
        /// Handle to the underlying COM image, reachable inside the assembly through ComImage;
        /// Dispose(bool) disposes it, so callers of ComImage must not use it after the image is
        /// disposed.
        /// </summary>
        private readonly global::msclr.com.ImagePointer _image;
        
        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        /// <summary>
        /// DataContractSerializer fills these private fields directly, bypassing the getters;
        /// IsRequired=true makes deserialization fail when an element such as Id or Center is
        /// absent from the payload.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="Id")]
        private global::Valvaren.Hrs.DomainObjects.ImageId _id;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="Center")]
        private global::Valvaren.Hrs.Vector3 _center;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="RowOrientation")]
        private global::Valvaren.Hrs.Vector3 _rowOrientation;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="ColumnOrientation")]
        private global::Valvaren.Hrs.Vector3 _columnOrientation;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="Normal")]
        private global::Valvaren.Hrs.Vector3 _normal;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="LocationAlongNormal")]
        private double _locationAlongNormal;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="Position")]
        private global::Valvaren.Hrs.Vector3 _position;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="Size")]
        private global::Valvaren.Hrs.Size2 _size;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="PixelSize")]
        private global::Valvaren.Hrs.Size2 _pixelSize;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="SizeInPixels")]
        private global::Ok.Primitives.IntegerSize2 _sizeInPixels;
        
        /// <summary>
        /// IsRequired still demands the element for these nullable values, but the element may be
        /// nil, which arrives as null, e.g. an image with no echo time gives EchoTime == null.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="EchoTime")]
        private global::System.Nullable<double> _echoTime;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="RepTime")]
        private global::System.Nullable<double> _repTime;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="TubeVoltage")]
        private global::System.Nullable<double> _tubeVoltage;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="TubeCurrent")]
        private global::System.Nullable<double> _tubeCurrent;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="ImageDateTime")]
        private global::System.Nullable<global::System.DateTime> _imageDateTime;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="PatientPosition")]
        private string _patientPosition;
        
        /// <summary>
        /// Apart from deserialization, ImageStatusChanged is the only member here that reassigns
        /// this field, and whether it holds a value decides whether that method does anything at
        /// all.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="Compression")]
        private global::System.Nullable<global::Valvaren.Hrs.DomainObjects.Dicom.CompressionInfo> _compression;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="IsLowResPreview")]
        private bool _isLowResPreview;
        
        private PixelBuffer _pixelBuffer;
        
        private global::Valvaren.Hrs.Services.ImageProvider.DataAuditorContext _dataAuditorContext;
        
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this._extensionData;
            }
            set {
                this._extensionData = value;
            }
        }
        
        public double LocationAlongNormal {
            get {
                return this._locationAlongNormal;
            }
        }
        
        public global::Valvaren.Hrs.Vector3 Center {
            get {
                return this._center;
            }
        }
        
        public global::Valvaren.Hrs.Vector3 RowOrientation {
            get {
                return this._rowOrientation;
            }
        }
        
        public global::Valvaren.Hrs.Vector3 ColumnOrientation {
            get {
                return this._columnOrientation;
            }
        }
        
        public global::Valvaren.Hrs.Vector3 Position {
            get {
                return this._position;
            }
        }
        
        public global::Valvaren.Hrs.Vector3 Normal {
            get {
                return this._normal;
            }
        }
        
        public global::Ok.Primitives.IntegerSize2 SizeInPixels {
            get {
                return this._sizeInPixels;
            }
        }
        
        public global::Valvaren.Hrs.Size2 Size {
            get {
                return this._size;
            }
        }
        
        public global::Valvaren.Hrs.Size2 PixelSize {
            get {
                return this._pixelSize;
            }
        }
        
        public global::Valvaren.Hrs.DomainObjects.ImageId Id {
            get {
                return this._id;
            }
        }
        
        public global::System.Nullable<double> RepTime {
            get {
                return this._repTime;
            }
        }
        
        public global::System.Nullable<double> EchoTime {
            get {
                return this._echoTime;
            }
        }
        
        public global::System.Nullable<double> TubeVoltage {
            get {
                return this._tubeVoltage;
            }
        }
        
        public global::System.Nullable<double> TubeCurrent {
            get {
                return this._tubeCurrent;
            }
        }
        
        public global::System.Nullable<global::System.DateTime> ImageDateTime {
            get {
                return this._imageDateTime;
            }
        }
        
        public string PatientPosition {
            get {
                return this._patientPosition;
            }
        }
        
        public global::System.Nullable<global::Valvaren.Hrs.DomainObjects.Dicom.CompressionInfo> Compression {
            get {
                return this._compression;
            }
        }
        
        public bool IsLowResPreview {
            get {
                return this._isLowResPreview;
            }
            set {
                this._isLowResPreview = value;
            }
        }
        
        /// <summary>
        /// Serialized through this property rather than the field, so the contract uses the element
        /// name PixelBuffer and deserialization goes through the setter; replacing the buffer
        /// raises no PropertyChanged notification.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Name="PixelBuffer")]
        public PixelBuffer Buffer {
            get {
                return _pixelBuffer;
            }
            set {
                _pixelBuffer = value;
            }
        }

        public global::Valvaren.Hrs.Services.ImageProvider.DataAuditorContext AuditorContext {
            get {
                return this._dataAuditorContext;
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
            // cannot lose a handler while Delegate.Combine or Remove rebuilds the list.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                _propertyChanged = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(_propertyChanged, value)));
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                _propertyChanged = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(_propertyChanged, value)));
            }
        }
        
        private void RaisePropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e) {
            // Copying the field to a local first means a handler removed by another thread between
            // the null check and the call cannot turn into a null invocation.
            global::System.ComponentModel.PropertyChangedEventHandler handler = this._propertyChanged;
            if (handler != null) {
                handler(sender, e);
            }
        }
        
        /// <summary>
        /// Refreshes compression only for images that already have a value, and the new value must
        /// be non-null and different. E.g. stored A and GetCompressionFactor returns B: the field
        /// becomes B and subscribers get "CompressionChanged". If it returns A or null, nothing
        /// changes, and an image whose compression is null stays null.
        /// </summary>
        internal void ImageStatusChanged() {
            if (this._compression.HasValue) {
                string propertyName = "CompressionChanged";
                global::System.Nullable<global::Valvaren.Hrs.DomainObjects.Dicom.CompressionInfo> compression = this.GetCompressionFactor();
                if (((compression.HasValue 
                            && (compression.Equals(this._compression) == false)))) {
                    this._compression = compression;
                    // The event name is "CompressionChanged", not the property name Compression,
                    // so subscribers filtering on PropertyName must match that string.
                    this.RaisePropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }

        internal global::msclr.com.ImagePointer ComImage {
            get { return _image; }
        }
        
        /// <summary>
        /// Maps an attribute element type to its width in bytes; an element count times this width
        /// gives a byte length, e.g. 512 UInt16 values take 512 × 2 = 1024 bytes. Any type not
        /// listed falls to default and yields 0, so such a length comes out as 0.
        /// </summary>
        private int GetAttributeTypeSize(tagERenterixAGAttributeType attrType) {
            switch (attrType) {
                case tagERenterixAGAttributeType.kRenterixAG_AttributeType_UInt8:
                    return 1;
                case tagERenterixAGAttributeType.kRenterixAG_AttributeType_UInt16:
                    return 2;
                case tagERenterixAGAttributeType.kRenterixAG_AttributeType_Int16:
                    return 2;
                case tagERenterixAGAttributeType.kRenterixAG_AttributeType_Int32:
                    return 4;
                case tagERenterixAGAttributeType.kRenterixAG_AttributeType_UInt32:
                    return 4;
                case tagERenterixAGAttributeType.kRenterixAG_AttributeType_Single:
                    return 4;
                case tagERenterixAGAttributeType.kRenterixAG_AttributeType_Double:
                    return 8;
                default:
                    return 0;
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged with this image as sender, whereas RaisePropertyChanged lets the
        /// caller pass any sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName) {
            if (this._propertyChanged != null) {
                this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public void Prepare() {
        }

        /// <summary>
        /// Only an explicit Dispose releases the COM image and the listener; with disposing false
        /// nothing is touched.
        /// </summary>
        protected void Dispose(bool disposing) {
            if (disposing) {
                // The try/finally disposes the event listener even if disposing the COM image
                // throws, and that exception still propagates afterwards.
                try {
                    _image.Dispose();
                } finally {
                    _eventListener.Dispose();
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }
    }

    internal partial class ImageLoader : ManagedEnumerator, System.IDisposable {
        /// <summary>
        /// Source whose Size GetSize reports; it must be assigned before the enumerator is asked
        /// for its size, or GetSize throws NullReferenceException.
        /// </summary>
        private IRandomImageAccess _images;
        private readonly global::msclr.com.BatchSessionPointer _loader;
        private readonly ComEnumerator _enumerator;
        private unsafe global::SAL.IRenterixGERandomEnumX* _comEnumerator;
        private readonly object _lock = new object();
        private global::System.Guid _lastId;

        /// <summary>
        /// Overrides ManagedEnumerator so that the enumeration length matches the current Size of
        /// _images, read afresh on each call and not cached.
        /// </summary>
        public override int GetSize() {return _images.Size;}

        public void Refresh() {
        }

        /// <summary>
        /// Disposes the ComEnumerator first and the batch session in finally, so the session is
        /// released even if enumerator cleanup throws; disposing false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try {
                    _enumerator.Dispose();
                } finally {
                    _loader.Dispose();
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }
    }
}

#pragma warning restore 1591
