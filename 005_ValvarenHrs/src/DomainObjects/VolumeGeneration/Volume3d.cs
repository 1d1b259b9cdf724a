using System;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using log4net;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.DomainObjects.IP;
using Valvaren.Hrs.PresentationModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.DomainObjects.VolumeGeneration
{
    /// <summary>
    /// A Volume3d represents a Image acquisition that is not bigger than a view frustum.
    /// </summary>
    public class Volume3d : IVolume3d
    {
        /// <summary>
        /// Constructs a Volume3d
        /// </summary>
        /// <param name="image1">first image in acquisition</param>
        /// <param name="image2">second image in acquisition</param>
        /// <param name="image3">third image in acquisition</param>
        /// <param name="sequence">I/O id for acquisition</param>
        /// <param name="userDefined">whether Volume3d is user defined</param>
        public Volume3d(IImage image1, IImage image2, IImage image3, ISequence sequence, bool userDefined)
        {
            // All four arguments are required; the message records which of them were null.
            if (image1 == null || image2 == null || image3 == null || sequence == null)
            {
                throw new ArgumentException("image1",
                   String.Format(CultureInfo.InvariantCulture, "image1/image2/image3/sequence are null? {0}/{1}/{2}/{3}",
                                 null == image1, null == image2, null == image3, null == sequence));
            }
            // Subscribed before any image is added, so every change to the image list, including
            // the adds below, raises an Identity notification.
            _images.CollectionChanged += UpdateVolumeIdentityOnImageCollectionChanged;
            // The first argument becomes the reference image for size, orientation, frame of
            // reference and rescale values, even if sorting by location places it elsewhere in
            // Images.
            _refImage = image1;
            _sequence = sequence;
            _id = Guid.NewGuid().ToString();
            _rescaleType = RescaleType.Unspecified;
            // Needs _refImage set above. If the reference image's data is not loaded yet, slope
            // and intercept stay null until it arrives.
            InitSlopeIntercept();
            // Empty rather than null because the setters call Equals on the current value.
            _annotationsLastSavedBy = "";
            _annotationsLastSavedOn = "";
            // Return values are not checked: an image at a location already held is logged and
            // dropped, so the volume can hold fewer images than were passed.
            AddImage(image1);
            AddImage(image2);
            AddImage(image3);
            UserDefined = userDefined;
        }

        /// <summary>
        /// Constructs a Volume3d
        /// </summary>
        /// <param name="image1">first image in acquisition</param>
        /// <param name="image2">second image in acquisition</param>
        /// <param name="image3">third image in acquisition</param>
        /// <param name="image4">fourth image in acquisition</param>
        /// <param name="sequence">I/O id for acquisition</param>
        /// <param name="userDefined">whether Volume3d is user defined</param>
        public Volume3d(IImage image1, IImage image2, IImage image3, IImage image4, ISequence sequence, bool userDefined)
            : this(image1, image2, image3, sequence, userDefined)
        {
            // Checked only after the three-image constructor has run, so nulls among the other
            // arguments are reported first.
            if (image4 == null)
            {
                throw new ArgumentException("image4",
                   String.Format(CultureInfo.InvariantCulture, "image4 is null"));
            }
            AddImage(image4);
        }

        /// <summary>
        /// Adds a new Image to the Volume3d
        /// </summary>
        /// <param name="image">image to be added</param>
        /// <returns>Returns true if image was sucessfully added, false otherwise</returns>
        public bool AddImage(IImage image)
        {
            bool inserted = false;
            // The image must not be null; its location along the normal decides where it goes.
            double location = image.LocationAlongNormal;
            // Every insert goes into both the location comparer and _images at the same index, so
            // the two stay in step and index 0 and the last index are the two ends.
            if (_images.Count == 0)
            {
                _locationAlongNormal.AddLocation(location);
                _images.Add(image); //first image no need to check for location
                inserted = true;
            }
            else if (_locationAlongNormal.NoOtherImageAtLocation(location))
            {
                int sortedIndex = _locationAlongNormal.InsertLocation(location);
                _images.Insert(sortedIndex, image);
                inserted = true;
                // Center depends only on the first and last image, so only an insert at either end
                // can move it. When the list held one image, the new index is always 0 or 1, which
                // is always an end.
                if (sortedIndex == 0 || ((_images.Count - 1) == sortedIndex))
                {
                    OnPropertyChanged("Center");
                }
            }
            else
            {
                // A duplicate is not an error: the image is left out and false is returned.
                _log.InfoFormat("The image {0} has duplicate location {1}", image.Id, location);
            }

            // The identity is created lazily; if it has not been read yet there is nothing stale
            // to invalidate.
            if (inserted && _volumeIdentity != null)
            {
                _volumeIdentity.Invalidate();
            }
            return inserted;
        }

        /// <summary>
        /// Determines whether two images are parallel and have the same orientation and size.
        /// </summary>
        /// <param name="refImage">The first image</param>
        /// <param name="image">The second image</param>
        /// <returns>True, if the two images are parallel, have the
        /// same orientation and size; otherwise, false.</returns>
        public static bool SameVolume(IImage refImage, IImage image)
        {
            // Short-circuits, so a null image yields false from Parallel without the later checks
            // running.
            return Parallel(refImage, image) &&
                   SameOrientation(refImage, image) &&
                   SameSize(refImage, image);
        }

        /// <summary>
        /// Determines whether two images are parallel.
        /// </summary>
        /// <param name="firstImage">The first image</param>
        /// <param name="secondImage">The second image</param>
        /// <returns>True, if the two images are parallel; otherwise, false.</returns>
        public static bool Parallel(IImage firstImage, IImage secondImage)
        {
            if (firstImage == null || secondImage == null)
            {
                return false;
            }
            // The setting is in degrees; the same spread also bounds SameOrientation.
            double maxAngularDeviation =
                Helpers.DegreesToRadians(ApplicationSettings.Instance.VTripMaxGantryTiltSpreadAngle);
            return (Math.Abs(firstImage.Normal.AngleInRadians(secondImage.Normal)) <= maxAngularDeviation);
        }

        /// <summary>
        /// Determines whether two images have the same orientation.
        /// </summary>
        /// <param name="firstImage">The first image</param>
        /// <param name="secondImage">The second image</param>
        /// <returns>True, if image1 is has the same orientation as image2.
        /// False, if either image is null OR the two images do not have the same orientation. </returns>
        public static bool SameOrientation(IImage firstImage, IImage secondImage)
        {
            if (firstImage == null || secondImage == null)
            {
                return false;
            }
            double angularTolerance = ApplicationSettings.Instance.VTripMaxGantryTiltSpreadAngle;
            double maxAngularDeviation = Helpers.DegreesToRadians(angularTolerance);
            Vector3 firstRowOrientation = firstImage.RowOrientation;
            // Both row and column directions must lie within the tolerance; the column check is
            // skipped once the row check fails.
            if (Math.Abs(firstRowOrientation.AngleInRadians(secondImage.RowOrientation)) <= maxAngularDeviation)
            {
                return (Math.Abs(firstImage.ColumnOrientation.AngleInRadians(secondImage.ColumnOrientation)) <= 
                    maxAngularDeviation);
            }

            return false;
        }

        /// <summary>
        /// Determines whether two images have the same pixel size and pixel dimensions.
        /// </summary>
        /// <param name="firstImage">The first image</param>
        /// <param name="secondImage">The second image</param>
        /// <returns>True, if image1 is has the same size as image2.
        /// False, if either image is null OR the two images do not have the same size. </returns>
        public static bool SameSize(IImage firstImage, IImage secondImage)
        {
            if (firstImage == null || secondImage == null)
            {
                return false;
            }
            // Pixel size and pixel count must match exactly, with no tolerance.
            return (firstImage.PixelSize == secondImage.PixelSize &&
              firstImage.SizeInPixels == secondImage.SizeInPixels);
        }

        #region IVolume3d Members

        /// <summary>
        /// Gets the size (mm) of a pixel
        /// </summary>
        public Size2 PixelSize
        {
            get { return _refImage.PixelSize; }
        }

        /// <summary>
        /// Gets the size of an image in pixels
        /// </summary>
        public IntegerSize2 ImageSizeInPixels
        {
            get { return _refImage.SizeInPixels; }
        }

        /// <summary>
        /// Gets the size of an image in Mm.
        /// </summary>
        public Size2 ImageSize
        {
            get { return _refImage.Size; }
        }

        /// <summary>
        /// Gets the Images in the Volume3d
        /// </summary>
        public BulkModifiableObservableCollection<IImage> Images
        {
            get
            {
                return _images;
            }
        }

        /// <summary>
        /// Gets the normalized row vector of the first image in the volume3d 
        /// </summary>
        public Vector3 RowOrientation
        {
            get { return _refImage.RowOrientation; }
        }

        /// <summary>
        /// Gets the normalized column vector of the first image in the volume3d 
        /// </summary>
        public Vector3 ColumnOrientation
        {
            get { return _refImage.ColumnOrientation; }
        }

        /// <summary>
        /// Gets the normalized vector of the acquisition direction
        /// </summary>
        public Vector3 AcquisitionDirection
        {
            get
            {
                // Points from the first to the last image in Images. With a single image the
                // vector being normalized is zero.
                var firstImageCentreTransVector = _images[0].Center;
                var lastImageCentreTransVector = _images[Images.Count - 1].Center;

                return (lastImageCentreTransVector - firstImageCentreTransVector).Normalize();
            }
        }

        /// <summary>
        /// Gets a vector representing the geometric center of the Images in the Volume3d
        /// </summary>
        public Vector3 Center
        {
            get
            {
                var firstImageCentreTransVector = _images[0].Center;
                var lastImageCentreTransVector = _images[Images.Count - 1].Center;
                // Midpoint of the end images only: ends centred at (0,0,0) and (0,0,100) give
                // (0,0,50) whatever lies between. Needs at least one image.
                return (lastImageCentreTransVector + firstImageCentreTransVector).ScalarMultiply(0.5f);
            }
        }
       
        /// <summary>
        /// Gets the Identity of this Volume3d
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the I/O used to represent data acquisition relevant to this Volume3d
        /// </summary>
        public ISequence Sequence
        {
            get { return _sequence; }
        }

        /// <summary>
        /// Gets the Annotations local to this Volume3d
        /// </summary>
        public IObservableDictionary<Guid, Annotation> Annotations
        {
            get { return _annotations; }
        }

        public VertebraLabel? VolumeVertebraLabel
        {
            get { return _volumeVertebraLabel; }
            set { _volumeVertebraLabel = value; }
        }

        public DiscLabel? VolumeDiscLabel
        {
            get { return _volumeDiscLabel; }
            set { _volumeDiscLabel = value; }
        }

        public void UpdateWorkingSetIdentity(PresentationSetIdentity workingSetIdentity)
        {
            AnnotationsLastSavedBy = workingSetIdentity.Author;
            // Both go through their setters, so each raises a change only if its value differs.
            AnnotationsLastSavedOn = workingSetIdentity.Date.ToString();
        }

        /// <summary>
        /// Whether the annotations belong to the same frame of refernce as the volume3d
        /// </summary>
        public bool AnnotationsAreHistorical
        {
            get
            {
                return _annotationsAreHistorical;
            }
            set
            {
                if (_annotationsAreHistorical != value)
                {
                    _annotationsAreHistorical = value;
                    OnPropertyChanged("AnnotationsAreHistorical");
                }
            }
        }

        public string AnnotationsLastSavedBy
        {
            get { return _annotationsLastSavedBy; }
            set
            {
                // Raises the notification only when the value actually changes.
                if (!(_annotationsLastSavedBy.Equals(value)))
                {
                    _annotationsLastSavedBy = value;
                    OnPropertyChanged("AnnotationsLastSavedBy");
                }
            }
        }

        public string AnnotationsLastSavedOn
        {
            get { return _annotationsLastSavedOn; }
            set
            {
                if (!(_annotationsLastSavedOn.Equals(value)))
                {
                    _annotationsLastSavedOn = value;
                    OnPropertyChanged("AnnotationsLastSavedOn");
                }
            }
        }

        /// <summary>
        /// Gets the collection of KeyViews of the Volume3d
        /// </summary>
        public ObservableCollection<IKeyView> KeyViews
        {
            get { return _keyViews; }
        }

        /// <summary>
        /// Gets the rescale slope of the dataset
        /// </summary>
        public double? RescaleSlope
        {
            get
            {
                // Throws unless called on the application dispatcher's thread. While the reference
                // image's data is still loading this can return null; RescaleSlope is raised once
                // it arrives.
                Dispatcher.VerifyAccess();
                if (!_rescaleSlope.HasValue)
                {
                    InitSlopeIntercept();
                }
                return _rescaleSlope;
            }
        }

        /// <summary>
        /// Gets the rescale intercept of the dataset
        /// </summary>
        public double? RescaleIntercept
        {
            get
            {
                Dispatcher.VerifyAccess();
                if (!_rescaleIntercept.HasValue)
                {
                    InitSlopeIntercept();
                }
                return _rescaleIntercept;
            }
        }

        public RescaleType RescaleType
        {
            get { return _rescaleType; }
        }

        /// <summary>
        /// Gets a thumbnail image represenative of the volume
        /// </summary>
        public ImageSource Thumbnail
        {
            get
            {
                Dispatcher.VerifyAccess();
                if (_thumbnailImage == null)
                {
                    // The middle image is chosen once, for example index 2 of 4 or index 1 of 3.
                    // Later inserts do not change the choice, and its Thumbnail changes are
                    // forwarded from here on.
                    _thumbnailImage = _images[_images.Count / 2];
                    _thumbnailImage.PropertyChanged += ThumbnailImagePropertyChanged;
                }
                return _thumbnailImage.Thumbnail;
            }
        }

        /// <summary>
        /// Raised when any of the properties of the Volume3d instance changes their values
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public IFrameOfReference FrameOfReference
        {
            get { return _refImage.FrameOfReference; }
        }

        public Modality Modality
        {
            get
            {
                // Parsed once from the reference image and cached.
                return _modality ?? (_modality = Modality.FromString(_refImage.ImageModality));
            }
        }


        /// <summary>
        /// Gets the Dicom Attribute used for derived image creation. Currently, this is only
        /// defined for CT and MR.
        /// </summary>
        public byte[] DerivedImageCommonAttributes
        {
            get
            {
                if (_derivedImageCommonAttributes == null)
                {
                    // Read from the first image in Images, not the reference image; while the
                    // field is still null it is looked up again on every read.
                    _images[0].TryGetDicomAttribute(DicomAttributeType.ForDerivedImageCreation,
                                                    out _derivedImageCommonAttributes);
                }
                return _derivedImageCommonAttributes;
            }
        }

        /// <summary>
        /// Gets wether the Volume3d is user defined
        /// </summary>
        public bool UserDefined
        {
            get; private set;
        }

        /// <summary>
        /// Gets the identity of the Volume3d that contains properties used for uniquely identifying the content
        /// </summary>
        public VolumeIdentity VolumeIdentity
        {
            get
            {
                Dispatcher.VerifyAccess();
                // Created on first read; AddImage invalidates it only after it exists.
                if (_volumeIdentity == null)
                {
                    _volumeIdentity = new VolumeIdentity(this);
                }
                return _volumeIdentity;
            }
        }

        public IImage RefImage
        {
            get { return _refImage; }
        }

        public DateTime? ImageDateTime
        {
            get { return _refImage.ImageDateTime; }
        }

        public string PatientPosition
        {
            get { return _refImage.PatientPosition; }
        }

        public bool DoBoneSegmentation
        {
            get { return Sequence.SegmentationProcessingItem.DoBoneSegmentation; }
        }

        public bool DoTableSegmentation
        {
            get { return Sequence.SegmentationProcessingItem.DoTableSegmentation; }
        }

        public AnatomicalRegion AnatomicalRegion
        {
            get { return Sequence.AnatomicalRegion; }
        }

        #endregion
        
        #region IDispatcherObject Members

        /// <summary>
        /// Gets the Dispatcher this Volume3d is associated with
        /// </summary>
        public Dispatcher Dispatcher
        {
            // Always the current WPF application's dispatcher, so the VerifyAccess calls in this
            // class fail off that application's UI thread.
            get { return Application.Current.Dispatcher; }
        }

        #endregion

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "[Volume3d Id:{0}]", Id);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void OnPropertyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(PropertyChanged,
                                   this, new PropertyChangedEventArgs(propertyName));
        }

        private void InitSlopeIntercept()
        {
            IImageData imageData;

            // Slope, intercept and rescale type are taken together from one SlopeIntercept so they
            // stay consistent.
            if (_refImage.TryGetImageDataAndLock(out imageData))
            {
                var rescaleSlopeIntercept = imageData.SlopeIntercept;

                _rescaleType = rescaleSlopeIntercept.RescaleType;
                _rescaleSlope = rescaleSlopeIntercept.Slope;
                _rescaleIntercept = rescaleSlopeIntercept.Intercept;

                var disposable = imageData as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            else
            {
                // The flag keeps repeated calls during loading from attaching more than one
                // handler.
                if (!_loadingImage)
                {
                    _loadingImage = true;

                    // This handler is never detached, so every later ImageData change on the
                    // reference image re-reads the rescale values.
                    _refImage.PropertyChanged += 
                        (s, e) =>
                        {
                            Dispatcher.VerifyAccess();

                            if (e.PropertyName == "ImageData")
                            {
                                InitSlopeIntercept();
                                OnPropertyChanged("RescaleSlope");
                                OnPropertyChanged("RescaleIntercept");
                                // Cleared only after the values are read and the notifications
                                // raised.
                                _loadingImage = false;
                            }
                        };
                }
            }
        }

        private void ThumbnailImagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Dispatcher.VerifyAccess();

            if (e.PropertyName == "Thumbnail")
            {
                OnPropertyChanged("Thumbnail");
            }
        }

        private void UpdateVolumeIdentityOnImageCollectionChanged(object sender,
           NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Raised for every kind of change to the image list, single or bulk.
            OnPropertyChanged("Identity");
        }
        #region Fields

        private static readonly ILog _log = LogManager.GetLogger(typeof (Volume3d));
        
        private readonly BulkModifiableObservableCollection<IImage> _images =
            new BulkModifiableObservableCollection<IImage>();

        private LocationAlongNormalComparer _locationAlongNormal = new LocationAlongNormalComparer();
        private string _id;
        private ISequence _sequence;
        private IObservableDictionary<Guid, Annotation> _annotations = new ObservableDictionary<Guid, Annotation>();

        private IImage _refImage;
        private byte[] _derivedImageCommonAttributes;
        private double? _rescaleSlope;
        private double? _rescaleIntercept;
        private RescaleType _rescaleType;
        private IImage _thumbnailImage;

        private VolumeIdentity _volumeIdentity;

        private bool _annotationsAreHistorical;
        private string _annotationsLastSavedBy;
        private string _annotationsLastSavedOn;

        private ObservableCollection<IKeyView> _keyViews = new ObservableCollection<IKeyView>();
        private bool _loadingImage;

        private VertebraLabel? _volumeVertebraLabel;
        private DiscLabel? _volumeDiscLabel;
        private Modality _modality;
        #endregion
    }
}
