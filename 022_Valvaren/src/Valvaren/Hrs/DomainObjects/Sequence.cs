/*
 * Represents one image series within a study: it holds the series' images and the 3D volumes built
 * from them in observable collections tied to a WPF Dispatcher, and raises PropertyChanged when
 * status or modality changes. Images enter through ProcessImages, which either replaces or merges
 * the list. It passes only images new to the sequence to the volume creator, registers their
 * frames of reference with the study on the dispatcher thread, and sets the modality for the first
 * batch. Image modality and anatomical region are computed on first use and cached in nullable
 * fields. The body part mapping depends on static tables that InitSegmentationDictionaries must
 * fill before MapDicomBodyPartToAnatomicalRegion runs, and Dispose releases the sequence handle
 * and then the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects.VolumeGeneration;
using msclr.com;

using msclr._detail;

namespace Valvaren.Hrs.DomainObjects
{
    public sealed partial class Sequence: ISequence, IDisposable
    {
        /// <summary>
        /// Raised through raise_PropertyChanged. In this code that happens for Status from
        /// UpdateInformation and for ImageModality from UpdateModality, each only when the stored
        /// value actually changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Thread that owns _images and _volumes. Images and Volumes call VerifyAccess on it, and
        /// ProcessImages uses CheckAccess and BeginInvoke to move frame and modality work onto it.
        /// </summary>
        private Dispatcher _dispatcher;
        private Guid _guid;
        private IStudy _study;
        private SequenceStatus _status;
        private readonly SequenceHandle _sequence;
        private uint _sourceImageCollectionVersion;
        /// <summary>
        /// Images in arrival order. ProcessImages is the only method here that adds to it or clears
        /// it, and the ImageModality getter and UpdateSequenceImageModality read its first element.
        /// </summary>
        private readonly ObservableCollection<IImage> _images = new ObservableCollection<IImage>();
        /// <summary>
        /// May be null. AddImagesToVolumes reads it into a local and adds no volumes when it is
        /// null.
        /// </summary>
        private ImageSequenceGroup _volumeCreator;
        /// <summary>
        /// Volumes built from the images. AddImagesToVolumes only appends to it and skips volumes
        /// already present, so nothing here removes a volume.
        /// </summary>
        private readonly ObservableCollection<IVolume3d> _volumes = new ObservableCollection<IVolume3d>();
        /// <summary>
        /// Gate for volume generation: while it is false, AddImagesToVolumes adds no volumes
        /// whatever images arrive.
        /// </summary>
        private bool _needsVolumeGeneration;
        private readonly EventSubscription _eventListener;
        private bool _constructing;
        private string _seriesDescription;
        private string _mgProjectionLabel;
        private string _mgRelativeLateralityLabel;
        private Laterality _mgLaterality;
        private long? _seriesNumber;
        /// <summary>
        /// Shared by every ReentranceCheck created in UpdateInformation.
        /// </summary>
        private readonly ReentranceGuard _reentranceGuard = new ReentranceGuard();
        /// <summary>
        /// Null means not yet determined. ProcessImages resets it to null when it clears the
        /// images, and the ImageModality getter or UpdateModality fills it again.
        /// </summary>
        private Modality _imageModality;
        private bool _isDbt;
        /// <summary>
        /// Null until the AnatomicalRegion getter runs GetSegmentationProcessingParameters. Once it
        /// is non-null, the getter returns it without another call.
        /// </summary>
        private AnatomicalRegion? _anatomicalRegion;
        /// <summary>
        /// Cached the same way as _anatomicalRegion. While it stays null, every read of
        /// SegmentationProcessingItem runs GetSegmentationProcessingParameters again.
        /// </summary>
        private SegmentationProcessingItem _segmentationProcessingItem;
        /// <summary>
        /// Static lookup tables shared by all sequences. InitSegmentationDictionaries creates both
        /// together, and both stay null until it runs.
        /// </summary>
        private static Dictionary<string, AnatomicalRegion> _segmentationBodyRegionToAnatomicalRegion;
        private static Dictionary<string, AnatomicalRegion> _bodyPartToAnatomicalRegion;
        /// <summary>
        /// One logger for the whole class, named after the declaring type found by reflection when
        /// the type is initialised.
        /// </summary>
        private static log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so one delegate value is shared by all Sequence instances, and the target
        /// instance is passed in as the self argument.
        /// </summary>
        private static AddImagesDelegate _AddImages;
        private static UpdateInformationDelegate _UpdateInformation;

        #region CLASSES
        #endregion
        #region ENUMERATIONS
        #endregion
        #region TYPEDEFS
        /// <summary>
        /// Each pair couples a uint with an image; the caller decides what the uint means.
        /// </summary>
        private delegate void AddImagesDelegate(Sequence self, List<KeyValuePair<uint, IImage>> imagesInfo);
        private delegate void UpdateInformationDelegate(Sequence self, SequenceStatus status);
        #endregion
        #region CONSTRUCTION
        #endregion
        #region PROPERTIES
        #region ISequence Members
        public Guid Id
        {
            get
            {
                return _guid;
            }
        }

        public IStudy Study
        {
            get
            {
                return _study;
            }
        }

        /// <summary>
        /// Changed only through UpdateInformation, which raises PropertyChanged for "Status" when
        /// the new value differs.
        /// </summary>
        public SequenceStatus Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// VerifyAccess throws InvalidOperationException when this is read from a thread other than
        /// the dispatcher's, so callers and bindings must run on that thread.
        /// </summary>
        public ObservableCollection<IImage> Images
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _images;
            }
        }


        /// <summary>
        /// Has the same dispatcher check as Images. AddImagesToVolumes fills this collection.
        /// </summary>
        public ObservableCollection<IVolume3d> Volumes
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _volumes;
            }
        }

        /// <summary>
        /// Parsed from the first image's modality string on first read and cached; it stays null
        /// while there are no images. Caching here raises no PropertyChanged. Once the value is
        /// set, UpdateSequenceImageModality finds it non-null and does nothing, so no ImageModality
        /// notification follows for that batch.
        /// </summary>
        public Modality ImageModality
        {
            get
            {
                if (_imageModality == null && _images.Count > 0)
                {
                    _imageModality = Modality.FromString(_images[0].ImageModality);
                }
                return _imageModality;
            }
        }
        
        /// <summary>
        /// This method returns the series description for the sequence that
        /// was retrieved from the series description tag
        /// </summary>
        /// <value>The series description for the sequence</value>
        public string SeriesDescription 
        { 
        	get { return _seriesDescription; } 
        }
        
        public string MgProjectionLabel
        {
        	get { return _mgProjectionLabel; }
        }
        
        public string MgRelativeLateralityLabel
        {
        	get { return _mgRelativeLateralityLabel; }
        }
        
        public Laterality MgLaterality
        {
        	get { return _mgLaterality; }
        }
        
        /// <summary>
        /// This method returns the series number for the sequence that
        /// was retrieved from the series number tag
        /// </summary>
        /// <value>The series number for the sequence</value>
        public long? SeriesNumber 
        { 
        	get { return _seriesNumber; } 
        }

        /// <summary>
        /// The AnatomicalRegion of the sequence.
        /// </summary>
        public AnatomicalRegion AnatomicalRegion
        {
            // While the cache is null, GetSegmentationProcessingParameters runs first. Reading
            // .Value then throws InvalidOperationException if that call left _anatomicalRegion
            // null.
            get
            {
                if (_anatomicalRegion == null)
                {
                    GetSegmentationProcessingParameters();
                }
                return _anatomicalRegion.Value;
            }
        }

        /// <summary>
        /// The SegmentationProcessingItem of the sequence.
        /// </summary>
        public SegmentationProcessingItem SegmentationProcessingItem
        {
            // Uses the same lazy call as AnatomicalRegion. Unlike that property, a result that is
            // still null is returned as null instead of throwing.
            get
            {
                if (_segmentationProcessingItem == null)
                {
                    GetSegmentationProcessingParameters();
                }
                return _segmentationProcessingItem;
            }
        }

        public bool IsDbt
        {
            get { return _isDbt; }
        }
        #endregion

        #region IDispatcherObject Members

        /// <summary>
        /// Explicit interface implementation, so the dispatcher is reachable only through an
        /// IDispatcherObject reference.
        /// </summary>
        Dispatcher IDispatcherObject.Dispatcher
        {
            get { return _dispatcher; }
        }
        #endregion
        #endregion
        #region METHODS
        #region ABSTRACTIONS
        #endregion
        #region ACCESS
        #endregion
        #region MISCELLANEOUS
        /// <summary>
        /// Has an empty body, so calling it changes no state and raises no event.
        /// </summary>
        public void DoNothing()
        {
        }
        #endregion
        #region OPERATORS
        #endregion
        #region CALLBACKS
        #endregion
        #region EVENT HANDLERS
        #endregion
        #region OBSERVERS
        #endregion
        #region PREDICATES
        #endregion
        #region INTERNAL
        /// <summary>
        /// Processes the list of images coming from the engine.
        /// </summary>
        /// <param name="clear">if set to <c>true</c> clear the current image list and add all the given images, otherwise
        /// we just add images that are not currently present in the list provided.</param>
        /// <param name="images">The images.</param>
        private void ProcessImages(bool clear, IEnumerable<IImage> images)
        {
            // Snapshot of the ids present before this call. It is taken before any clear, so the
            // later checks still see what was there. Dictionary.Add throws ArgumentException if
            // _images already holds two images with the same id. Each foreach here casts to Image,
            // so an IImage of any other type throws InvalidCastException.
            var oldImages = new Dictionary<ImageId, ImageId>();

            foreach (Image image in _images)
            {
                oldImages.Add(image.Id, image.Id);
            }

            // Clearing also drops the cached modality, so it is worked out again from the new
            // first image.
            if (clear)
            {
                _images.Clear();
                _imageModality = null;
            }

            var newImages = new List<IImage>();

            // After a clear every supplied image is appended to _images; otherwise only images whose
            // ids were absent are appended. Only ids that were absent before this call reach
            // newImages, and only those feed volume generation and frame registration.
            foreach (Image image in images)
            {
                // Example: _images holds ids A and B, and images holds B and C. With clear false,
                // only C is appended, giving A, B, C. With clear true, the list becomes B, C. In
                // both cases newImages is just C.
                if (clear || !oldImages.ContainsKey(image.Id))
                {
                    _images.Add(image);
                }

                if (!oldImages.ContainsKey(image.Id))
                {
                    newImages.Add(image);
                }
            }

            // Runs on the calling thread whether or not it has dispatcher access, and receives
            // only images new to this sequence. An empty list adds no volumes.
            AddImagesToVolumes(newImages);

            // Registering frames changes the study's frame collection. When already on the
            // dispatcher thread it runs directly; otherwise BeginInvoke queues it, and it may
            // finish after this method returns.
            if (_dispatcher.CheckAccess())
            {
                AddFrameOfReferences(newImages);
            }
            else
            {
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<IEnumerable<IImage>>(AddFrameOfReferences), newImages);
            }

            // The modality is set only for the first batch into an empty sequence or after a
            // clear. Example: zero old images and two new ones triggers the update; three old
            // images, clear false and one new image does not, so the existing modality is kept.
            if (newImages.Count > 0
                && (oldImages.Count == 0 || clear))
            {
                if (_dispatcher.CheckAccess())
                {
                    UpdateSequenceImageModality();
                }
                else
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal,
                        new SequenceDelegates.UpdateSequenceImageModalityDelegate(UpdateSequenceImageModality));
                }
            }
        }

        /// <summary>
        /// Acts only while no modality is cached, so it does nothing if the ImageModality getter or
        /// an earlier call has already set one.
        /// </summary>
        private void UpdateSequenceImageModality()
        {
            if (_imageModality == null && _images.Count > 0)
            {
                UpdateModality(Modality.FromString(_images[0].ImageModality));
            }
        }

        /// <summary>
        /// Calls AddFrameOfReference only when an image's frame is a different object from the
        /// previous image's; != on the interface compares references. Example: frames F1, F1, F2,
        /// F1 give calls for F1, F2, F1, and the Contains check in AddFrameOfReference drops the
        /// repeated F1. Because frame starts as null, leading images whose frame is null are
        /// skipped.
        /// </summary>
        private void AddFrameOfReferences(IEnumerable<IImage> images)
        {
            IFrameOfReference frame = null;

            foreach (Image image in images)
            {
                if (frame != image.FrameOfReference)
                {
                    frame = image.FrameOfReference;
                    AddFrameOfReference(image.FrameOfReference);
                }
            }
        }

        private void AddImagesToVolumes(IEnumerable<IImage> images)
        {
            var newVolumes = new List<IVolume3d>();

            if (_needsVolumeGeneration && null != images)
            {
                // Reads the field once into a local, so the null check and the call use the same
                // creator.
                var volumeCreator = _volumeCreator;

                if (null != volumeCreator)
                {
                    // The creator receives this sequence and the current _volumes along with the
                    // new images.
                    newVolumes.AddRange(volumeCreator.GetOrCreateVolumes(images, this, _volumes));
                    // Drops any returned volume already in _volumes, so each volume is added only
                    // once. Each later Add raises its own CollectionChanged notification.
                    newVolumes.RemoveAll(_volumes.Contains);
                }
            }

            foreach (var newVolume in newVolumes)
            {
                _volumes.Add(newVolume);
            }
        }

        /// <summary>
        /// Combines the regions of all whitespace-separated terms. NotDetermined entries are
        /// neutral, equal regions agree, and two different determined regions make the result
        /// NotDetermined and stop the scan. Examples: "CHEST HEART" gives Upper, "HEAD CHEST" gives
        /// Upper, and "CHEST ABDOMEN" gives NotDetermined. Lookups are case-sensitive, and
        /// _bodyPartToAnatomicalRegion must already be filled by InitSegmentationDictionaries.
        /// </summary>
        private AnatomicalRegion MapDicomBodyPartToAnatomicalRegion(string dicomBodyPart)
        {
            AnatomicalRegion anatomicalRegion = AnatomicalRegion.NotDetermined;
            // A null or empty tag returns NotDetermined at once, with no lookup and no warning.
            if (String.IsNullOrEmpty(dicomBodyPart))
            {
                return AnatomicalRegion.NotDetermined;
            }

            // Split with no arguments splits on whitespace and keeps empty entries. Two adjacent
            // spaces therefore yield an empty term that is not a key and is logged as unexpected.
            string[] bodyParts = dicomBodyPart.Split();

            for (int i = 0; i < bodyParts.Length; i++)
            {
                string bodyPart = bodyParts[i];

                if (_bodyPartToAnatomicalRegion.ContainsKey(bodyPart))
                {
                    AnatomicalRegion region = _bodyPartToAnatomicalRegion[bodyPart];
                    // The first term with a determined region sets the result. Terms mapped to
                    // NotDetermined before it leave the result unchanged.
                    if (anatomicalRegion == AnatomicalRegion.NotDetermined)
                    {
                        anatomicalRegion = region;
                    }
                    else
                    {
                        // A later NotDetermined term neither changes nor clears a region that is
                        // already set; only a different determined region overrides it.
                        if (region != AnatomicalRegion.NotDetermined
                                && region != anatomicalRegion)
                        {
                            anatomicalRegion = AnatomicalRegion.NotDetermined;
                            break;
                        }
                    }
                }
                else
                {
                    // Unknown terms do not affect the result and only produce a warning. The
                    // warning reads _study.Id, so _study must be set.
                    _log.WarnFormat("Unexpected value for Body part (Tag [0x0018, 0x0015]) in sequence property: {0}. StudyId = {1}",
                        dicomBodyPart, _study.Id);
                }
            }

            return anatomicalRegion;
        }

        /// <summary>
        /// Fills both static tables once. The null check on the first table alone decides whether
        /// to run, because both tables are created together. Keys are upper case and matched
        /// exactly.
        /// </summary>
        private static void InitSegmentationDictionaries()
        {
            if (_segmentationBodyRegionToAnatomicalRegion == null)
            {
                _segmentationBodyRegionToAnatomicalRegion = new Dictionary<string, AnatomicalRegion>();
                _bodyPartToAnatomicalRegion = new Dictionary<string, AnatomicalRegion>();

                // Segmentation region names. Some map to NotDetermined instead of being left out,
                // so they have a defined value rather than a missing key.
                _segmentationBodyRegionToAnatomicalRegion["ABDOMEN"] = AnatomicalRegion.Abdomen;
                _segmentationBodyRegionToAnatomicalRegion["ALL"] = AnatomicalRegion.NotDetermined;
                _segmentationBodyRegionToAnatomicalRegion["HEADANDNECK"] = AnatomicalRegion.NotDetermined;
                _segmentationBodyRegionToAnatomicalRegion["THIGHS"] = AnatomicalRegion.Lower;
                _segmentationBodyRegionToAnatomicalRegion["THORAX"] = AnatomicalRegion.Upper;

                // Body part terms accepted by MapDicomBodyPartToAnatomicalRegion. A term mapped to
                // NotDetermined is recognised, so no warning is logged, but it leaves the combined
                // region unchanged.
                _bodyPartToAnatomicalRegion["SSPINE"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["CLAVICLE"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["BREAST"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["HIP"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["SHOULDER"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["ELBOW"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["KNEE"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["ANKLE"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["HAND"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FOOT"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["EXTREMITY"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["LEG"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["ARM"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["JAW"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ABDOMEN"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["ANKLE-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ANKLE-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ANKLES"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["AORTA"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["ARM-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ARM-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ARMS"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["BLADDER"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["BRAIN"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["BREAST-L"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["BREAST-R"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["BREASTS"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["CALCANEI"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["CALCANEUS-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["CALCANEUS-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["CAROTID"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["CHEST"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["CLAVICLE-L"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["CLAVICLE-R"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["CLAVICLES"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["COCCYX"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["COLON"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["CSPINE"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ELBOW-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ELBOW-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ELBOWS"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["EMBRYO"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FACE"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FACIAL-BONES"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FEET"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FEMUR-L"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["FEMUR-R"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["FEMURA"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["FOOT-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FOOT-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FOREARM-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FOREARM-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["FOREARMS"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["GALLBLADDER"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["HAND-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["HAND-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["HANDS"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["HEAD"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["HEART"] = AnatomicalRegion.Upper;
                // The sided and plural hip terms map to Lower while plain HIP maps to Abdomen, so
                // the result depends on the exact term in the tag.
                _bodyPartToAnatomicalRegion["HIP-L"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["HIP-R"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["HIPS"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["HUMERI"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["HUMERUS-L"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["HUMERUS-R"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["KIDNEY-L"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["KIDNEY-R"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["KIDNEYS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["KNEE-L"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["KNEE-R"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["KNEES"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["LEG-L"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["LEG-R"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["LEGS"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["LIVER"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["LSPINE"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["MANDIBLE"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["MASTOID-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["MASTOID-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["MASTOIDS"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["MAXILLA-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["MAXILLA-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["NECK"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["NOSE"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ORBIT-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ORBIT-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["ORBITS"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["OVARIES"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["OVARY-L"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["OVARY-R"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["PANCREAS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["PATELLA-L"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["PATELLA-R"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["PATELLAS"] = AnatomicalRegion.Lower;
                _bodyPartToAnatomicalRegion["PELVIS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["PENIS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["PREGNANCY"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["PREGNANCY-1"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["PREGNANCY-2/3"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["QUADRUPLETS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["QUINTUPLETS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["RIBS"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["RIBS-L"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["RIBS-R"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["SACRUM"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["SCAPULA-L"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["SCAPULA-R"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["SCAPULAS"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["SCROTUM"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["SHOULDER-L"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["SHOULDER-R"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["SHOULDERS"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["SI-JOINTS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["SINUSES"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["SKULL"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["SMALL-INTESTINE"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["SPINE"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["SPLEEN"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["STERNUM"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["STOMACH"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["TESTES"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["TESTIS-L"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["TESTIS-R"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["THORAX"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["THYROID-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["THYROID-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["TM-JOINT-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["TM-JOINT-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["TM-JOINTS"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["TOES-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["TOES-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["TRIPLETS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["TSPINE"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["TWINS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["UTERUS"] = AnatomicalRegion.Abdomen;
                _bodyPartToAnatomicalRegion["WRIST-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["WRIST-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["WRISTS"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["Z-ARCH-L"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["Z-ARCH-R"] = AnatomicalRegion.NotDetermined;
                _bodyPartToAnatomicalRegion["LUNG"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["LUNGS"] = AnatomicalRegion.Upper;
                _bodyPartToAnatomicalRegion["COW"] = AnatomicalRegion.NotDetermined;
            }
        }

        protected void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Uses this sequence as the event sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This method updates the information for the Sequence event.
        /// This event is raised whenever the status of the sequence is
        /// updated. It is possible for the status of the sequence to be
        /// updated in the native code via the COM object, which will in
        /// turn update the status of the sequence.
        /// </summary>
        /// <param name="status">The new status of the sequence</param>
        private void UpdateInformation(SequenceStatus status)
        {
            // The ReentranceCheck is disposed when the block exits, including on the early return.
            // Its VerifyAccess runs before the status is compared or changed.
            using (ReentranceCheck check = new ReentranceCheck(_reentranceGuard))
            {
                check.VerifyAccess();

                // Only update the status if it has changed.
                if (_status == status)
                {
                    return;
                }

                // Assigned before the event is raised, so handlers that read Status see the new
                // value.
                _status = status;

                string propName = "Status";
                raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private void AddFrameOfReference(IFrameOfReference frameOfReference)
        {
            // Keeps the study's frame collection free of duplicates, using that collection's own
            // Contains equality.
            if (!_study.FramesOfReference.Contains(frameOfReference))
            {
                _study.FramesOfReference.Add(frameOfReference);
            }
        }

        private void UpdateModality(Modality modality)
        {
            // The field is set before the event, so handlers see the new value. An unchanged
            // modality raises nothing.
            if (_imageModality != modality)
            {
                _imageModality = modality;
                const string propName = "ImageModality";
                raise_PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion INTERNAL
        #endregion
        #region STATICS
        #region FIELDS
        #endregion
        #region CALLBACKS
        #endregion
        #region MISCELLANEOUS
        #endregion
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases anything; with disposing false the method does
            // nothing.
            if (disposing)
            {
                try
                {
                    // The finally disposes _eventListener even when disposing the sequence handle
                    // throws, and that exception still propagates afterwards.
                    _sequence.Dispose();
                }
                finally
                {
                    _eventListener.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases all resources used by this <see cref="Sequence"/>.
        /// </summary>
        public void Dispose()
        {
            // Calls the disposing overload, then GC.SuppressFinalize so the runtime does not run a
            // finalizer for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
