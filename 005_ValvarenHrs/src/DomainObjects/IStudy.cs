using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Study object. Represents the tree under a studies list item in a application.
    /// </summary>
    public interface IStudy : INotifyPropertyChanged, IDispatcherObject
    {
        /// <summary>
        /// Gets the HRS unique identifier.
        /// </summary>
        long Id { get; }

        /// <summary>
        /// Study Accession Number
        /// </summary>
        string AccessionNumber { get; }

        /// <summary>
        /// Gets the patient this study belongs to.
        /// </summary>
        IPatient Patient { get; }

        /// <summary>
        /// DICOM modality at the study level (or SYNC file level).
        /// In theory, a study could have 1 or more modalities (se DICOM Hierarchy diagram), but
        /// there is only 1 such attribute in the DICOM header attributes, thus one modality per study.
        /// </summary>
        Modality Modality { get; }

        /// <summary>
        /// Study details formatted for display.
        /// </summary>
        string StudyFormattedInfo2 { get; }

        /// <summary>
        /// Gets the sequences.
        /// </summary>
        /// <remarks>
        /// By appending a derived sequence, the study status is updated to match the derived sequence status.
        /// </remarks>
        ObservableCollection<ISequence> Sequences { get; }

        /// <summary>
        /// Gets the frame of references maintained by this study.
        /// </summary>
        ObservableCollection<IFrameOfReference> FramesOfReference { get; }

        /// <summary>
        /// Gets the study status.
        /// </summary>
        StudyStatus StudyStatus { get; }

        /// <summary>
        /// Gets the derived sequence if one has been appended.
        /// </summary>
        ISequence DerivedSequence { get; }

        /// <summary>
        /// Sequence containing all the images in this study
        /// </summary>
        ISequence AllImagesSequence { get; }

        /// <summary>
        /// Sequence containing all the flagged images in this study
        /// </summary>
        ISequence AllFlaggedImagesSequence { get; }

        /// <summary>
        /// Gets the source code.
        /// </summary>
        string SourceCode { get; }
        /// <summary>
        /// Institution name as given in the study header.
        /// </summary>
        string InstitutionName { get; }
        /// <summary>
        /// Free-text study description.
        /// </summary>
        string StudyDescription { get; }
        /// <summary>
        /// Body parts examined; a study may list more than one.
        /// </summary>
        string[] BodyParts { get; }

        /// <summary>
        /// Gets the image associated with the input image id.
        /// </summary>
        /// <param name="id">The SOP instance of the image</param>
        /// <remarks>
        /// The SOP Instance UID is enough to uniquely identify an image in general.
        /// </remarks>
        IImage GetImage(ImageId id);

        /// <summary>
        /// Whether TryLockStudy may be attempted for this study.
        /// </summary>
        bool CanLockStudy { get; }

        /// <summary>
        /// With createNew set, a new derived series identifier may be made rather than the existing
        /// one reused.
        /// </summary>
        bool TryGetDerivedSeriesId(out string seriesUid, out int seriesNumber, bool createNew);

        /// <summary>
        /// Gives the UID and number for the next derived image.
        /// </summary>
        bool TryGetDerivedImageId(out string imageUid, out int imageNumber);

        /// <summary>
        /// The image is named by UID, source file and file UID together.
        /// </summary>
        bool SetImageFlagStatus(string imageUid, string imageSourceFileName, string imageFileUid, bool flag);

        /// <summary>
        /// Returns false when the study has no stored presentation.
        /// </summary>
        bool TryGetLatestStudyPresentation(out IStudyPresentation studyPresentation);

        /// <summary>
        /// Looks a presentation up by its Guid; returns false when none has that id.
        /// </summary>
        bool TryGetStudyPresentationFromId(Guid id, out IStudyPresentation studyPresentation);

        /// <summary>
        /// The matrix places the annotation; isSlabThicknessMmZero tells whether it lies on a thin
        /// slice.
        /// </summary>
        bool Add2DAnnotation(Annotation annotation, string imageUid, string seriesUid, bool isSlabThicknessMmZero, Matrix44 matrix);

        /// <summary>
        /// Image and series UIDs must match the ones given to Add2DAnnotation.
        /// </summary>
        bool Remove2DAnnotation(Annotation annotation, string imageUid, string seriesUid);

        /// <summary>
        /// Each argument forces the working set to count as dirty for additions, changes or
        /// deletions.
        /// </summary>
        void ForceWSDirty(bool forceAdd, bool forceModify, bool forceDelete);

        /// <summary>
        /// Returns false when the lock is not taken; TryGetStudyLockedByInfo then tells who holds
        /// it.
        /// </summary>
        bool TryLockStudy();

        /// <summary>
        /// Returns who holds the lock on the study and from which workstation.
        /// </summary>
        bool TryGetStudyLockedByInfo(out string lockedByFirstName, out string lockedByLastName, out string lockedByWID, out string lockedByWorkstation);

        /// <summary>
        /// True when the study is PGP or master.
        /// </summary>
        bool IsPgpOrMaster { get; }

        /// <summary>
        /// Reads the annotation presentation from the stream; GetAnnotationPresentation gives it
        /// back.
        /// </summary>
        void SetAnnotationPresentation(Stream presentationStream);

        Stream GetAnnotationPresentation();

        /// <summary>
        /// Identity of the working set, or false when there is none.
        /// </summary>
        bool TryGetWorkingSetIdentity(out PresentationSetIdentity workingSetID);

        /// <summary>
        /// Identity of the latest saved presentation set, or false when there is none.
        /// </summary>
        bool TryGetLatestPresentationSetIdentity(out PresentationSetIdentity latestSetID);

        /// <summary>
        /// Starts background job.
        /// This job will create the digital breast tomosynthrsis sequence.
        /// </summary>
        /// <returns>true if job start has been scheduled, false otherwise.</returns>
        bool TryStartJob(out uint jobId);

        /// <summary>
        /// Refresh image data from LD when the study changes
        /// </summary>
        void RefreshNewImages();
    }
}
