/*
 * Loads the images of one volume of one study in the background and reports each loaded image
 * through an IImageProviderCallback. Load queues id lists on a serial queue whose first entry,
 * queued by the constructor, runs on the UI thread to build tracked view-context state. Each load
 * requests a thinned subset of slices first, as previews, and the remaining slices afterwards,
 * through two ImageLoader instances bound to two ImageCollections. Relevance and point-of-interest
 * changes from the views become loader priorities and target indices on two further queues. Nearly
 * every step takes _lock and checks Operational first, so after Stop or Dispose pending work does
 * nothing.
 */
namespace Valvaren.Hrs.Services.Implementation {
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Threading;
  using System.Windows;
  using System.Windows.Threading;

  using log4net;
  using Valvaren.Hrs.Configuration;
  using Valvaren.Hrs.DomainObjects;
  using Valvaren.Hrs.DomainObjects.Dicom;
  using Valvaren.Hrs.Input;
  using Valvaren.Hrs.LinqTracking;
  using Valvaren.Hrs.PresentationModel;
  using Valvaren.Hrs.Services.ImageProvider;
  using M = DomainObjects;
  using P = PresentationModel;
  using R = Services.ImageProvider;
  using ImageSetDefinition = Services.Client.ImageSetDefinition;
  using Action = System.Action;

  /// <summary>
  /// This class wraps the ImageProvider class logic providing threading support to load images
  /// and update their loading status (enable/disable)
  /// </summary>
  public sealed class AsynchronousRequestProcessor : IDisposable {
    #region PRIVATE CONSTANTS
    private const string LoggerId = "AsynchronousProcessor";
    /// <summary>
    /// Keeps only the lowest eight bits of each relevance level when the levels are packed into a
    /// loader priority.
    /// </summary>
    private const byte _relevanceMask = 0xff;
    #endregion

    #region PRIVATE CONSTANT FIELDS
    private readonly IImageProviderCallback _callback;
    private readonly long _studyId;
    private readonly Guid _volumeId;
    /// <summary>
    /// Created with AllInOrder, so InitializeLoaderTask and every LoadImagesTask run one after
    /// another in the order queued.
    /// </summary>
    private readonly BackgroundWorkerQueue _loadingQueue = new BackgroundWorkerQueue(ExecutionMode.AllInOrder);
    /// <summary>
    /// Priority and location updates have their own queues, created with OnlyLast, so they are not
    /// queued behind loads; they still wait on _lock while a load holds it.
    /// </summary>
    private readonly BackgroundWorkerQueue _priorityUpdateQueue = new BackgroundWorkerQueue(ExecutionMode.OnlyLast);
    private readonly BackgroundWorkerQueue _locationUpdateQueue = new BackgroundWorkerQueue(ExecutionMode.OnlyLast);
    #endregion
    /// <summary>
    /// Images requested in the first pass: a preview version, or the full image when no preview
    /// exists.
    /// </summary>
    private readonly ImageCollection _previewImages = new ImageCollection();
    /// <summary>
    /// Full-resolution images for the second pass; each loader is bound to one of these two
    /// collections in the constructor.
    /// </summary>
    private readonly ImageCollection _finalImages = new ImageCollection();
    private readonly R.ImageLoader _previewLoader;
    private readonly R.ImageLoader _finalLoader;

    #region PRIVATE FIELDS (THREADING AFFINITY REQUIRED)
    /// <summary>
    /// Set only by InitializeMembersThatHaveThreadAffinity on the UI thread; these are tracked
    /// queries and states built from the root's view contexts.
    /// </summary>
    private IEnumerable<IContextCommon> _relevantViewContexts;
    private IEnumerable<IContextCommon> _viewContextsShowingTargetVolume;
    private IEnumerable<P.Relevance> _relevanceSet;
    private IReadOnlyState<Vector3> _pointOfInterest;
    private IReadOnlyState<IVolume3d> _volumeOfInterest;
    private IReadOnlyState<Guid> _targetStudyContextId;
    private ReadWriteState<IViewContext> _targetViewContext;
    /// <summary>
    /// Written by the UI thread and read by UpdatePointOfInterestTask, both under
    /// _priorityStatusLock.
    /// </summary>
    private double _locationAlongNormal;
    /// <summary>
    /// Highest relevance last pushed to the loaders; UpdateRelevance compares against it to skip
    /// redundant priority updates.
    /// </summary>
    private Relevance _currentRelevance = Relevance.None;
    /// <summary>
    /// Fixed at construction from two settings; when false, UpdateMgROI returns at once.
    /// </summary>
    private bool _updateMgRoi;
    #endregion

    #region AUXILIARY CLASSES
    private LockedImagesManager _lockedImagesManager;
    private LockedImagesManager _lockedPreviewImagesManager;
    /// <summary>
    /// Tracks which images are still pending and feeds both the all-loaded log message and
    /// UpdateMgROI.
    /// </summary>
    private FullImagesToLoad _imagesToLoad;
    /// <summary>
    /// Last compression reported through the callback for each image, so
    /// imageCompressionPropertyChanged resends an image only when its compression really changed.
    /// </summary>
    private Dictionary<ImageId, CompressionInfo?> _imageCompression;
    #endregion

    #region PRIVATE FIELDS
    private WeakCollectionChangedEventListeners _collectionListeners;
    private EventHandler<NotifyCollectionChangedEventArgs> _sequencesChangedHandler;
    private bool _disposed;
    private bool _stopping;
    /// <summary>
    /// Guards all loading state and is held for a whole LoadImagesTask; image handlers and the
    /// priority and location tasks all take it. Monitor is re-entrant, so the direct handler calls
    /// made inside LoadImagesTask can take it again.
    /// </summary>
    private object _lock = new object();
    private readonly object _priorityStatusLock = new object();
    private readonly ILog _logger;

    // For log purposes
    private static long IdCounter;
    /// <summary>
    /// Per-instance number taken from the shared counter with an atomic increment, so instances can
    /// be told apart in the log.
    /// </summary>
    private readonly long Id;
    #endregion

    #region CONSTRUCTORS
    public AsynchronousRequestProcessor(
      IImageProviderCallback callback,
      long studyId,
      Guid volumeId) {
      _logger = LogManager.GetLogger(LoggerId);
      Id = Interlocked.Increment(ref IdCounter);
      _previewLoader = new R.ImageLoader(_previewImages);
      _finalLoader = new R.ImageLoader(_finalImages);
      _callback = callback;
      _studyId = studyId;
      _volumeId = volumeId;
      _targetViewContext = new ReadWriteState<IViewContext>();
      _lockedImagesManager = new LockedImagesManager();
      _lockedPreviewImagesManager = new LockedImagesManager();
      _imagesToLoad = new FullImagesToLoad();
      _imageCompression = new Dictionary<ImageId, CompressionInfo?>();
      // threading affinity because of emptyStudyContext confrontation against receiving studycontext in UpdateRelevance()
      _loadingQueue.AddBackgroudTask(InitializeLoaderTask, null);
      // update _updateMgRoi value
      _updateMgRoi = ContextApplication.Instance.EnableZoomToFitAnatomy.Value && ApplicationSettings.Instance.RefreshZTFAVolumeComplete;
    }
    #endregion

    #region PUBLIC INTERFACE
    /// <summary>
    /// Does nothing after Stop or Dispose. One instance serves exactly one volume, so a definition
    /// with another sequence or study id is rejected; the id list is passed on as is and
    /// LoadImagesTask casts it to List&lt;ImageId&gt;.
    /// </summary>
    public void Load(ImageSetDefinition imageSet) {
      if (this.Operational == true) {
        if ((imageSet.SequenceId != _volumeId) || (imageSet.StudyId != _studyId)) {
          throw new ArgumentException("Can not load images belonging to more than one volume.");
        }
        // Queued behind InitializeLoaderTask and earlier loads, so the thread-affine members exist
        // before any image is requested.
        _loadingQueue.AddBackgroudTask(LoadImagesTask, imageSet.ImageIds);
      }
    }
    #endregion

    /// <summary>
    /// INITIALIZER METHODS SECTION
    /// </summary>

    #region INITIALIZERS
    private IReadOnlyState<bool> FilerViewContext(IContextCommon viewContext) {
      // Yields a tracked boolean that holds while the view context shows this volume, comparing
      // its volume id with _volumeId in string form; it serves as the predicate of the tracked
      // Where below.
      return StateTracking.Track(
        this,
        viewContext,
        (arp, vc) => vc.Volume3d.Value.Id == arp._volumeId.ToString()
                );
    }

    /// <summary>
    /// Needs to be called in the UI thread (because of weird behavior created if a non-UI is used) to avoid threading problems
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    private void InitializeMembersThatHaveThreadAffinity() {
      if (!Operational) {
        return;
      }
      // Keeps only the root's view contexts that implement IContextCommon.
      this._relevantViewContexts = Root.GetRoot().ViewContexts
                                    .Where(viewContext => viewContext is IContextCommon)
                                    .Select(viewContext => (IContextCommon)viewContext);
      // begin referencing

      this._viewContextsShowingTargetVolume = _relevantViewContexts.Where(FilerViewContext);
      // Projects each matching view's relevance; the cast below requires this tracked result to
      // implement INotifyCollectionChanged, and each change it reports reruns UpdateRelevance.
      this._relevanceSet = _viewContextsShowingTargetVolume.Select(viewContext => ((IViewContext)viewContext).Relevance.Value);
      // Relevance_Changed begins listening to the collectionChanged
      ((INotifyCollectionChanged)_relevanceSet).CollectionChanged += this.Relevance_Changed;
      // These three states follow whatever _targetViewContext holds, so UpdateRelevance only swaps
      // the target and the study context id, volume and point of interest follow it.
      this._targetStudyContextId = StateTracking.Track(
          this,
          local => (local._targetViewContext.Value as ViewContext).DisplayArea.Stage.DisplayProtocol.StudyContext.Id
                                       );
      this._volumeOfInterest = StateTracking.Track(
        this,
        local => (local._targetViewContext.Value as IContextCommon).Volume3d.Value
                                 );
      // Only the point of interest is subscribed to; the volume is read on demand in
      // PointOfInterest_Changed.
      this._pointOfInterest = StateTracking.Track(
        this,
        local => (local._targetViewContext.Value as IContext3d).PointOfInterest.Value
                                   );
      ((INotifyPropertyChanged)_pointOfInterest).PropertyChanged += PointOfInterest_Changed;
      // sequence listening
      _collectionListeners = new WeakCollectionChangedEventListeners();
      // Handler for the study's sequence collection; a Reset there stops and disposes this
      // processor.
      _sequencesChangedHandler = new EventHandler<NotifyCollectionChangedEventArgs>(this.Sequences_CollectionChanged);
      M.Study study = M.Study.FromId(this._studyId);
      if ((study != null) && (study.Sequences != null)) {
        _collectionListeners.AddListener(study.Sequences, _sequencesChangedHandler);
      }
      // Runs once here so the loaders receive an initial priority without waiting for a relevance
      // change.
      UpdateRelevance();
    }

    /// <summary>
    /// Picks, among views showing this volume, the one with the highest relevance; the first view
    /// is always taken and ties keep the earlier view. Example: relevances A=2, B=5, C=5 in that
    /// order select B. With no such view the target becomes null and the level None.
    /// </summary>
    private void UpdateRelevance() {
      if (!Operational) {
        return;
      }
      // calculate maximun relevance
      Relevance currentHighestRelevance = Relevance.None;
      IViewContext targetViewContext = null;
      foreach (IViewContext viewContext in _viewContextsShowingTargetVolume) {
        if ((currentHighestRelevance.CompareTo(viewContext.Relevance.Value) < 0) || (targetViewContext == null)) {
          currentHighestRelevance = viewContext.Relevance.Value;
          targetViewContext = viewContext;
        }
      }
      // Only a change of level or of target queues a priority update.
      if ((_currentRelevance.CompareTo(currentHighestRelevance) != 0) || (_targetViewContext.Value != targetViewContext)) {
        _currentRelevance = currentHighestRelevance;
        // Set before reading _targetStudyContextId, whose tracked expression reads this target.
        _targetViewContext.Value = targetViewContext;
        bool isPointedAt = (targetViewContext != null) ? targetViewContext.IsPointedAt.Value : false;
        // A null target gives isPointedAt false; UpdatePriorityTask ignores any priority whose
        // study context id is Guid.Empty.
        LoadingPriority priority = new LoadingPriority(currentHighestRelevance, _targetStudyContextId.Value, isPointedAt);
        _priorityUpdateQueue.AddBackgroudTask(UpdatePriorityTask, priority);
      }
    }
    #endregion

    /// <summary>
    /// EVENT LISTENERS SECTION
    /// </summary>
    #region EVENT LISTENERS
    private void PointOfInterest_Changed(object sender, PropertyChangedEventArgs e) {
      // Ignored while no volume of interest is known.
      if ((Operational) && (_volumeOfInterest.Value != null)) {
        Vector3 poI = _pointOfInterest.Value;
        // Projects the point onto the acquisition direction, giving a scalar position along the
        // stack that UpdatePointOfInterestTask matches to image positions. Example: point (0,0,12)
        // with direction (0,0,1) gives 12.
        double locationAlongNormal = poI.DotProduct(_volumeOfInterest.Value.AcquisitionDirection);
        bool lockTaken = false;
        try {
          // A separate small lock keeps the UI thread out of _lock. _lock can be held for a whole
          // load, which would block the UI thread.
          Monitor.Enter(_priorityStatusLock, ref lockTaken);
          this._locationAlongNormal = locationAlongNormal;
        } finally {
          if (lockTaken) {
            Monitor.Exit(_priorityStatusLock);
          }
        }
        // The location travels through the field rather than the parameter, so the update uses the
        // newest value when it finally runs.
        this._locationUpdateQueue.AddBackgroudTask(UpdatePointOfInterestTask, null);
      }
    }

    private void Relevance_Changed(object sender, NotifyCollectionChangedEventArgs e) {
      if (Operational) {
        UpdateRelevance();
      }
    }

    private void Sequences_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
      // Only Reset is handled. Stop comes first so a running load breaks at its next check, then
      // Dispose tears down under _lock.
      if (e.Action == NotifyCollectionChangedAction.Reset) {
        this.Stop();
        this.Dispose();
      }
    }
    #endregion

    /// <summary>
    /// IMAGE LOADING AND UPDATING PRIORITIES SECTION
    /// </summary>
    #region IMAGE LOADING AND UPDATING PRIORITIES
    /// <summary>
    /// FIRST PHASE of image loading
    /// </summary>
    private void InitializeLoaderTask(object parameter) {
      bool operational;
      lock (this._lock) {
        operational = Operational;
      }
      if (operational) {
        // Runs synchronously on the UI thread without holding _lock. Because the loading queue is
        // serial, this completes before any LoadImagesTask starts.
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(this.InitializeMembersThatHaveThreadAffinity));
      }
    }

    /// <summary>
    /// SECOND PHASE of image loading
    /// </summary>
    /// <param name="parameter"> List of image ids</param>
    private void LoadImagesTask(object parameter) {
      // Holds _lock for the whole pass, so priority, location and image handlers from other
      // threads wait until it ends.
      lock (this._lock) {
        if (Operational) {
          Stopwatch stopWatch = Stopwatch.StartNew();
          List<ImageId> imagesIds = (List<ImageId>)parameter;
          LogInfo("AsyncReqProc: ({0}) ({1} / {2}) in LoadImagesTask ... with a {3} images set", Id, _studyId, _volumeId, imagesIds.Count);
          R.Study study = R.Study.FromId(this._studyId);
          if (study != null) {
            int currentImageNumber;
            int imagesToLoadAsPreview = 5;
            // Sets how sparse the preview pass is: every Nth image is requested first. Examples: 3
            // ids give 2 (indexes 0 and 2), 200 or 499 give 5, 1200 give 12. One id gives 0 here,
            // which the next line raises to 1.
            imagesToLoadAsPreview = (imagesIds.Count < imagesToLoadAsPreview) ? imagesIds.Count - 1 :
                                    (imagesIds.Count < 500) ? 5 :
                                    imagesIds.Count / 100;
            // Prevents a zero modulus below; an empty list leaves -1, but then the loop has no
            // iterations.
            imagesToLoadAsPreview = (imagesToLoadAsPreview == 0) ? 1 : imagesToLoadAsPreview;
            currentImageNumber = 0;
            List<R.Image> imagesLoadedAsFinal = new List<R.Image>();
            // when forceClosing is true, avoids sending callback calls for loaded images
            bool isForcingClosing = false;

            // validates an image id and gets its corresponding image 
            foreach (ImageId imageId in imagesIds) {
              R.Image image = study.GetImage(imageId);
              // Registers every image as pending a full load before its path is chosen.
              this._imagesToLoad.ToLoad(image.Id, false);

              // Preview slices and corresponding final slices loading
              if ((currentImageNumber % imagesToLoadAsPreview) == 0) {
                // Stop is checked only on preview steps, so a few deferred images may still be
                // added after Stop before the loop breaks.
                if (this.Stopping) {
                  LogInfo("AsyncReqProc: ({0}) LoadImagesTask was aborted...at {1}", Id, DateTime.Now.TimeOfDay.TotalMilliseconds);
                  isForcingClosing = true;
                  break;
                }

                R.Image previewImage = image.GetPreviewImage();
                R.Image imageToLoad = null;
                // Without a preview, the full image itself goes through the preview loader and is
                // also registered as pending on that path; otherwise the full image is locked,
                // added to the final collection and queued for the second pass.
                if (previewImage == null) {
                  imageToLoad = image;
                  this._imagesToLoad.ToLoad(image.Id, true);
                } else {
                  imageToLoad = previewImage;
                  imageToLoad.IsLowResPreview = true;
                  _lockedImagesManager.LockImage(image);
                  _finalImages.AddImage(image);
                  imagesLoadedAsFinal.Add(image);
                }
                // Stays locked until a handler marks it loaded.
                _lockedPreviewImagesManager.LockImage(imageToLoad);
                _previewImages.AddImage(imageToLoad);

                if (imageToLoad != null) {
                  if (this.Stopping) {
                    LogInfo("AsyncReqProc: ({0}) LoadImagesTask was aborted...at {1}", Id, DateTime.Now.TimeOfDay.TotalMilliseconds);
                    isForcingClosing = true;
                    break;
                  }

                  // Subscribed before the direct call below, so a load completing in between still
                  // reaches the handler; its IsImageLoaded check stops a second report.
                  imageToLoad.PropertyChanged += this.previewImage_PropertyChanged;

                  // If the image is already loaded call directly internal callback
                  // If callbacks are performed when it is already mark as loaded in our loading counters the process will
                  // exit earlier and skip running finalImages.
                  this.previewImage_PropertyChanged(imageToLoad, new PropertyChangedEventArgs("PixelBuffer"));
                }
              } else {
                // Slices between preview steps are deferred to the second pass in their original
                // order.
                _lockedImagesManager.LockImage(image);
                _finalImages.AddImage(image);
                imagesLoadedAsFinal.Add(image);
              }
              currentImageNumber++;
            }

            // After a break in the first pass no final image receives a handler, so none of them
            // is reported.
            if (!isForcingClosing) {
              // Once finished the loading of preview images the rest of them are loaded following the preview order.
              foreach (R.Image image in imagesLoadedAsFinal) {
                if (this.Stopping) {
                  LogInfo("AsyncReqProc: ({0}) LoadImagesTask was aborted...at {1}", Id, DateTime.Now.TimeOfDay.TotalMilliseconds);
                  break;
                }
                image.PropertyChanged += this.finalImage_PropertyChanged;

                // If the image is already loaded call directly internal callback
                // If callbacks are performed when it is already mark as loaded in our loading counters the process will
                // exit earlier and skip the loads.
                this.finalImage_PropertyChanged(image, new PropertyChangedEventArgs("PixelBuffer"));
              }
              // Run an update in the images selection order based on the point of interest and current relevance
              _previewLoader.SetTargetIndex(_previewImages.Size / 2, force: true);
              _finalLoader.SetTargetIndex(_finalImages.Size / 2, force: true);
              // Until this update runs, both loaders target the middle index set just above; it
              // waits on _lock until this pass returns and then moves both targets to the slice
              // nearest the point of interest.
              this._locationUpdateQueue.AddBackgroudTask(UpdatePointOfInterestTask, null);
            }
            long performanceElapsedMilliseconds = stopWatch.ElapsedMilliseconds;
            LogInfo("AsyncReqProc: ({0}) Perf: LoadImagesTask has taken {1} ms to execute", Id, performanceElapsedMilliseconds);
          }
        }
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void previewImage_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      lock (this._lock) {
        if (Operational) {
          R.Image image = sender as R.Image;
          // Acts once per image: skipped if the preview collection already marks it loaded, if it
          // has no buffer, or if the pixel buffer cannot be acquired; an acquired buffer is
          // released in finally whatever happens.
          if ((!this._previewImages.IsImageLoaded(image.Id)) && (image.Buffer != null) && image.Buffer.AcquirePixelBuffer()) {
            try {
              // Converting link from preview to real fullSize
              image.PropertyChanged -= this.previewImage_PropertyChanged;
              // From here on this image is only watched for compression changes.
              image.PropertyChanged += this.imageCompressionPropertyChanged;
              // Image loaded callback when count  == imageIds.Count
              this._previewImages.MarkImageLoaded(image.Id);
              this._lockedPreviewImagesManager.UnlockImage(image);

              // this check is required when running into modality mode and the same image suffers two updates at the same time
              // (due default DP and active ROI DP)
              if ((!this._finalImages.ContainsImage(image.Id)) || (!this._finalImages.IsImageLoaded(image.Id))) {
                // for compression changed properties listener purposes
                this._imageCompression[image.Id] = image.Compression;
                this._callback.ImageLoaded(image);
                this._imagesToLoad.Loaded(image.Id, true);
                if (this._imagesToLoad.AllImagesAreLoaded) {
                  LogInfo("AsyncReqProc: ({0}) study: {1} volume: {2} : all images ({3}) successfully sent to the volume process", Id, _studyId, _volumeId, this._imagesToLoad.AllImagesCount);
                }
                UpdateMgROI();
              }
            } catch (Exception ex) {
              // Any callback failure stops the whole processor; later work then sees Operational
              // false and returns.
              LogError("AsyncReqProc: ({0}) callback call failed with exception {1}\n stack \n {2}", Id, ex.Message, ex.StackTrace);
              this.Stop();
            } finally {
              image.Buffer.ReleasePixelBuffer();
            }
          }
        }
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void finalImage_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      lock (this._lock) {
        if (Operational) {
          R.Image image = sender as R.Image;
          // Same once-only guard as the preview handler, checked against the final collection.
          if ((!this._finalImages.IsImageLoaded(image.Id)) && (image.Buffer != null) && image.Buffer.AcquirePixelBuffer()) {
            try {
              // Converting link from preview to real fullSize
              image.PropertyChanged -= this.finalImage_PropertyChanged;
              image.PropertyChanged += this.imageCompressionPropertyChanged;
              // Image loaded callback when count  == imageIds.Count
              this._finalImages.MarkImageLoaded(image.Id);
              this._lockedImagesManager.UnlockImage(image);
              // Mark the image in the preview list as loaded and unlocks its resources
              R.Image previewImage = this._previewImages.MarkImageLoaded(image.Id);
              if (previewImage != null) {
                this._lockedPreviewImagesManager.UnlockImage(previewImage);
              }
              // for compression changed properties listener purposes
              this._imageCompression[image.Id] = image.Compression;
              // Unlike the preview handler this reports unconditionally, so the full image always
              // follows any preview in the callback.
              this._callback.ImageLoaded(image);
              this._imagesToLoad.Loaded(image.Id, false);
              if (this._imagesToLoad.AllImagesAreLoaded) {
                LogInfo("AsyncReqProc: ({0}) study: {1} volume: {2} : all images ({3}) successfully sent to the volume process", Id, _studyId, _volumeId, this._imagesToLoad.AllImagesCount);
              }
              UpdateMgROI();
            } catch (Exception ex) {
              LogError("AsyncReqProc: ({0}) callback call failed with exception {1}", Id, ex.Message);
              this.Stop();
            } finally {
              image.Buffer.ReleasePixelBuffer();
            }
          }
        }
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void imageCompressionPropertyChanged(object sender, PropertyChangedEventArgs e) {
      lock (this._lock) {
        if (Operational) {
          R.Image image = sender as R.Image;
          // Resends the image only when its compression differs from the value recorded at the
          // last report.
          if ((!image.Compression.Equals(this._imageCompression[image.Id])) && (image.Buffer != null) && image.Buffer.AcquirePixelBuffer()) {
            try {
              this._imageCompression[image.Id] = image.Compression;
              this._callback.ImageLoaded(image);
            } catch (Exception ex) {
              LogError("AsyncReqProc: ({0}) callback call on compression change failed with exception {1}", Id, ex.Message);
              this.Stop();
            } finally {
              image.Buffer.ReleasePixelBuffer();
            }
          }
        }
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
    private void UpdatePriorityTask(object parameter) {
      lock (this._lock) {
        if (Operational) {
          LoadingPriority priority = (LoadingPriority)parameter;
          if (priority.StudyContextId != Guid.Empty) {
            Relevance relevance = priority.Relevance;
            // Each relevance level is cut to its lowest byte.
            byte imageRelevance = (byte)(relevance.Local & _relevanceMask);
            byte windowRelevance = (byte)(relevance.Context.Local & _relevanceMask);
            byte contextRelevance = (byte)(relevance.Context.Context.Local & _relevanceMask);
            bool prioritySwitches = relevance.Context.Context.Local == 0xFFFFFFFFFFFFFFFF;
            bool isPointedAt = priority.IsPointedAt;
            ulong priorityMask = 0;

            // Packs from most to least significant: context byte at bits 48-55, constant 4 at bits
            // 44-47, 0xFF or 0 for pointed-at at bits 36-43, window byte at bits 28-35, image byte
            // at bits 20-27, low 20 bits zero. Numerically the context level dominates, then
            // pointing, window, image. Example: context 1, pointed, window 2, image 3 give
            // (1<<48)|(4<<44)|(0xFF<<36)|(2<<28)|(3<<20).
            priorityMask = (ulong)contextRelevance;
            priorityMask <<= 4;
            priorityMask |= 4ul;
            priorityMask <<= 8;
            priorityMask |= (ulong)(priority.IsPointedAt ? 0xFF : 0x00);
            priorityMask <<= 8;
            priorityMask |= windowRelevance;
            priorityMask <<= 8;
            priorityMask |= imageRelevance;
            priorityMask <<= 20;

            _previewLoader.SetPriority(priorityMask, priority.StudyContextId, isPointedAt, prioritySwitches);

            // The subtracted value equals 1<<44, so this lowers the constant 4 at bits 44-47 to 3
            // without wrapping, giving the final loader a value just below the preview loader's
            // for the same relevance.
            priorityMask -= 17592186044416;

            _finalLoader.SetPriority(priorityMask, priority.StudyContextId, isPointedAt, prioritySwitches);
          }
        }
      }
    }

    /// <summary>
    /// The location is copied under the small lock so the UI thread writing it never waits on
    /// _lock; an index below zero from GetIndexClosestTo leaves that loader's target unchanged.
    /// </summary>
    private void UpdatePointOfInterestTask(object parameter) {
      lock (this._lock) {
        if (Operational) {
          double locationAlongNormal;
          bool lockTaken = false;
          try {
            Monitor.Enter(_priorityStatusLock, ref lockTaken);
            locationAlongNormal = this._locationAlongNormal;
          } finally {
            if (lockTaken) {
              Monitor.Exit(_priorityStatusLock);
            }
          }
          int previewTargetIndex = _previewImages.GetIndexClosestTo(locationAlongNormal);
          if (previewTargetIndex >= 0) {
            _previewLoader.SetTargetIndex(previewTargetIndex);
          }
          int finalTargetIndex = _finalImages.GetIndexClosestTo(locationAlongNormal);
          if (finalTargetIndex >= 0) {
            _finalLoader.SetTargetIndex(finalTargetIndex);
          }
        }
      }
    }
    #endregion

    #region mgROI
    /// <summary>
    /// Example with 40 pending images: the minimum is 21, so the command runs at loaded counts 5,
    /// 10, 15 and 20 and again once all are loaded, but not from 21 to 39.
    /// </summary>
    private void UpdateMgROI() {
      if (!_updateMgRoi) {
        return;
      }
      if (_targetViewContext.Value is IViewContextSpr) {
        int minimunLoaded = (_imagesToLoad.AllImagesCount / 2) + 1;
        if (_imagesToLoad.AllImagesAreLoaded || ((_imagesToLoad.LoadedImagesCount < minimunLoaded) && (_imagesToLoad.LoadedImagesCount % 5 == 0))) {
          CommandRouterInteropProvider.CommandRouterInterop.ExecuteCommand(SprCommands.UpdateMgROI, new object[] { _targetViewContext.Value, _imagesToLoad.AllImagesAreLoaded == true });
        }
      }
    }
    #endregion

    #region IDisposable Support

    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    // IDisposable
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_finalLoader")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_previewLoader")]
    public void Dispose(bool disposing) {
      // Nothing happens when disposing is false. Taking _lock makes this wait for a running load
      // or handler, and _disposed makes it run once; the loaders are reset to zero priority with
      // an empty study context.
      if (disposing) {
        lock (_lock) {
          if (!_disposed) {
            LogInfo("AsyncReqProc: ({0}) ...disposing (in Dispose) at {1}", Id, DateTime.Now.TimeOfDay.TotalMilliseconds);
            this._disposed = true;
            this._previewLoader.SetPriority(0, Guid.Empty, false, false);
            this._finalLoader.SetPriority(0, Guid.Empty, false, false);
            // Handlers are removed from every held image so events raised after disposal no longer
            // reach this instance; preview images are covered both by index and through
            // GetAllFiles.
            for (int currentIndex = 0; currentIndex < this._previewImages.Size; currentIndex++) {
              R.Image image = this._previewImages.GetAtIndex(currentIndex);
              if (image != null) {
                image.PropertyChanged -= this.previewImage_PropertyChanged;
              }
            }
            IList<R.Image> imageArray = this._finalImages.GetAllFiles();
            if (imageArray != null) {
              foreach (R.Image image in imageArray) {
                if (image != null) {
                  image.PropertyChanged -= this.finalImage_PropertyChanged;
                  image.PropertyChanged -= this.imageCompressionPropertyChanged;
                }
              }
            }
            imageArray = _previewImages.GetAllFiles();
            if (imageArray != null) {
              foreach (R.Image image in imageArray) {
                if (image != null) {
                  image.PropertyChanged -= this.previewImage_PropertyChanged;
                  image.PropertyChanged -= this.imageCompressionPropertyChanged;
                }
              }
            }
            this._finalImages.Clear();
            this._previewImages.Clear();
            this._lockedImagesManager.Dispose();
            this._lockedPreviewImagesManager.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// Only raises a flag, without taking _lock or waiting; a running load sees it at its next
    /// Stopping check and later handlers and tasks see Operational false.
    /// </summary>
    public void Stop() {
      LogInfo("AsyncReqProc: ({0}) is being closed(in Stop) at {1}", Id, DateTime.Now.TimeOfDay.TotalMilliseconds);
      this._stopping = true;
    }

    private bool Stopping {
      get {
        return this._stopping;
      }
    }

    /// <summary>
    /// False after Stop or Dispose; checked at the start of nearly every method so queued and
    /// event-driven work becomes a no-op.
    /// </summary>
    private bool Operational {
      get {
        return (!this._stopping && !this._disposed);
      }
    }
    #endregion

    /// <summary>
    /// Logging is skipped when no logger was obtained.
    /// </summary>
    private void LogInfo(string format, params object[] args) {
      if (this._logger != null) {
        this._logger.InfoFormat(format, args);
      }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "log4net.ILog.ErrorFormat(System.String,System.Object[])")]
    private void LogError(string format, params object[] args) {
      if (this._logger != null) {
        this._logger.ErrorFormat(format, args);
      }
    }
  }
}
