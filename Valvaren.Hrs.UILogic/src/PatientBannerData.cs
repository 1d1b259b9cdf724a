namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Patient banner data encapsulation
    /// </summary>
    public class PatientBannerData : IPatientBannerData
    {
        // Patient name line 1 (MR)
        private string patientNameLine1;

        // Patient name line 2 (First name + Middle name + Last name)
        private string patientNameLine2;

        // Patient date of birth (Format dd.mm.yyyy)
        private string patientDateOfBirth;

        // Patient Age (Format XXyYmZd, ex 10y9m3d; 
        // For age less than 24 months, only excat age in month is displayed, 
        // 	e.g. 11m_13d means the child is 11 months and 13 days old, 
        // 			 1y12d means the child is 12 months and 12 days old) 
        private string patientAge;

        // Indicate that the patient is deceased
        private bool patientDeceased;

        // Patient Date of death (if Deceased = true. Format dd.mm.yyyy)
        private string patientDateOfDeath;

        // Patient Age at Death
        private string patientAgeAtDeath;

        // Patient Gender (M/F/U)
        private string patientGender;

        // Patient EMPI
        private string patientEmpi;

        // Patient EMPI status (Confirmed/Not Confirmed)
        private string patientEmpiStatus;

        // Patient Local ID#
        private string patientPublicId;

        /// <summary>
        /// Patient name line 1 (MR)
        /// </summary>
        public string PatientNameLine1
        {
            // Plain storage. No field is validated or formatted here, so callers must supply
            // display-ready text in the formats the summaries describe.
            get
            {
                return patientNameLine1;
            }
            set
            {
                patientNameLine1 = value;
            }
        }

        /// <summary>
        /// Patient name line 2 (First name + Middle name + Last name)
        /// </summary>
        public string PatientNameLine2
        {
            get
            {
                return patientNameLine2;
            }
            set
            {
                patientNameLine2 = value;
            }
        }

        /// <summary>
        /// Patient date of birth (Format dd.mm.yyyy)
        /// </summary>
        public string PatientDateOfBirth
        {
            // Dates are kept as strings, so nothing parses or range-checks them. An unset date
            // stays null.
            get
            {
                return patientDateOfBirth;
            }
            set
            {
                patientDateOfBirth = value;
            }
        }

        /// <summary>
        /// Patient Age (Format XXyYmZd, ex 10y9m3d; 
        /// For age less than 24 months, only excat age in month is displayed, 
        /// e.g. 11m_13d means the child is 11 months and 13 days old, 
        /// 1y12d means the child is 12 months and 12 days old)
        /// </summary>
        public string PatientAge
        {
            // Age arrives preformatted. This class neither computes it from the date of birth nor
            // checks that the two agree.
            get
            {
                return patientAge;
            }
            set
            {
                patientAge = value;
            }
        }

        /// <summary>
        /// Indicate that the patient is deceased
        /// </summary>
        public bool PatientDeceased
        {
            // PatientDeceased is independent of PatientDateOfDeath and PatientAgeAtDeath. Nothing
            // here keeps them consistent, so setting one never fills or clears the others.
            get
            {
                return patientDeceased;
            }
            set
            {
                patientDeceased = value;
            }
        }

        /// <summary>
        /// Patient Date of death (if Deceased = true. Format dd.mm.yyyy)
        /// </summary>
        public string PatientDateOfDeath
        {
            get
            {
                return patientDateOfDeath;
            }
            set
            {
                patientDateOfDeath = value;
            }
        }

        /// <summary>
        /// Patient Age at Death
        /// </summary>
        public string PatientAgeAtDeath
        {
            // Age at death is held as given, with no link to the stored dates.
            get
            {
                return patientAgeAtDeath;
            }
            set
            {
                patientAgeAtDeath = value;
            }
        }

        /// <summary>
        /// Patient Gender (M/F/U)
        /// </summary>
        public string PatientGender
        {
            // Gender is free text. Values other than M, F or U are stored as given.
            get
            {
                return patientGender;
            }
            set
            {
                patientGender = value;
            }
        }

        /// <summary>
        /// Patient EMPI
        /// </summary>
        public string PatientEmpi
        {
            get
            {
                return patientEmpi;
            }
            set
            {
                patientEmpi = value;
            }
        }

        /// <summary>
        /// Patient EMPI status (Confirmed/Not Confirmed)
        /// </summary>
        public string PatientEmpiStatus
        {
            // The status is stored as given and is not tied to whether PatientEmpi is set.
            get
            {
                return patientEmpiStatus;
            }
            set
            {
                patientEmpiStatus = value;
            }
        }

        /// <summary>
        /// Patient Local ID#
        /// </summary>
        public string PatientPublicId
        {
            get
            {
                // Every field defaults to null, or false for PatientDeceased, until assigned.
                return patientPublicId;
            }
            set
            {
                patientPublicId = value;
            }
        }


    }
}
