namespace Valvaren.Hrs
{
    using System;

    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.Sal;

    /// <summary>
    /// Concrete implementation of HrsUser for use in HRS.
    /// </summary>
    internal class User : IUser
    {
        /// <summary>
        /// The SAL user.
        /// </summary>
        private HrsUser _salUser;

        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        /// <param name="salUser">
        /// The sal user.
        /// </param>
        public User(HrsUser salUser)
        {
            _salUser = salUser;    
        }

        /// <summary>
        /// The is activity allowed.
        /// </summary>
        /// <param name="study">
        /// Study to check the security is being requested for.
        /// </param>
        /// <param name="activity">
        /// The activity.
        /// </param>
        /// <returns>
        /// True if the action is allowed, false if not.
        /// </returns>
        public bool IsActivityAllowed(IStudy study, string activity)
        {
            // The result defaults to false, so an activity counts as allowed only when the lookup
            // succeeds and reports true.
            bool valueIfNull = false;

            // A failed lookup forces the result to false, whatever the out value holds.
            if (!this._salUser.TryIsActivityAllowed(ConvertStatusToSalStatus(study), activity, ref valueIfNull))
            {
                valueIfNull = false;
            }

            return valueIfNull;
        }

        /// <summary>
        /// Determines whether an action or report can be performed by default without setting up, or whether if requires setup
        /// (first approval, then permission).
        /// </summary>
        /// <param name="study">
        /// Study to check the security is being requested for.
        /// </param>
        /// <param name="activity">
        /// Activity identifier.
        /// </param>
        /// <param name="description">
        /// Verbose description of the action/report that will be in the log.
        /// </param>
        /// <param name="isAllowedByDefault">
        /// True if the action/report is allowed by default. Indicates is the action can be done without setting up.
        /// </param>
        ///  <param name="isCriticalActivity">
        /// True if the action/report is a critical activity.
        /// </param>
        /// <returns>
        /// True if the system call succeeded or if there were no errors
        /// while attempting to reach the report.
        /// </returns>
        public bool IsActivityAllowedByDefault(IStudy study, string activity, string description, ref bool isAllowedByDefault, ref bool isCriticalActivity)
        {
            // This returns the first out value from the lookup, not the lookup's own success flag.
            // The remaining two values are passed straight through to the caller.
            bool valueIfNull = false;
            this._salUser.TryIsActivityAllowedByDefault(ConvertStatusToSalStatus(study), activity, description, ref valueIfNull, ref isAllowedByDefault, ref isCriticalActivity);
            return valueIfNull;
        }

        /// <summary>
        /// Converts the Study status to the SalStudyStatus.
        /// </summary>
        /// <param name="study">The study.</param>
        /// <returns>
        /// An appropriate SalStudyStatus.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// ConvertToSalStatus failed - study.StudyStatus is not a valid status
        /// </exception>
        private static HrsSalStudyStatus ConvertStatusToSalStatus(IStudy study)
        {
            HrsSalStudyStatus status = HrsSalStudyStatus.Unknown;
            // A null study throws before any mapping is done.
            switch (study.StudyStatus)
            {
                // Scheduled has no counterpart of its own and is sent as UNKNOWN, the same as
                // Unknown.
                case StudyStatus.Scheduled:
                    status = HrsSalStudyStatus.Unknown;
                    break;
                case StudyStatus.Live:
                    status = HrsSalStudyStatus.Live;
                    break;
                case StudyStatus.Performed:
                    status = HrsSalStudyStatus.Performed;
                    break;
                case StudyStatus.Reviewed:
                    status = HrsSalStudyStatus.Reviewed;
                    break;
                case StudyStatus.Overread:
                    status = HrsSalStudyStatus.Overread;
                    break;
                case StudyStatus.Dictated:
                    status = HrsSalStudyStatus.Dictated;
                    break;
                case StudyStatus.Transcribed:
                    status = HrsSalStudyStatus.Transcribed;
                    break;
                case StudyStatus.Reported:
                    status = HrsSalStudyStatus.Reported;
                    break;
                case StudyStatus.Teaching:
                    status = HrsSalStudyStatus.Teaching;
                    break;
                case StudyStatus.Unknown:
                    status = HrsSalStudyStatus.Unknown;
                    break;
                // Any status not listed here throws. A new StudyStatus value needs a case of its
                // own before users can be checked against such studies.
                default:
                    throw new ArgumentException("ConvertToSalStatus failed - study.StudyStatus is not a valid status");
            }

            return status;
        }
    }
}
