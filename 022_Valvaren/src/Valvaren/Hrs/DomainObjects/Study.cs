/*
 * Wraps a native study object as a managed domain object whose observable state (sequences,
 * patient, status) is owned by a WPF Dispatcher thread. Instances are looked up by id through a
 * static StudyCache. The internal methods react to changes by reading native data and posting
 * updates to the dispatcher through the static delegates. There, version and equality checks drop
 * stale or unchanged values and raise PropertyChanged. Images are fetched on an MTA thread,
 * annotation state lives in a lazily created WorkingSet reached through ApplicationThread, and
 * Dispose releases the event listener and then the native study pointer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using msclr.com;
using msclr._detail;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects.Annotations;
using log4net;
using ApplicationThread = Valvaren.Hrs.CliUtils.ApplicationThread;
using DispatcherPriority = System.Windows.Threading.DispatcherPriority;
using DispatcherObject = System.Windows.Threading.DispatcherObject;
using Dispatcher = System.Windows.Threading.Dispatcher;

namespace Valvaren.Hrs.DomainObjects
{
    public sealed partial class Study : IStudy, IDisposable
    {
        #region Delegates

        /// <summary>
        /// Each delegate takes the Study as its first parameter because the posts use
        /// BeginInvoke(priority, delegate, this, args), which passes the study followed by the
        /// elements of the args array.
        /// </summary>
        private delegate void UpdatePatientDelegate(Study study, long patientId);
        private static UpdatePatientDelegate _UpdatePatient;
        private delegate void UpdateStatusDelegate(Study study, StudyStatus state);
        private static UpdateStatusDelegate _UpdateStatus;
        private delegate void UpdateSequencesDelegate(Study study, ISequence[] sequences, uint version, [MarshalAs(UnmanagedType.U1)] bool checkForDerivedSequence, [MarshalAs(UnmanagedType.U1)] bool onClose);
        private static UpdateSequencesDelegate _UpdateSequences;
        private delegate void CheckDerivedSequenceDelegate(Study study);
        private static CheckDerivedSequenceDelegate _CheckDerivedSequence;

        #endregion

        #region public static methods
        public static Study FromId(long id)
        {
            #region Contract
            // Ids of 0 or below are rejected before the cache is consulted.
            if (id <= 0) throw new ArgumentOutOfRangeException("id", "Study Ids must be strictly positive.");
            #endregion

            Study study;
            #region Implementation
            
            try
            {
                object[] args = new object[0];
                CliUtils.StudyCache map = _map;
                Study found = null;
                // The lookup goes through the cache shared by all studies; the empty args array is
                // handed on unchanged.
                map.FromKey(id, out found, args);
                study = found;
            }
            catch (System.Runtime.InteropServices.SEHException ex)
            {
                // Only this HRESULT from the native lookup becomes an ArgumentOutOfRangeException
                // meaning the study was not found; any other SEH error is rethrown as is.
                if (ex.ErrorCode == unchecked((int)0x80004005))
                {
                    throw new ArgumentOutOfRangeException("id", id, "Study not found");
                }
                throw;
            }
            #endregion

            return study;
        }

        #endregion

        #region Implementation of IStudy

        public long Id
        {
            get
            {
                return _id;
            }
        }

        public string AccessionNumber
        {
            get
            {
                return _accessionNumber;
            }
        }

        public bool CanLockStudy
        {
            get
            {
                return _canLockStudy;
            }
        }

        public bool IsPgpOrMaster
        {
            get
            {
                // The PGP status is fetched only while the study is open, then cached via
                // _bIsPgpInfoAvailable until OnStudyCloseImpl clears the flag. While closed with
                // nothing cached, the stored value is returned without a query.
                if (!_bIsPgpInfoAvailable && IsStudyOpen())
                {
                    _isPgpOrMaster = GetStudyPgpStatus();
                    _bIsPgpInfoAvailable = true;
                }
                return _isPgpOrMaster;
            }
        }

        public Modality Modality
        {
            get
            {
                return _modality;
            }
        }

        public string StudyFormattedInfo2
        {
            get
            {
                return _studyFormattedInfo2;
            }
        }

        public IPatient Patient
        {
            get
            {
                // VerifyAccess throws unless called on the owning dispatcher thread. The patient
                // is loaded lazily from _patientId; UpdatePatient clears it, so the next read
                // loads the new patient.
                _dispatcher.VerifyAccess();
                if (_patient == null)
                {
                    _patient = DomainObjects.Patient.FromId(_patientId);
                }
                return _patient;
            }
        }

        public ObservableCollection<ISequence> Sequences
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _sequences;
            }
        }

        public static StudyStatus StatusFromStudyStateEnum(DO.StudyStateEnum state)
        {
            #region Implementation
            
            switch (state)
            {
                // valvarenSTATE_NEW maps to Unknown and StudyStateEnumFromStatus maps Unknown
                // back, so the two switches are inverses for all listed values; any other value
                // throws ArgumentException.
                case DO.StudyStateEnum.valvarenSTATE_NEW:            return StudyStatus.Unknown;
                case DO.StudyStateEnum.valvarenSTATE_DISPLAYED:      return StudyStatus.Displayed;
                case DO.StudyStateEnum.valvarenSTATE_MPR_READY:      return StudyStatus.MprReady;
                case DO.StudyStateEnum.valvarenSTATE_CLOSED:         return StudyStatus.Closed;
                case DO.StudyStateEnum.valvarenSTATE_REOPEN_PENDING: return StudyStatus.ReopenPending;
                case DO.StudyStateEnum.valvarenSTATE_ARCHIVED:       return StudyStatus.Archived;
                case DO.StudyStateEnum.valvarenSTATE_LOCKED:         return StudyStatus.Locked;
                case DO.StudyStateEnum.valvarenSTATE_CLOSED_BY_BACKEND:return StudyStatus.ClosedByBackend;
                case DO.StudyStateEnum.valvarenSTATE_CLOSED_BY_DB:   return StudyStatus.ClosedByDb;
                case DO.StudyStateEnum.valvarenSTATE_CLOSED_BY_BACKUP:return StudyStatus.ClosedByBackup;
                default: throw new ArgumentException("Study::StatusFromStudyStateEnum failed, unknown DO::StudyStateEnum");
            }
            #endregion
        }

        public static DO.StudyStateEnum StudyStateEnumFromStatus(StudyStatus status)
        {
            #region Implementation
            
            switch (status)
            {
                // Must stay in step with StatusFromStudyStateEnum; a status without a case here
                // throws ArgumentException.
                case  StudyStatus.Unknown:      return DO.StudyStateEnum.valvarenSTATE_NEW;
                case  StudyStatus.Displayed:    return DO.StudyStateEnum.valvarenSTATE_DISPLAYED;
                case  StudyStatus.MprReady:     return DO.StudyStateEnum.valvarenSTATE_MPR_READY;
                case  StudyStatus.Closed:       return DO.StudyStateEnum.valvarenSTATE_CLOSED;
                case  StudyStatus.ReopenPending:return DO.StudyStateEnum.valvarenSTATE_REOPEN_PENDING;
                case  StudyStatus.Archived:     return DO.StudyStateEnum.valvarenSTATE_ARCHIVED;
                case  StudyStatus.Locked:       return DO.StudyStateEnum.valvarenSTATE_LOCKED;
                case  StudyStatus.ClosedByBackend:return DO.StudyStateEnum.valvarenSTATE_CLOSED_BY_BACKEND;
                case  StudyStatus.ClosedByDb:   return DO.StudyStateEnum.valvarenSTATE_CLOSED_BY_DB;
                case  StudyStatus.ClosedByBackup:return DO.StudyStateEnum.valvarenSTATE_CLOSED_BY_BACKUP;
                default: throw new ArgumentException("Study::StudyStateEnumFromStatus failed, unknown Valvaren::Hrs::DomainObjects::StudyStatus");
            }
            #endregion
        }

        public ISequence DerivedSequence
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _derivedSequence;
            }
            set
            {
                _derivedSequence = value;
            }
        }

        public ISequence AllImagesSequence
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _allImagesSequence;
            }
        }

        public ISequence AllFlaggedImagesSequence
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _allFlaggedImagesSequence;
            }
        }

        public string SourceCode
        {
            get
            {
                // Fetched on first read: the field is set to empty and then overwritten by
                // whatever TryGetSourceCode writes to its out argument. A later read refetches
                // only if that value is null.
                if (_sourceCode == default(string))
                {
                    _sourceCode = string.Empty;
                    TryGetSourceCode(out _sourceCode);
                }
                return _sourceCode;
            }
        }

        public ObservableCollection<IFrameOfReference> FramesOfReference
        {
            get
            {
                _dispatcher.VerifyAccess();
                return _framesOfReference;
            }
        }

        public string InstitutionName
        {
            get
            {
                return _institutionName;
            }
        }

        public string StudyDescription
        {
            get
            {
                return _studyDescription;
            }
        }

        public string[] BodyParts
        {
            get
            {
                // Nothing is cached while the result is null, so each read retries TryGetBodyParts
                // until it yields an array.
                if (_bodyParts == null)
                {
                    TryGetBodyParts(out _bodyParts);
                }
                return _bodyParts;
            }
        }

        public void SetAnnotationPresentation(Stream presentationStream)
        {
            object[] args = new object[1];
            args[0] = presentationStream;
            ApplicationThread.FunctionInvoke invoke = new ApplicationThread.FunctionInvoke(SetAnnotationPresentationImpl);
            // The stream is handed to SetAnnotationPresentationImpl on the application thread in
            // synchronous mode at normal priority.
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, invoke, args);
        }

        public Stream GetAnnotationPresentation()
        {
            ApplicationThread.FunctionInvokeReturn invoke = new ApplicationThread.FunctionInvokeReturn(GetAnnotationPresentationImpl);
            // Runs GetAnnotationPresentationImpl on the application thread and casts its object
            // result back to Stream; null is passed because no arguments are needed.
            return (Stream)ApplicationThread.Execute(DispatcherPriority.Normal, invoke, (object[])null);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Implementation

        #region Construction / Destruction

        ~Study()
        {
            // The finalizer path only logs; the listener and the native study wrapper are not
            // touched from the finalizer thread.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The finally block makes sure the native study pointer is released even if
                // disposing the event listener throws.
                try
                {
                    ((IDisposable)_eventListener).Dispose();
                }
                finally
                {
                    ((IDisposable)_study).Dispose();
                }
            }
            else
            {
                LogFinalization();
            }
        }

        private void LogFinalization()
        {
            _Log.InfoFormat("Finalizing Study object. Id: {0}", Id);
        }

        #endregion

        #region Implicit invocation methods
        public IImage GetImage(ImageId id)
        {
            #region Declarations
            // The package carries the id in and the image out, because the MTA callback takes one
            // object and returns nothing.
            var pkg = new ImagePackage(id);
            #endregion

            #region Implementation
            Valvaren.Hrs.CliUtils.MtaThread.Execute(GetImageCallback, pkg);
            #endregion

            // Read after MtaThread.Execute returns; it holds whatever GetImageCallback stored.
            return pkg._image;
        }
        #endregion

        #region Event trigger methods
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps a subscriber removed between the null check and
            // the call from causing a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        internal void InformationChanged()
        {
            SequencesChanged();
        }

        internal unsafe void PatientChanged()
        {
            // A handle to the native study info is taken and the patient id is read through it;
            // the handle is disposed in finally even if the read throws.
            msclr._detail.StudyHandle handle = default(msclr._detail.StudyHandle);
            _study.op_MemberSelection(ref handle);
            long patientId;
            try
            {
                patientId = Module1.GetStudyPatientId((DO.IMcKDOStudyInfo*)handle.op_MemberSelection());
            }
            finally
            {
                handle.Dispose();
            }
            object[] args = new object[1];
            args[0] = patientId;
            // Posted asynchronously, so UpdatePatient runs later on the dispatcher thread and
            // ignores an unchanged id.
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, _UpdatePatient, this, args);
        }

        internal void Deleted()
        {
        }

        internal void SequencesCleared()
        {
            uint version = 0;
            // AcquireSequences fills version through its ref argument; the posted update applies
            // only if that version is newer than the one already shown.
            ISequence[] sequences = AcquireSequences(ref version);
            object[] args = new object[4];
            args[0] = sequences;
            args[1] = version;
            // Both flags are true: temporary annotations and the flagged-images sequence are
            // cleared before syncing, and the derived sequence is checked after.
            args[2] = true;
            args[3] = true;
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, _UpdateSequences, this, args);
        }

        internal void ClearAnnotations()
        {
            foreach (ISequence sequence in _sequences)
            {
                foreach (IVolume3d volume in sequence.Volumes)
                {
                    var annotations = (IDictionary<Guid, Annotation>)volume.Annotations;
                    // Keys of temporary annotations are gathered first and removed in a second
                    // loop, since removing entries while enumerating Keys would invalidate the
                    // enumerator.
                    var temporaryIds = new List<Guid>();
                    foreach (Guid key in annotations.Keys)
                    {
                        Annotation annotation;
                        annotations.TryGetValue(key, out annotation);
                        if (annotation.Temporary)
                        {
                            temporaryIds.Add(key);
                        }
                    }
                    foreach (Guid key in temporaryIds)
                    {
                        annotations.Remove(key);
                    }
                    // After the purge, every volume is marked as not holding historical
                    // annotations.
                    volume.AnnotationsAreHistorical = false;
                }
            }
        }

        internal void OnStudyClose()
        {
            ApplicationThread.FunctionInvoke invoke = new ApplicationThread.FunctionInvoke(OnStudyCloseImpl);
            // Runs OnStudyCloseImpl synchronously on the application thread, where the annotation
            // working set is used.
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, invoke, (object[])null);
        }

        internal void Stage2Initialization(object state)
        {
            // The state argument is ignored.
            InitializeWorkingSet();
        }

        public void Reserved()
        {
        }

        private void GetImageCallback(object param)
        {
            #region Declarations
            var pkg = (ImagePackage)param;
            IImage image = null;
            #endregion

            #region Implementation
            // Looked up in this study's image cache on the MTA thread; the result is stored in the
            // package for GetImage to read.
            _imagesById.FromKey(pkg._imageId, out image, new object[0]);
            pkg._image = image;
            #endregion
        }

        private class ImagePackage
        {
            public ImagePackage(ImageId imageId)
            {
                _imageId = imageId;
            }

            public IImage _image;
            public ImageId _imageId;
        }

        private ISequence CreateSequence(Guid guid, params object[] sequence)
        {
            // The first variadic argument must be a SequenceHandle; the cast throws otherwise.
            return new Sequence(guid, (SequenceHandle)sequence[0], this);
        }

        private void UpdateSequences(ISequence[] sequences, uint version, [MarshalAs(UnmanagedType.U1)] bool checkForDerivedSequence, [MarshalAs(UnmanagedType.U1)] bool onClose)
        {
            // Only a strictly newer version is applied. With 5 stored, a post carrying 5 is
            // dropped and one carrying 6 is applied; since the field starts at 0, version 0 never
            // applies.
            if (_sourceSequenceCollectionVersion < version)
            {
                if (onClose)
                {
                    ClearAnnotations();
                    _allFlaggedImagesSequence = default(ISequence);
                }
                // The readonly observable collection is passed to CollectionSynchronizer instead
                // of being replaced, so bindings to Sequences keep the same instance.
                CollectionSynchronizer<ISequence>.Synchronize(_sequences, sequences);
                _sourceSequenceCollectionVersion = version;
                if (checkForDerivedSequence)
                {
                    CheckDerivedSequence();
                }
            }
        }

        private void UpdatePatient(long patientId)
        {
            // The equality checks here and in UpdateStatus keep PropertyChanged from firing when
            // nothing changed.
            if (_patientId != patientId)
            {
                _patientId = patientId;
                _patient = default(IPatient);
                OnPropertyChanged("Patient");
            }
        }

        private void UpdateStatus(StudyStatus state)
        {
            if (_status != state)
            {
                _status = state;
                OnPropertyChanged("Status");
            }
        }

        private void SetAnnotationPresentationImpl(object[] args)
        {
            var state = (Stream)args[0];
            AnnotationWorkingSet.SetState(state);
        }

        private object GetAnnotationPresentationImpl(object[] _)
        {
            return AnnotationWorkingSet.GetState();
        }

        private void OnStudyCloseImpl(object[] _)
        {
            if (_annotationWorkingSet != null)
            {
                _annotationWorkingSet.Close();
            }
            // Dropping the working set and the PGP cache means the next access creates a new
            // WorkingSet, and PGP status is queried again once the study is open.
            _annotationWorkingSet = null;
            _bIsPgpInfoAvailable = false;
        }

        #endregion

        #region Data members (m_)
        private WorkingSet AnnotationWorkingSet
        {
            get
            {
                // Created on first use; OnStudyCloseImpl closes and drops it.
                if (_annotationWorkingSet == null)
                {
                    _annotationWorkingSet = new WorkingSet(this);
                }
                return _annotationWorkingSet;
            }
        }

        private Dispatcher _dispatcher;
        Dispatcher IDispatcherObject.Dispatcher { get { return _dispatcher; } }

        /// <summary>
        /// Version of the sequence list last applied by UpdateSequences; starts at 0.
        /// </summary>
        private uint _sourceSequenceCollectionVersion;
        private readonly CliUtils.SequenceCache _sequencesById;
        private readonly CliUtils.ImageCache _imagesById;
        private readonly ObservableCollection<ISequence> _sequences;
        private ISequence _derivedSequence, _allImagesSequence, _allFlaggedImagesSequence;
        private string _sourceCode;
        private readonly ObservableCollection<IFrameOfReference> _framesOfReference;
        /// <summary>
        /// Shared by all studies; FromId resolves ids through it.
        /// </summary>
        private static readonly CliUtils.StudyCache _map;
        private IPatient _patient;
        #region Unmanaged object references
        /// <summary>
        /// Native study pointer, released in Dispose after the event listener.
        /// </summary>
        private readonly StudyComPtr _study;
        #endregion

        private WorkingSet _annotationWorkingSet;
        private int _workingSetVersion;
        #region Unmanaged delegate references
        private readonly CliUtils.StudyEventListener _eventListener;
        #endregion

        private long _id;
        private string _accessionNumber;
        private long _patientId;
        private Modality _modality;
        private StudyStatus _status;
        private bool _canLockStudy;
        private bool _isPgpOrMaster;
        /// <summary>
        /// True once _isPgpOrMaster holds a fetched value; reset when the study closes.
        /// </summary>
        private bool _bIsPgpInfoAvailable = false;
        #endregion

        private static log4net.ILog _Log;

        private string _institutionName;
        private string _studyDescription;
        private string _studyFormattedInfo2;
        private string[] _bodyParts;
    }
}
