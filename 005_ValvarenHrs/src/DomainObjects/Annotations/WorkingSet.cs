namespace Valvaren.Hrs.DomainObjects.Annotations
{
    using log4net;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Windows.Threading;
    using TrackingEnumerable = Valvaren.Hrs.LinqTracking.TrackingEnumerable;

    /// <summary>
    /// This class is the annotation working set which contains all of the current w and contains all of the volumes in a given working set
    /// </summary>
    /// <remarks>
    /// ASSUMPTION: this class assumes exclusive ownership of part of the Annotations property of all volumes in the working set.  Specifically
    /// within the Annotation of the volume all instances of the Content in a child PresentationAnnotation are assumed to be owned by the working set
    /// all other content in the Annotation within the volume is not managed by this object
    /// WARNING: All methods of this object must be called in the context of the Dispatcher thread
    /// </remarks>
    public class WorkingSet : IWorkingSet
    {
        #region Member Variables
        /// <summary>
        /// This is a tracking projection over the volumes of every sequence in the study. It is set
        /// to null by Close, which is what Operational tests.
        /// </summary>
        private IEnumerable<IVolume3d> _volumeSet;
        private Dispatcher _dispatcher;

        /// <summary>
        /// Each value is the very dictionary the volume exposes as Annotations, so ReplaceAll and
        /// Remove here change the volume's own annotations.
        /// </summary>
        private Dictionary<VolumeIdentity, IObservableDictionary<Guid, Annotation>> _currentAnnotationSet;
        /// <summary>
        /// This holds saved annotations, keyed by the identity state they were saved under, that no
        /// current volume has matched yet. An entry leaves this set once it has been merged into a
        /// volume.
        /// </summary>
        private Dictionary<VolumeIdentity.State, IEnumerable<Annotation>> _historicAnnotationSet;
        readonly Type[] _knownTypes;
        DataContractSerializer _cachedSearializer;
        private readonly ILog _logger;

        #endregion

        #region Construction/Destruction

        /// <summary>
        /// The only way to build a @CurrentAnnotationSet is to associate a Study with it, meaning that this part of the state in the VolumeSet is
        /// retained by this instance of the Current AnnotationSet.
        /// </summary>
        /// <remarks> We hold the Volume Identity State Annotation in th @HistoricAnnotationSet and if a 
        /// Volume I.D. Historic State is OLDER than the Presentation, the Historic Presentation will be overwritten by the
        /// the State from the VolumeIdentityState.
        /// </remarks>
        /// <param name="study"></param>
        public WorkingSet(IStudy study)
        {
            _currentAnnotationSet = new Dictionary<VolumeIdentity, IObservableDictionary<Guid, Annotation>>();
            _historicAnnotationSet = new Dictionary<VolumeIdentity.State, IEnumerable<Annotation>>();

            if (study == null)
            {
                throw new ArgumentNullException("study", "The working set must be initialized with a valid study");
            }

            // The dictionary values are declared as Annotation, so the DataContractSerializer must
            // be told every concrete subclass. A subclass missing from this list fails to
            // serialize or deserialize.
            _knownTypes = new[]
                              {
                typeof (Arrow), typeof (Angle), typeof (CobbAngle), typeof (DiscSpineLabel), typeof (Distance), 
                typeof (Ellipse), typeof (EllipseROI), typeof (Text), typeof(PointAnalysis), typeof(VertebraSpineLabel)
            };

            _logger = LogManager.GetLogger(typeof(WorkingSet));

            _dispatcher = study.Dispatcher;
            // This throws InvalidOperationException unless the constructor runs on the study's
            // dispatcher thread, which every later VerifyAccess checks against.
            _dispatcher.VerifyAccess();

            _volumeSet = 
                TrackingEnumerable.SelectMany<ISequence, IVolume3d, IVolume3d>(
                    study.Sequences, seq => seq.Volumes, (seq, vol) => vol);

            ((INotifyCollectionChanged)_volumeSet).CollectionChanged += 
                this.WorkingSetVolumeCollectionChanged;

            // The handler is attached before existing volumes are walked, so a volume added later
            // is also picked up. The historic set is still empty here, so each merge just rewrites
            // the volume's current annotations.
            foreach (var curVolume in _volumeSet)
            {
                this.AddAnnotationCollection(curVolume);
            }
        }

        #endregion

        #region Event Processing Methods

        /// <summary>
        /// Event handler for Volume Collection changes
        /// </summary>
        /// <param name="sender">collection that has changed</param>
        /// <param name="e">object containing arguments to the event</param>
        private void WorkingSetVolumeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Reset are acted on. After Remove, Replace or Move, the old identities
            // stay in the current set, still subscribed, until a Reset or Close.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.OnAddVolume(e.NewItems);
                    break;

                // this action only happens when the working set needs to be reset
                // for example:
                //  when a new study comes up
                //  if a study needes to be reinserted into Cido and the study needs to Reset the working set
                case NotifyCollectionChangedAction.Reset:
                    // A Reset empties only the current set. Saved annotations in the historic set
                    // are kept, so volumes that arrive afterwards can still pick them up.
                    this.OnResetVolumeCollection();
                    break;
            }
        }

        /// <summary>
        /// This method is called in response to a change in the Volume set when a Volume is added
        /// </summary>
        /// <param name="volumes">All volumes that were added</param>
        private void OnAddVolume(IEnumerable volumes)
        {
            _dispatcher.VerifyAccess();

            // NewItems is cast item by item, so every added item must be an IVolume3d.
            foreach (IVolume3d volume in volumes)
            {
                this.AddAnnotationCollection(volume);
            }
        }

        /// <summary>
        /// This method is called in response to a change in the Volume set when the VolumeSet has been reset
        /// </summary>
        private void OnResetVolumeCollection()
        {
            _dispatcher.VerifyAccess();
            this.ClearCurrentAnnotationSet();
        }

        #endregion

        #region Internal annotation maintenance methods

        /// <summary>
        ///   This method is needed because currently Cido does not explicitly call Close when it is reinserting 
        ///   a study, so we check the Id & reset.
        /// </summary>
        private void ClearCurrentAnnotationSet()
        {
            // Handlers are detached before the keys are dropped, so a cleared identity can no
            // longer trigger a merge into a dictionary that is no longer tracked.
            foreach (VolumeIdentity vidObject in _currentAnnotationSet.Keys)
            {
                vidObject.PropertyChanged -= new PropertyChangedEventHandler(this.VolumeIdentityPropertyChanged);
            }

            _currentAnnotationSet.Clear();
        }

        /// <summary>s
        /// This method adds a VID & the associated annotations to the Current Annotation Set
        /// and appends the correct Historic Annotation.
        /// </summary>
        /// <param name="volume"></param>
        private void AddAnnotationCollection(IVolume3d volume)
        {
            // Dictionary.Add throws if this identity is already present, for example when a volume
            // is added again without a Reset. In that case no merge or subscription happens.
            _currentAnnotationSet.Add(volume.VolumeIdentity, volume.Annotations);
            this.ApplyHistoricAnnotations(volume.Annotations, volume.VolumeIdentity);

            volume.VolumeIdentity.PropertyChanged += 
                new PropertyChangedEventHandler(this.VolumeIdentityPropertyChanged);
        }

        /// <summary>
        /// Helper method that copies all annotations from @HistoricAnnotationSet into the specific T[@VolumeIdentity] dictionary and removes from
        /// the @HistoricAnnotationSet and those annotations incorporated into the T[@VolumeIdentity] dictionary.
        /// </summary>
        /// <param name="annotations">the T[@VolumeIdentity] dictionary that we will copy annotations into</param>
        /// <param name="volumeIdentity">the @VolumeIdentity we are copying annotations for</param>
        private void ApplyHistoricAnnotations(IObservableDictionary<Guid, Annotation> annotations, VolumeIdentity volumeIdentity)
        {
            // Match is not key equality, so several saved states can match one identity. The list
            // is taken first because those entries are removed from the historic set below.
            var historicPairs =
                _historicAnnotationSet
                    .Where(pair => pair.Key.Match(volumeIdentity))
                    .ToList();

            var volumeAnnotations = historicPairs.SelectMany(pair => pair.Value);

            var newAnnotations = volumeAnnotations.Select(an => new KeyValuePair<Guid, Annotation> (an.Id, an));
            // Saved annotations win over current ones with the same Id, and current ones with
            // other Ids are kept. For example, saved {A, B} and current {B', C} give {A, B, C}.
            // ToList is required because ReplaceAll clears the dictionary before enumerating its
            // argument, so a lazy query over it would see nothing.
            var finalAnnotations = newAnnotations.Union(
                annotations
                    .Where(pair => !volumeAnnotations.Any(an => an.Id == pair.Key)))
                .ToList();

            // This always raises one ReplaceAll notification, even when no saved state matched.
            annotations.ReplaceAll(finalAnnotations);

            foreach(var pair in historicPairs)
            {
                // Merged states are dropped so they reach only one volume and are not written
                // twice by GetState.
                _historicAnnotationSet.Remove(pair.Key);
            }
        }
        #endregion

        #region Event Processing Helpers

        /// <summary>
        /// Event handler for a Volume Identity State change
        /// </summary>
        /// <param name="sender">The VolumeIdentity that changed</param>
        /// <param name="e">The Arguments that came with the change</param>
        private void VolumeIdentityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            VolumeIdentity volumeIdentity = sender as VolumeIdentity;
            // Only a State change can make the identity match a saved state it did not match
            // before. Other property changes are ignored.
            if (e.PropertyName == "State")
            {
                this.OnVolumeIdentityChanged(volumeIdentity);
            }
        }

        /// <summary>
        /// This method is called when a volume identity state changes
        /// </summary>
        /// <param name="volumeIdentity">the volume identity that this has changed</param>
        private void OnVolumeIdentityChanged(VolumeIdentity volumeIdentity)
        {
            _dispatcher.VerifyAccess();
            // The handler is detached whenever an identity leaves the current set, so the key is
            // expected to be present. If it is not, the indexer throws KeyNotFoundException.
            this.ApplyHistoricAnnotations(_currentAnnotationSet[volumeIdentity], volumeIdentity);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Putting the working set into a closed state (i.e. a safe state)
        /// </summary>
        public void Close()
        {
            this.CloseImpl();            
        }

        /// <summary>
        /// Putting the working set into a closed state (i.e. a safe state)
        /// </summary>
        private void CloseImpl()
        {
            //// Log how long close is taking
            Stopwatch stopWatch = Stopwatch.StartNew();

            _dispatcher.VerifyAccess();

            ((INotifyCollectionChanged)_volumeSet).CollectionChanged -= 
                this.WorkingSetVolumeCollectionChanged;
            _volumeSet = null;

            // Both sets are emptied, but the volumes keep whatever annotations their own
            // dictionaries already hold.
            this.ClearCurrentAnnotationSet();
            this.ClearHistoricAnnotationSet();

            _logger.InfoFormat("WorkingSet: in Close (finished processing in {0} ms", 
                stopWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Helper method to clear the state historic annotations
        /// </summary>
        private void ClearHistoricAnnotationSet()
        {
            _historicAnnotationSet.Clear();
        }

        /// <summary>
        /// This method is called when this object needs to recreate its state from the stream
        /// </summary>
        /// <param name="studyPresentation">A stream that contains the presentation for the current Study</param>
        private void SetStateImpl(Stream studyPresentation)
        {
            _logger.Info("WorkingSet: new state");
            _dispatcher.VerifyAccess();

            try
            {
                Dictionary<VolumeIdentity.State, IEnumerable<Annotation>> newHistoricAnnotationSet = null;

                // A null stream means no saved presentation. The history becomes empty, and each
                // volume's annotations are cleared below.
                if (studyPresentation == null)
                {
                    newHistoricAnnotationSet = new Dictionary<VolumeIdentity.State, IEnumerable<Annotation>>();
                }
                else
                {
                    // The serializer is created once and shared with GetStateImpl.
                    if (_cachedSearializer == null)
                    {
                        _cachedSearializer = new DataContractSerializer(typeof(Dictionary<VolumeIdentity.State, IEnumerable<Annotation>>), _knownTypes);
                    }

                    if(_cachedSearializer != null)
                    {
                        // ReadObject reads from the stream's current position, so the caller must
                        // supply it positioned at the start of the saved data.
                        newHistoricAnnotationSet =
                            (Dictionary<VolumeIdentity.State, IEnumerable<Annotation>>) _cachedSearializer.ReadObject(
                                studyPresentation);
                    }
                    else
                    {
                        newHistoricAnnotationSet = new Dictionary<VolumeIdentity.State, IEnumerable<Annotation>>();
                    }
                }

                // The old history is replaced only after deserialization has succeeded, so an
                // unreadable stream rethrows and leaves the previous history in place.
                this.ClearHistoricAnnotationSet();
                foreach(KeyValuePair<VolumeIdentity.State, IEnumerable<Annotation>> pair in newHistoricAnnotationSet)
                {
                    _historicAnnotationSet.Add(pair.Key, pair.Value);
                }

                // Each volume is emptied first and then rebuilt from matching saved states only.
                // Annotations absent from the loaded state are discarded.
                foreach(KeyValuePair<VolumeIdentity, IObservableDictionary<Guid, Annotation>> pair in _currentAnnotationSet)
                {
                    pair.Value.ReplaceAll(Enumerable.Empty<KeyValuePair<Guid, Annotation>>());
                    this.ApplyHistoricAnnotations(pair.Value, pair.Key);
                }

                // This runs after the merge, because the historical flag depends on whether each
                // volume now holds annotations.
                UpdateHistoricalInfoOnVolumes();
            }
            catch (Exception e)
            {
                _logger.FatalFormat("WorkingSet: Failed to set the state with error: {0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// This method is called after working set volumes are updated  so that the Vcc Historical flags are appropriately set.
        /// No change theVolume Identity information.
        /// </summary>
        private void UpdateHistoricalInfoOnVolumes()
        {
            _dispatcher.VerifyAccess();

            try
            {
                if (_currentAnnotationSet == null || _currentAnnotationSet.Count == 0)
                    return;

                PresentationSetIdentity latestPresentationSetIdentity;
                PresentationSetIdentity workingSetIdentity;
                bool isHistoric = true;

                // The first entry stands for the whole set, because every volume comes from the
                // one study's sequences.
                KeyValuePair<VolumeIdentity, IObservableDictionary<Guid, Annotation>> firstPair =
                    _currentAnnotationSet.First();

                VolumeIdentity vid = firstPair.Key;

                IVolume3d currentVolume = vid.Volume;

                if (currentVolume != null &&
                    currentVolume.Sequence.Study.TryGetLatestPresentationSetIdentity(out latestPresentationSetIdentity))
                {
                    if (currentVolume.Sequence.Study.TryGetWorkingSetIdentity(out workingSetIdentity))
                    {
                        // Annotations are current when the working set is the latest presentation,
                        // or when its presentation id is Guid.Empty.
                        if ((workingSetIdentity.StudyPresentationID.Equals(latestPresentationSetIdentity.StudyPresentationID)) ||
                            (workingSetIdentity.StudyPresentationID == Guid.Empty)) // StudyPresentationID is empty if annotations are loaded from count
                        {
                            isHistoric = false;
                        }
                        
                        foreach (var pair in _currentAnnotationSet)
                        {
                            VolumeIdentity volumeIdentity = pair.Key;
                            IVolume3d volume = volumeIdentity.Volume;
                            
                            volume.UpdateWorkingSetIdentity(workingSetIdentity);

                            // Only volumes that hold annotations can be flagged historical. A
                            // volume with none is always set to false.
                            if (pair.Value != null && pair.Value.Count > 0)
                            {

                                volume.AnnotationsAreHistorical = isHistoric;
                            }
                            else
                            {

                                volume.AnnotationsAreHistorical = false;
                            }
                        }
                    }
                    else
                    {

                        this._logger.Warn("WorkingSet: unable to get working set identity");
                    }
                }
                else
                {

                    this._logger.Warn("WorkingSet: unable to get latest study presentation set identity");
                }
            }
            catch (Exception e)
            {
                _logger.FatalFormat("WorkingSet: Failed to update affected volumes: {0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// This method is called after a Volume version is incremented so that any affected Vccs are updated.
        /// This method does not change theVolume Identity information .
        /// Reset of each Annotated Volume Historic flag
        /// </summary>
        public void ResetHistoricalInfoInVolumes()
        {
            _dispatcher.VerifyAccess();

            try
            {
                if (_currentAnnotationSet == null || _currentAnnotationSet.Count == 0)
                    return;

                VolumeIdentity vid;
                IVolume3d currentVolume;

                foreach (var pair in _currentAnnotationSet)
                {
                    vid = pair.Key;

                    currentVolume = vid.Volume;
                    // This clears the flag on every tracked volume, whether or not it holds
                    // annotations.
                    currentVolume.AnnotationsAreHistorical =false;   
                }
            }
            catch (Exception e)
            {
                _logger.FatalFormat("WorkingSet:ResetHistoricalInfoInVolumes- Failed to reset affected volumes: {0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// This method is called to create a new stream that represents the state of this object
        /// </summary>
        /// <returns>A stream that contains the presentation for the current Study</returns>
        private Stream GetStateImpl()
        {
            _logger.Info("WorkingSet: retrieve the state");
            _dispatcher.VerifyAccess();

            var stateToSave = new Dictionary<VolumeIdentity.State, IEnumerable<Annotation>>();

            //// Delete the annotations before we write state
            foreach (var pair in _currentAnnotationSet)
            {
                // The Ids are collected into a list before removing, because removing while
                // enumerating Values would throw InvalidOperationException. Temporary annotations
                // are never removed here, even when marked for deletion.
                var annotationsMarkedForDeletion =
                    pair.Value.Values
                        .Where(an => !an.Temporary && an.IsMarkedForDeletion)
                        .Cast<Annotation>()
                        .Select(an => new IdWrapper<Guid>(an.Id)).ToList();
                foreach(var an in annotationsMarkedForDeletion)
                {
                    pair.Value.Remove(an.Id);
                }

                // Saving therefore also deletes marked annotations from the volumes. Temporary
                // ones stay in the volume but are never written. Add throws if two volumes yield
                // the same state snapshot.
                stateToSave.Add(
                    pair.Key.GetStateSnapshot(),
                    pair.Value.Values.Where(an => !an.Temporary && !an.IsMarkedForDeletion).ToArray());
            }

            // Add the pre-existing historic annotations into the state
            foreach(var pair in _historicAnnotationSet)
            {
                // Saved states that matched no current volume are written back unchanged, so they
                // survive another save and load. Add throws if one equals a snapshot already
                // added.
                stateToSave.Add(pair.Key, pair.Value);
            }

            Stream fs = new MemoryStream();
            if(_cachedSearializer == null)
            {
                _cachedSearializer = new DataContractSerializer(typeof(Dictionary<VolumeIdentity.State, IEnumerable<Annotation>>), _knownTypes);
            }

            if (_cachedSearializer != null)
            {
                try
                {
                    _cachedSearializer.WriteObject(fs, stateToSave);
                }
                catch (Exception e)
                {
                    _logger.FatalFormat("WorkingSet: Failed to serialize the annotations: {0}", e.Message);
                    throw;
                }
            }

            // The stream's position is left at the end of the written data, so a reader must
            // rewind it first.
            return fs;
        }
        #endregion
        #region IState Implementation

        /// <summary>
        /// This method is used to reset the state of this object based on a stream read in from a file
        /// </summary>
        /// <param name="studyPresentation">A stream that contains the presentation for a study - or null if none is available</param>
        public void SetState(Stream studyPresentation)
        {
            this.SetStateImpl(studyPresentation);
        }

        /// <summary>
        /// This method is used to extract the current state of this object in a format that can be persisted to a file
        /// </summary>
        /// <returns>A stream that contains the presentation for the current Study</returns>
        public Stream GetState()
        {
            return this.GetStateImpl();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this object is operational or not
        /// </summary>
        private bool Operational
        {
            get
            {
                bool operational = (null != _volumeSet);
                if (!operational)
                {
                    _logger.Info("WorkingSet: called while not operational");
                }

                return operational;
            }
        }
        #endregion

        /// <summary>
        /// Holds the identifier of an annotation
        /// </summary>
        /// <typeparam name="T">type of the identifier</typeparam>
        private sealed class IdWrapper<T>
        {
            public IdWrapper(T id)
            {
                this.Id = id;
            }

            public T Id { get; private set; }
        }
    }
}
