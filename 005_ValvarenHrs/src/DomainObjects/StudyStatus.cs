namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// HRS Study Status. Provides a domain-only object/enum, W/O any binding to SAL statuses.
    /// </summary>
    public enum StudyStatus
    {
        /// <summary>
        /// Indicates a studyInfo object's status indicating a study is scheduled. No images have yet arrived.
        /// Maps to SAL RequestStatus.Scheduled
        /// </summary>
        Scheduled,

        /// <summary>
        /// Indicates a studyInfo object's status indicating a study is live (the RIS MPPS status is 'IN PROGRESS' and images are being acquired.
        /// Maps to SAL RequestStatus.Live
        /// </summary>
        Live,

        /// <summary>
        /// Indicates a studyInfo object's status indicating a study is performed (Status of scheduled StudyRef in DI = PERFORMED).
        /// Maps to SAL RequestStatus.Performed
        /// </summary>
        Performed,

        /// <summary>
        /// In Communicator / Diagnostics originally it was modeled as "PgpExists". Now Pgp is in sync with Communicator
        /// while Master is not - the Image Review workflow for Master doesn't allow 
        /// dictating reports. Yet they are both reviewed.
        /// Maps to SAL RequestStatus.Reviewed
        /// </summary>
        Reviewed,

        /// <summary>
        /// Indicates a studyInfo object's status indicating a study is overread (Status of scheduled StudyRef in DI = OVER_READ).
        /// Maps to SAL RequestStatus.Overread
        /// </summary>
        Overread,

        /// <summary>
        /// Indicates a studyInfo object's status indicating a study is dictated via ML Notes. 
        /// Currently this works only via tracking user activity related to dictating the study.
        /// Maps to SAL RequestStatus.Dictated
        /// </summary>
        Dictated,

        /// <summary>
        /// Indicates a studyInfo object's status indicating a study is transcribed via ML Notes. 
        /// Maps to SAL RequestStatus.Transcribed
        /// </summary>
        Transcribed,

        /// <summary>
        /// Indicates a studyInfo object's status indicating a study is reported in RIS (Status of scheduled StudyRef in DI = REPORTED).
        /// Maps to SAL RequestStatus.Reported
        /// </summary>
        Reported,

        /// <summary>
        /// Indicates a studyInfo object's status indicating a study is a teaching file (the RIS MPPS status is 'Complete' and the DICOM StudyStatusID is TEACHING).
        /// Maps to SAL RequestStatus.Teaching
        /// </summary>
        Teaching,

        /// <summary>
        /// Indicates a studyInfo object's status indicating a study could not be determined - most likely a delayed RIS request.
        /// Maps to SAL RequestStatus.Unknown
        /// </summary>
		Unknown,
        Displayed,
        MprReady,
        Closed,
        ReopenPending,
        Archived,
        Locked,
        ClosedByBackend,
        ClosedByDb,
        ClosedByBackup
    }
}
