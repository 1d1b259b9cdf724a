/*
 * Wraps one study of the DO server as a managed Study, with sequences and images shared through
 * caches keyed by sequence Guid and by frame number with SOP instance UID. The constructor fetches
 * the study by id, copies its descriptive fields once, loads the first sequence snapshot and only
 * then starts the event listener. Calls on the study go through a short-lived StudyHandle built
 * from _study.GetInterface(), whose reference is given back when the using block ends. The
 * listener's callbacks read the server on the thread they arrive on and post the managed update to
 * the dispatcher captured at construction. Most public members turn the server's HRESULT into a
 * bool: non-negative is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using msclr._detail;
using msclr.com;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Study: its construction over the study of the DO server, the reads the
    /// properties make, the events of its sink and the IStudy members that go to the server.
    /// </summary>
    public sealed partial class Study
    {
        /// <summary>
        /// The four delegates are built once and handed to Dispatcher.BeginInvoke with the study as
        /// first argument, so an event posts no new closure; their parameter lists fix the order of
        /// the argument arrays passed in StatusChanged and SequencesChanged.
        /// </summary>
        static Study()
        {
            _Log = log4net.LogManager.GetLogger(typeof(Study));
            _map = new CliUtils.StudyCache();
            _UpdatePatient = (study, patientId) => study.UpdatePatient(patientId);
            _UpdateStatus = (study, state) => study.UpdateStatus(state);
            _UpdateSequences = (study, sequences, version, checkForDerivedSequence, onClose) => study.UpdateSequences(sequences, version, checkForDerivedSequence, onClose);
            _CheckDerivedSequence = study => study.CheckDerivedSequence();
        }

        /// <summary>
        /// Opens the study of the server with the given id; a study the server does not hold fails
        /// as a native E_FAIL (SEHException), which FromId reports as out of range.
        /// </summary>
        internal unsafe Study(long id)
        {
            DO.IMcKDOStudy* study;
            // GetStudy returns an HRESULT; any negative value counts as failure and no holder is
            // built.
            if (DO.DomainObjectServer.Current.GetStudy(id, &study) < 0)
            {
                throw new SEHException("DO::GetStudy failed");
            }
            // The reference GetStudy handed out is released right after the holder is built, so
            // from here on the study is reached only through _study.
            _study = new StudyComPtr(study);
            SAL.ComObject.Release(study);
            // The dispatcher of the constructing thread receives every later status, sequence and
            // property update, so a Study must be created on the thread that should see those
            // updates.
            _dispatcher = Dispatcher.CurrentDispatcher;
            _sequences = new ObservableCollection<ISequence>();
            _framesOfReference = new ObservableCollection<IFrameOfReference>();
            // CreateSequence is the factory the cache calls when a Guid is not yet held;
            // CreateImage plays the same part for images.
            _sequencesById = new CliUtils.SequenceCache(CreateSequence);
            _imagesById = new CliUtils.ImageCache(CreateImage, 100);
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                _id = id;
                handle.op_MemberSelection()->GetAccessionNumber(out _accessionNumber);
                // The patient id is read through the study-info interface by casting the same
                // study pointer the handle holds.
                _patientId = DomainObjects.Module1.GetStudyPatientId((DO.IMcKDOStudyInfo*)handle.op_MemberSelection());
                string modality;
                handle.op_MemberSelection()->GetModality(out modality);
                // A null modality from the server is parsed as an empty string.
                _modality = Modality.FromString(modality ?? string.Empty);
                DO.StudyStateEnum state;
                handle.op_MemberSelection()->GetState(out state);
                _status = StatusFromStudyStateEnum(state);
                handle.op_MemberSelection()->GetCanLock(out _canLockStudy);
                handle.op_MemberSelection()->GetInstitutionName(out _institutionName);
                handle.op_MemberSelection()->GetDescription(out _studyDescription);
                handle.op_MemberSelection()->GetFormattedInfo(out _studyFormattedInfo2);
            }
            // The first snapshot is applied at once on this thread rather than posted, with
            // checkForDerivedSequence true and onClose false, so the sequence list is filled when
            // the constructor returns.
            uint version = 0;
            ISequence[] sequences = AcquireSequences(ref version);
            UpdateSequences(sequences, version, true, false);
            // The listener starts last, after every field is set, so no callback runs on a
            // half-built study.
            _eventListener = new CliUtils.StudyEventListener();
            _eventListener.StartListening(this, _study);
        }

        public StudyStatus StudyStatus
        {
            get
            {
                return _status;
            }
        }

        internal void Advised()
        {
        }

        /// <summary>
        /// The state is read now on the callback's thread; only the mapped StudyStatus is posted,
        /// and UpdateStatus applies it later at Normal priority.
        /// </summary>
        internal unsafe void StatusChanged()
        {
            DO.StudyStateEnum state;
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                handle.op_MemberSelection()->GetState(out state);
            }
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, _UpdateStatus, this, StatusFromStudyStateEnum(state));
        }

        internal void WorkingSetChanged()
        {
            // Only the counter changes here; nothing is read from the server or posted.
            _workingSetVersion++;
        }

        internal void SequencesChanged()
        {
            uint version = 0;
            ISequence[] sequences = AcquireSequences(ref version);
            // The array must follow the delegate's parameters after the study: sequences, version,
            // checkForDerivedSequence true, onClose false.
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, _UpdateSequences, this, new object[] { sequences, version, true, false });
        }

        internal unsafe void AllImagesSequenceChanged()
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                DO.IMcKDOSequence* sequence;
                // A null pointer from the server leaves _allImagesSequence null, since
                // SequenceFrom returns null for it.
                handle.op_MemberSelection()->GetAllImagesSequence(&sequence);
                // The field is set on the callback's thread; only the property notification goes
                // through the dispatcher.
                _allImagesSequence = SequenceFrom(sequence);
            }
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => OnPropertyChanged("AllImagesSequence")));
        }

        /// <summary>
        /// The sequences the server holds now, as managed sequences (one per server sequence, from
        /// the cache), with the version of this snapshot.
        /// </summary>
        private unsafe ISequence[] AcquireSequences(ref uint version)
        {
            List<ISequence> sequences = new List<ISequence>();
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                uint count;
                // Count and version come from one call, so the version labels the same snapshot
                // the loop then reads; the incoming value of version is overwritten.
                handle.op_MemberSelection()->GetSequenceCount(out count, out version);
                // Sequences are read by index from 0 to count-1; a count of 3 gives
                // GetSequence(0), GetSequence(1) and GetSequence(2), and a count of 0 gives an
                // empty array.
                for (uint i = 0; i < count; i++)
                {
                    DO.IMcKDOSequence* sequence;
                    handle.op_MemberSelection()->GetSequence(i, &sequence);
                    sequences.Add(SequenceFrom(sequence));
                }
            }
            return sequences.ToArray();
        }

        /// <summary>The managed sequence of a server sequence; the pointer's reference is taken over.</summary>
        private unsafe ISequence SequenceFrom(DO.IMcKDOSequence* sequence)
        {
            if (sequence == null)
            {
                return null;
            }
            Guid guid;
            sequence->GetId(out guid);
            ISequence result;
            // On a miss the pointer's reference goes into a new SequenceHandle that the cache's
            // factory keeps; on a hit the cached sequence is returned and the extra reference is
            // released, so each call ends with the reference either kept once or given back.
            if (!_sequencesById.TryGetValue(guid, out result))
            {
                _sequencesById.FromKey(guid, out result, new msclr._detail.SequenceHandle(sequence));
            }
            else
            {
                SAL.ComObject.Release(sequence);
            }
            return result;
        }

        /// <summary>
        /// The managed image of a server image, shared by every sequence that holds it; the server
        /// image goes to the cache as its pointer, so its holder is built only when the cache
        /// creates the image.
        /// </summary>
        internal unsafe IImage ImageFrom(DO.IMcKDOImage* image)
        {
            string sopInstanceUid;
            int frameNumber;
            image->GetId(out sopInstanceUid, out frameNumber);
            IImage result;
            // The pointer travels to the cache as an IntPtr, and CreateImage wraps it only when
            // the cache has no image for this id.
            _imagesById.FromKey(new ImageId(frameNumber, sopInstanceUid), out result, new IntPtr(image));
            // The caller's reference is released in every case once FromKey returns; a newly
            // created image holds the server image through the ComImageHandle built inside
            // FromKey.
            SAL.ComObject.Release(image);
            return result;
        }

        private unsafe IImage CreateImage(ImageId id, params object[] @params)
        {
            // With no pointer passed, the image is fetched from the study by id; for frame 2 of a
            // given UID this calls GetImage(uid, 2, ...), and a negative HRESULT throws.
            ComImageHandle image = @params.Length > 0 ? new ComImageHandle((DO.IMcKDOImage*)((IntPtr)@params[0]).ToPointer()) : null;
            if (image == null)
            {
                DO.IMcKDOImage* found;
                using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
                {
                    if (handle.op_MemberSelection()->GetImage(id.SopInstanceUid, id.FrameNumber, &found) < 0)
                    {
                        throw new SEHException("DO::GetImage failed");
                    }
                }
                image = new ComImageHandle(found);
                SAL.ComObject.Release(found);
            }
            return new Image(id, image, this);
        }

        /// <summary>The derived sequence is the one whose series this study derives images into.</summary>
        private unsafe void CheckDerivedSequence()
        {
            Guid derived;
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                handle.op_MemberSelection()->GetDerivedSequenceId(out derived);
            }
            ISequence sequence;
            // Guid.Empty means the study has no derived sequence; only a sequence already in the
            // cache is taken, and DerivedSequence is raised only when it changes.
            if (derived != Guid.Empty && _sequencesById.TryGetValue(derived, out sequence) && _derivedSequence != sequence)
            {
                _derivedSequence = sequence;
                OnPropertyChanged("DerivedSequence");
            }
        }

        private unsafe bool IsStudyOpen()
        {
            DO.StudyStateEnum state;
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                handle.op_MemberSelection()->GetState(out state);
            }
            // The study counts as open only when displayed, MPR ready or locked; every other state
            // gives false.
            return state == DO.StudyStateEnum.valvarenSTATE_DISPLAYED || state == DO.StudyStateEnum.valvarenSTATE_MPR_READY || state == DO.StudyStateEnum.valvarenSTATE_LOCKED;
        }

        private unsafe bool GetStudyPgpStatus()
        {
            bool pgpOrMaster;
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                handle.op_MemberSelection()->GetPgpOrMaster(out pgpOrMaster);
            }
            return pgpOrMaster;
        }

        private unsafe bool TryGetSourceCode(out string sourceCode)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                // True when the server call succeeds; the out string is whatever the server wrote.
                return handle.op_MemberSelection()->GetSourceCode(out sourceCode) >= 0;
            }
        }

        private unsafe bool TryGetBodyParts(out string[] bodyParts)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                return handle.op_MemberSelection()->GetBodyParts(out bodyParts) >= 0;
            }
        }

        private void InitializeWorkingSet()
        {
            // The property is read only for what its getter does; the value is not kept.
            WorkingSet workingSet = AnnotationWorkingSet;
        }

        public unsafe bool TryGetDerivedSeriesId(out string seriesUid, out int seriesNumber, bool createNew)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                // createNew is passed to the server as the first argument; the series UID and
                // number come back through the out parameters.
                return handle.op_MemberSelection()->GetDerivedSeriesId(createNew, out seriesUid, out seriesNumber) >= 0;
            }
        }

        public unsafe bool TryGetDerivedImageId(out string imageUid, out int imageNumber)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                return handle.op_MemberSelection()->GetDerivedImageId(out imageUid, out imageNumber) >= 0;
            }
        }

        public unsafe bool SetImageFlagStatus(string imageUid, string imageSourceFileName, string imageFileUid, bool flag)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                return handle.op_MemberSelection()->SetImageFlag(imageUid, flag) >= 0;
            }
        }

        public unsafe bool TryGetLatestStudyPresentation(out IStudyPresentation studyPresentation)
        {
            DO.IMcKDOStudyPresentation* presentation;
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                handle.op_MemberSelection()->GetLatestPresentation(&presentation);
            }
            // PresentationFrom turns a null pointer into null, which makes the method return
            // false.
            studyPresentation = PresentationFrom(presentation);
            return studyPresentation != null;
        }

        public unsafe bool TryGetStudyPresentationFromId(Guid id, out IStudyPresentation studyPresentation)
        {
            DO.IMcKDOStudyPresentation* presentation;
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                handle.op_MemberSelection()->GetPresentation(id, &presentation);
            }
            studyPresentation = PresentationFrom(presentation);
            return studyPresentation != null;
        }

        private unsafe IStudyPresentation PresentationFrom(DO.IMcKDOStudyPresentation* presentation)
        {
            if (presentation == null)
            {
                return null;
            }
            // The holder is built first and the raw reference released after, as in the
            // constructor.
            StudyPresentation result = new StudyPresentation(new StudyPresentationComPtr(presentation));
            SAL.ComObject.Release(presentation);
            return result;
        }

        public unsafe bool Add2DAnnotation(Annotation annotation, string imageUid, string seriesUid, bool isSlabThicknessMmZero, Matrix44 matrix)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                return handle.op_MemberSelection()->AddAnnotation(annotation.Id, imageUid, seriesUid) >= 0;
            }
        }

        public unsafe bool Remove2DAnnotation(Annotation annotation, string imageUid, string seriesUid)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                return handle.op_MemberSelection()->RemoveAnnotation(annotation.Id, imageUid, seriesUid) >= 0;
            }
        }

        public unsafe void ForceWSDirty(bool forceAdd, bool forceModify, bool forceDelete)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                handle.op_MemberSelection()->ForceWorkingSetDirty(forceAdd, forceModify, forceDelete);
            }
        }

        public unsafe bool TryLockStudy()
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                return handle.op_MemberSelection()->Lock() >= 0;
            }
        }

        public unsafe bool TryGetStudyLockedByInfo(out string lockedByFirstName, out string lockedByLastName, out string lockedByWID, out string lockedByWorkstation)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                return handle.op_MemberSelection()->GetLockedBy(out lockedByFirstName, out lockedByLastName, out lockedByWID, out lockedByWorkstation) >= 0;
            }
        }

        public unsafe bool TryGetWorkingSetIdentity(out PresentationSetIdentity workingSetID)
        {
            // false asks the server for the working set's identity;
            // TryGetLatestPresentationSetIdentity passes true for the latest set.
            return TryGetPresentationSetIdentity(false, out workingSetID);
        }

        public unsafe bool TryGetLatestPresentationSetIdentity(out PresentationSetIdentity latestSetID)
        {
            return TryGetPresentationSetIdentity(true, out latestSetID);
        }

        private unsafe bool TryGetPresentationSetIdentity(bool latest, out PresentationSetIdentity identity)
        {
            string author;
            DateTime date;
            Guid id;
            // identity stays null when the server call fails; it is built only after the handle
            // has been disposed.
            identity = null;
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                if (handle.op_MemberSelection()->GetPresentationSetIdentity(latest, out author, out date, out id) < 0)
                {
                    return false;
                }
            }
            identity = new PresentationSetIdentity(author, date, id);
            return true;
        }

        public unsafe bool TryStartJob(out uint jobId)
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                // The job id is whatever the server wrote; the return value is true only when
                // StartJob succeeds.
                return handle.op_MemberSelection()->StartJob(out jobId) >= 0;
            }
        }

        public unsafe void RefreshNewImages()
        {
            using (StudyHandle handle = new StudyHandle(_study.GetInterface()))
            {
                handle.op_MemberSelection()->RefreshNewImages();
            }
        }
    }
}
