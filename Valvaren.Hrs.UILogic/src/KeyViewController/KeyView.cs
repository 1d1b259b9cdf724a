/*
 * Tracks one key view of a volume: the annotations placed on it, six Boolean state bits, and an
 * optional derived image stored through the study and a configured DerivedImage service. There are
 * two ways to create one. A new-session view gets a fresh derived image id from the study and is
 * not yet listed in Volume.KeyViews. A view built from an existing image takes that image's
 * identity and is listed at once. The internal handlers OnAddAnnotation, OnRemoveAnnotation,
 * OnReplaceAnnotation and Flag ask DerivedViewPolicy whether to create, update or mark the derived
 * image for deletion. The constructor and Dispose both require the WPF application dispatcher
 * thread. UpdateChit makes bindings redraw the view's entry.
 */
using log4net;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Services;
using Valvaren.Hrs.Services.Implementation;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Text;
using System.Windows;

namespace Valvaren.Hrs.UILogic.KeyViewController
{
    public class KeyView : IKeyView, IDisposable
    {
        /// <summary>
        /// Each constant is a different power of two, used as a single-bit mask into the
        /// BitVector32 _flags, so the six Boolean properties are stored independently in one Int32.
        /// </summary>
        private const Int32 FlaggedIndex = 1;
        private const Int32 MarkedForDeletionIndex = 2;
        private const Int32 CurrentSessionIndex = 4;
        private const Int32 AutomaticFlagIndex = 8;
        private const Int32 HasDerivedImageIndex = 16;
        private const Int32 ActiveIndex = 32;

        /// <summary>
        /// Assigned to ImageId, together with Id = 0, when the study cannot supply a derived image
        /// id.
        /// </summary>
        private static readonly ImageId _InvalidId = new ImageId(0, String.Empty);
        private BitVector32 _flags;
        /// <summary>
        /// Starts with no target, so TryGetImage returns false until OnDerivedImageAvailable
        /// replaces it, which it does only for a current-session view.
        /// </summary>
        private Reference<IImage> _image = new Reference<IImage>(null);
        private static readonly ILog _Log = LogManager.GetLogger(typeof(KeyView));
        private readonly WeakPropertyChangedEventListeners _listeners = new WeakPropertyChangedEventListeners();
        /// <summary>
        /// Captured from the first annotation added through a VR view context and reused for every
        /// later 2D annotation sent to the study.
        /// </summary>
        private Matrix44 secondaryCaptureTransform_;
        private Boolean hasSecondaryCaptureTransform_;
        /// <summary>
        /// Remembers the point-annotation decision of the last OnAddAnnotation that reached the
        /// study, so OnReplaceAnnotation can send the same value.
        /// </summary>
        private Boolean pointAnnotation_;
        /// <summary>
        /// Kept so the listener can be removed from the previous image when OnDerivedImageAvailable
        /// receives a newer one.
        /// </summary>
        private EventHandler<PropertyChangedEventArgs> _imageChangedHandler;

        /// <summary>
        /// New-session view: the study allocates its derived image id and number, and the number
        /// becomes the description text. It stays inactive and out of Volume.KeyViews until the
        /// first annotation or a Flag call.
        /// </summary>
        internal KeyView(IKeyViewState keyViewState, IVolume3d volume)
          : this(keyViewState, volume, true)
        {
            GetNewDerivedImageId();
            Description = Id.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Wraps an image that already exists. CurrentSession is false, so OnDerivedImageAvailable
        /// only reads the ViewLabel. Active is set after that call, so the label update does not
        /// try UpdateChit before the view is added to Volume.KeyViews.
        /// </summary>
        internal KeyView(IKeyViewState keyViewState, IVolume3d volume, IImage image)
          : this(keyViewState, volume, false)
        {
            ImageId = image.Id;
            Id = image.ImageNumber;
            OnDerivedImageAvailable(image);
            Active = true;
            Volume.KeyViews.Add(this);
        }

        /// <summary>
        /// Dispose(false) does no work, so finalization alone never detaches the view from its
        /// volume.
        /// </summary>
        ~KeyView()
        {
            Dispose(false);
        }

        /// <summary>
        /// VerifyAccess throws unless called on the application dispatcher thread. Every flag is
        /// then set explicitly so the state does not depend on the default bit vector.
        /// </summary>
        private KeyView(IKeyViewState keyViewState, IVolume3d volume, Boolean currentSession)
        {
            Application.Current.Dispatcher.VerifyAccess();
            Volume = volume;
            KeyViewState = keyViewState;

            Annotations = new Collection<Annotation>();
            OrphanIds = new Collection<ImageId>();
            CurrentSession = currentSession;
            Active = false;
            HasLiveDerivedImage = false;
            MarkedForDeletion = false;
            Flagged = false;
            AutomaticFlag = false;
        }

        public Boolean Flagged
        {
            get { return _flags[FlaggedIndex]; }
            // The image is updated only when the value really changes (XOR) and the view belongs
            // to the current session. For example, false to true with a loaded image calls
            // FlagImage(true), while true to true does nothing. If FlagImage fails, this only logs
            // it and the local flag still takes the new value.
            private set
            {
                Boolean hadValue = _flags[FlaggedIndex];
                _flags[FlaggedIndex] = value;

                if ((hadValue ^ value) && CurrentSession)
                {
                    IImage image;
                    if (TryGetImage(out image))
                    {
                        if (!image.FlagImage(value))
                        {
                            _Log.ErrorFormat("Failed to flag image. Id: {0}", ImageId);
                        }
                    }
                }
            }
        }
        public Int32 Id { get; private set; }
        public String Description { get; private set; }
        public ImageId ImageId { get; private set; }
        public IKeyViewState KeyViewState { get; private set; }
        public Collection<Annotation> Annotations { get; private set; }
        public IVolume3d Volume { get; private set; }

        public Boolean MarkedForDeletion
        {
            get { return _flags[MarkedForDeletionIndex]; }
            private set { _flags[MarkedForDeletionIndex] = value; }
        }

        public Boolean CurrentSession
        {
            get { return _flags[CurrentSessionIndex]; }
            private set { _flags[CurrentSessionIndex] = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag")]
        public Boolean AutomaticFlag
        {
            get { return _flags[AutomaticFlagIndex]; }
            private set { _flags[AutomaticFlagIndex] = value; }
        }

        public Boolean HasLiveDerivedImage
        {
            get { return _flags[HasDerivedImageIndex]; }
            private set { _flags[HasDerivedImageIndex] = value; }
        }

        public Boolean Active
        {
            get { return _flags[ActiveIndex]; }
            private set { _flags[ActiveIndex] = value; }
        }

        public Collection<ImageId> OrphanIds { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private IStudy Study => Volume.Sequence.Study;

        /// <summary>
        /// Asks the study every time it is read. On failure it logs the error and still returns
        /// whatever uid the study wrote to the out value.
        /// </summary>
        private String DerivedSeriesUid
        {
            get
            {
                String uid;
                Int32 num;

                if (!Study.TryGetDerivedSeriesId(out uid, out num, false))
                {
                    _Log.Error("Dicom Error: Can't get Derived Series Id");
                }
                return uid;
            }
        }

        /// <summary>
        /// On success, ImageId wraps the study's uid with 0 as its first argument and Id takes the
        /// returned number. On failure, both fall back to the invalid values.
        /// </summary>
        private void GetNewDerivedImageId()
        {
            String uid;
            Int32 num;

            if (!Study.TryGetDerivedImageId(out uid, out num))
            {
                _Log.Error("Dicom Error: Can't get Derived Image Id");
                ImageId = _InvalidId;
                Id = 0;
                return;
            }
            ImageId = new ImageId(0, uid);
            Id = num;
        }

        private Boolean TryGetImage(out IImage image)
        {
            image = _image.RefersTo;
            return null != image;
        }

        /// <summary>
        /// When the view is marked for deletion, this reverses the deletion instead of building a
        /// new image. Otherwise it serializes KeyViewState into a Payload and needs two things: a
        /// view host for the context whose Visual can provide DICOM image data, and exactly one
        /// endpoint on the configured DerivedImage service. If either is missing, it logs and
        /// returns with no state changed.
        /// </summary>
        private void AddImage(IViewContext viewContext)
        {
            if (MarkedForDeletion)
            {
                UndeleteKeyView();
            }
            else
            {
                KeyViewSerializer viewSerializer = new KeyViewSerializer();
                Payload dicomImageViewData = new Payload(Volume,
                           viewSerializer.Serialize(KeyViewState),
                           ImageId, Id);

                // Only the first host registered for this view context is considered.
                IPresenterViewHost host = RootListener.GetRootListener().GetViewHostsByViewContext(viewContext).FirstOrDefault();
                if ((null == host) || !(host.Visual is IDicomImageDataProvider))
                {
                    _Log.Error("Failed to find image source, can not save derived image");
                    return;
                }

                var imageSource = (host.Visual as IDicomImageDataProvider);

                //now get the derived image endpoint. If there isn't one, don't bother to save the image
                ServicesSection servicesSection = ConfigurationManager.GetSection("system.serviceModel/services") as ServicesSection;
                ServiceElementCollection serviceElementCollection = servicesSection.Services;
                var ServiceQuery = from ServiceElement service in serviceElementCollection
                                   where service.Name == typeof(DerivedImage).ToString()
                                   select service;
                // SingleOrDefault gives null when no service has the name and throws if several
                // share it.
                ServiceElement derivedImageService = ServiceQuery.SingleOrDefault();
                if (null == derivedImageService)
                {
                    _Log.Error("Failed to find DerivedImage service, can not save derived image");
                    return;
                }
                else if (derivedImageService.Endpoints.Count != 1)
                {
                    _Log.ErrorFormat("Found DerivedImage service, but it has {0} endpoints, not 1 as expected, can not save derived image", derivedImageService.Endpoints.Count);
                    return;
                }
                else
                {
                    ServiceEndpointElement endPointElement = derivedImageService.Endpoints[0];
                    // The image counts as live before the request is made and is reset only if
                    // PrepareViewDataForImageCreation returns false. The payload carries the
                    // current Flagged value, so callers set flags before calling AddImage.
                    HasLiveDerivedImage = true;
                    dicomImageViewData.Flag = Flagged;

                    _Log.InfoFormat("Calling PrepareViewDataForImageCreation, {0}", ImageId);

                    if (!imageSource.PrepareViewDataForImageCreation(dicomImageViewData,
                        EndpointAddress10.FromEndpointAddress(new EndpointAddress(endPointElement.Address))))
                    {
                        HasLiveDerivedImage = false;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless a live image exists. The local state changes to deleted even when
        /// the image is not loaded or marking it fails.
        /// </summary>
        private void DeleteDerivedImage()
        {
            if (HasLiveDerivedImage)
            {
                IImage image = null;

                if (TryGetImage(out image))
                {
                    if (!image.MarkImageForDeletion(true))
                    {
                        _Log.ErrorFormat("Dicom Error: Failed to mark image for deletion. Id: {0}", ImageId);
                    }
                }
                MarkedForDeletion = true;
                HasLiveDerivedImage = false;
            }
        }

        /// <summary>
        /// With a loaded image, it clears the image's deletion mark and its annotations' deletion
        /// marks. Without one, it records ImageId in OrphanIds. Either way the view becomes live
        /// again.
        /// </summary>
        private void UndeleteKeyView()
        {
            IImage image = null;

            if (TryGetImage(out image))
            {
                if (!image.MarkImageForDeletion(false))
                {
                    _Log.ErrorFormat("Dicom Error: Failed to mark image for un-deletion. Id: {0}", ImageId);
                }
                OnUndeleteImage();
            }
            else
            {
                OrphanIds.Add(ImageId);
                _Log.InfoFormat("Requested undelete of image {0} which was unavailable. Image will be deleted if loaded.", ImageId);
            }

            HasLiveDerivedImage = true;
            MarkedForDeletion = false;
        }

        /// <summary>
        /// Only annotations of this view that still exist in Volume.Annotations and are currently
        /// marked get replaced. Each is replaced by the copy that MarkAnnotationForDeletion returns
        /// with the mark cleared.
        /// </summary>
        private void OnUndeleteImage()
        {
            //unmark the annotations for deletion
            foreach (Annotation annotationToDelete in Annotations)
            {
                if (Volume.Annotations.ContainsKey(annotationToDelete.Id)
                    && Volume.Annotations[annotationToDelete.Id].IsMarkedForDeletion)
                {
                    Volume.Annotations[annotationToDelete.Id] = Annotation.MarkAnnotationForDeletion(Volume.Annotations[annotationToDelete.Id], false);
                }
            }
        }

        /// <summary>
        /// Activates the view if needed and records the annotation before asking the policy. This
        /// lets ShouldAddImage and ShouldAddAnnotation see the new annotation.
        /// </summary>
        internal void OnAddAnnotation(Annotation annotation, IViewContext viewContext)
        {
            if (!Active)
            {
                Volume.KeyViews.Add(this);
                Active = true;
            }
            Annotations.Add(annotation);

            IViewContextVR vrViewContext = viewContext as IViewContextVR;
            if (!(null == vrViewContext) && !hasSecondaryCaptureTransform_)
            {
                hasSecondaryCaptureTransform_ = true;
                secondaryCaptureTransform_ = vrViewContext.PatientToSecondaryCaptureTransform.Value;
            }

            if (DerivedViewPolicy.ShouldAddImage(this))
            {
                // Auto-flagging happens before AddImage so the payload is built with Flagged
                // already true.
                if (ApplicationSettings.Instance.AutoFlag)
                {
                    AutomaticFlag = true;
                    Flagged = true;
                    UpdateChit();
                }
                AddImage(viewContext);
            }
            if (DerivedViewPolicy.ShouldAddAnnotation(annotation, this))
            {
                // An annotation is a point annotation only in an MPR context whose slab thickness
                // is set and exactly 0. A 0 mm slab gives true, a 5 mm slab gives false, and a
                // non-MPR context or an unset thickness gives false.
                Boolean pointAnnotation = false;
                IViewContextMpr mprViewContext = viewContext as IViewContextMpr;
                if (null != mprViewContext && null != mprViewContext.SlabThicknessMm)
                {
                    pointAnnotation = mprViewContext.SlabThicknessMm.Value == 0;
                }
                pointAnnotation_ = pointAnnotation;
                Study.Add2DAnnotation(annotation, ImageId.SopInstanceUid, DerivedSeriesUid, pointAnnotation, secondaryCaptureTransform_);

                // Skipped when the image step above already auto-flagged the view, so UpdateChit
                // is not repeated.
                if (!AutomaticFlag)
                {
                    if (ApplicationSettings.Instance.AutoFlag)
                    {
                        AutomaticFlag = true;
                        Flagged = true;
                        UpdateChit();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the stored annotation by Id rather than by reference, so a different instance with
        /// the same Id still removes it.
        /// </summary>
        internal void OnRemoveAnnotation(Annotation annotation)
        {
            Annotation annotationToRemove = Annotations.FirstOrDefault(an => an.Id.Equals(annotation.Id));

            if (null != annotationToRemove)
            {
                Annotations.Remove(annotationToRemove);
                if (DerivedViewPolicy.ShouldRemoveAnnotation(annotationToRemove, this))
                {
                    Study.Remove2DAnnotation(annotationToRemove,
                        ImageId.SopInstanceUid, DerivedSeriesUid);
                }
            }
            if (CurrentSession)
            {
                // In the current session the view is retired only when it is unflagged or flagged
                // only automatically, and no annotations remain. For example, removing the last
                // annotation of an auto-flagged view drops it from Volume.KeyViews and clears
                // Flagged, which also unflags the image. A view flagged by hand stays active.
                if (!Flagged || (Flagged && AutomaticFlag))
                {
                    //we want to not have an active image anymore IF we have the last image and it was automatically flagged.
                    if (Annotations.Count == 0)
                    {
                        Volume.KeyViews.Remove(this);
                        Active = false;
                        Flagged = false;
                    }
                }
            }
            if (DerivedViewPolicy.ShouldDeleteImage(this))
            {
                DeleteDerivedImage();
            }
        }

        /// <summary>
        /// Uses the pointAnnotation_ and transform recorded by earlier additions rather than
        /// recomputing them from a view context.
        /// </summary>
        internal void OnReplaceAnnotation(Annotation oldAnnotation, Annotation newAnnotation)
        {
            Annotations.Remove(oldAnnotation);
            Annotations.Add(newAnnotation);

            if (DerivedViewPolicy.ShouldAddAnnotation(newAnnotation, this))
            {
                Study.Add2DAnnotation(newAnnotation, ImageId.SopInstanceUid, DerivedSeriesUid,pointAnnotation_,secondaryCaptureTransform_);
            }
        }

        /// <summary>
        /// In the current session, the weak listener moves from the previous image to the new one
        /// and the reference is replaced. The ViewLabel attribute, when present, becomes the
        /// description, and the chit is refreshed only for an active view.
        /// </summary>
        internal void OnDerivedImageAvailable(IImage image)
        {
            if (CurrentSession)
            {
                if (null != _imageChangedHandler)
                {
                    _listeners.RemoveListener(_image.RefersTo, _imageChangedHandler);
                }
                _image = new Reference<IImage>(image);

                _imageChangedHandler = new EventHandler<PropertyChangedEventArgs>(Image_PropertyChanged);
                _listeners.AddListener(image, _imageChangedHandler);
            }

            Byte[] bytes;
            if(image.TryGetDicomAttribute(DicomAttributeType.ViewLabel, out bytes))
            {
                Description = LocalizeDerivedImageNameText(bytes);

                if (Active)
                {
                    UpdateChit();
                }
            }
        }

        /// <summary>
        /// Decodes the bytes as ASCII and replaces only the first pattern found, in the order
        /// shown, wherever that pattern occurs. The combined oblique patterns are tested first so
        /// they get both abbreviations. For example, "COR OBL 3" becomes the coronal abbreviation,
        /// a space, the oblique abbreviation, and " 3". Text with no known pattern is returned
        /// unchanged.
        /// </summary>
        internal String LocalizeDerivedImageNameText(Byte[] value)
        {
            String description = Encoding.ASCII.GetString(value);

            if (description.Contains("AX OBL")) { return description.Replace("AX OBL", Localized._axialAbbrName + " " + Localized._obliqueAbbrName); }
            else if(description.Contains("COR OBL")) { return description.Replace("COR OBL", Localized._coronalAbbrName + " " + Localized._obliqueAbbrName); }
            else if(description.Contains("SAG OBL")) { return description.Replace("SAG OBL", Localized._sagittalAbbrName + " " + Localized._obliqueAbbrName); }
            else if (description.Contains("OBL")) { return description.Replace("OBL", Localized._obliqueAbbrName); }
            else if (description.Contains("AX")) { return description.Replace("AX", Localized._axialAbbrName); }
            else if (description.Contains("COR")) { return description.Replace("COR", Localized._coronalAbbrName); }
            else if (description.Contains("SAG")) { return description.Replace("SAG", Localized._sagittalAbbrName); }

            return description;
        }

        /// <summary>
        /// Toggles the flag. When unflagging, the policy decides whether the view is removed and
        /// its image deleted, or only redrawn. When flagging, the flag becomes manual, the view is
        /// activated or redrawn, and an image is added if the policy asks for one.
        /// </summary>
        internal void Flag(IViewContext viewContext)
        {
            if (Flagged)
            {
                Flagged = false;

                if (DerivedViewPolicy.ShouldDeleteImage(this))
                {
                    Volume.KeyViews.Remove(this);
                    Active = false;
                    DeleteDerivedImage();
                }
                else
                {
                    UpdateChit();
                }
            }
            else
            {
                Flagged = true;
                AutomaticFlag = false;

                if (!Active)
                {
                    // Adding to Volume.KeyViews raises its own change notification, so UpdateChit
                    // is needed only in the already-active branch.
                    Volume.KeyViews.Add(this);
                    Active = true;
                }
                else
                {
                    UpdateChit();
                }

                if (DerivedViewPolicy.ShouldAddImage(this))
                {
                    AddImage(viewContext);
                }
            }
        }

        /// <summary>
        /// Mirrors only the image's MarkedForDeletion property into both local flags. Other
        /// property changes are ignored.
        /// </summary>
        private void Image_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            IImage image = sender as IImage;
            if (null != image)
            {
                switch (e.PropertyName)
                {
                    case "MarkedForDeletion":
                        MarkedForDeletion = image.MarkedForDeletion;
                        HasLiveDerivedImage = !image.MarkedForDeletion;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// IndexOf gives -1 when the view is not in Volume.KeyViews, and then nothing is raised.
        /// </summary>
        private void UpdateChit()
        {
            int index = Volume.KeyViews.IndexOf(this);

            if (index >= 0)
            {
                // NotifyCollectionChanged.Remove + NotifyCollectionChanged.Add not sufficient to cause binding
                // to know to redraw, so force it to do so with a replace.
                Volume.KeyViews[index] = this;
            }
        }

        /// <summary>
        /// Only the disposing path does work: it checks the dispatcher thread, removes the view
        /// from Volume.KeyViews and clears its references. After that, any member that reaches
        /// Volume or Study can no longer be used.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                Application.Current.Dispatcher.VerifyAccess();
                Volume.KeyViews.Remove(this);
                Volume = null;
                KeyViewState = null;
                Annotations = null;
                OrphanIds = null;
            }
        }

    }
}
