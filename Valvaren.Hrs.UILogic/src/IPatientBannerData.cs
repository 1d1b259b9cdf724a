namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Interface that defines patient demographics data.  This interface is meant to totally
    /// decouple the data from the presentation.
    /// </summary>
    public interface IPatientBannerData
    {
        /// <summary>
        /// Gets or sets patient name line 1, which is the first and middle name.
        /// </summary>
        string PatientNameLine1 { get; set; }

        /// <summary>
        /// Gets or sets patient name line 2, which is the last name.
        /// </summary>
        string PatientNameLine2 { get; set; }

        /// <summary>
        /// Gets or sets patient Date Of Birth.
        /// </summary>
        string PatientDateOfBirth { get; set; }

        /// <summary>
        /// Gets or sets the patient age.
        /// </summary>
        string PatientAge { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the patient is deceased.
        /// </summary>
        bool PatientDeceased { get; set; }

        /// <summary>
        /// Gets or sets the patient Date Of Death.
        /// </summary>
        string PatientDateOfDeath { get; set; }

        /// <summary>
        /// Gets or sets the patient age at death.
        /// </summary>
        string PatientAgeAtDeath { get; set; }

        /// <summary>
        /// Gets or sets the patient gender.
        /// </summary>
        string PatientGender { get; set; }

        /// <summary>
        /// Gets or sets the patient empi.
        /// </summary>
        string PatientEmpi { get; set; }

        /// <summary>
        /// Gets or sets the patient empi status.
        /// </summary>
        string PatientEmpiStatus { get; set; }

        /// <summary>
        /// Gets or sets the patient public id.
        /// </summary>
        string PatientPublicId { get; set; }
    }
}
