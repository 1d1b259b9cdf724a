using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using msclr._detail;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Patient: its construction over the patient of the DO server and the reads its
    /// information event makes.
    /// </summary>
    public sealed partial class Patient
    {
        static Patient()
        {
            _map = new PatientCache();
            _UpdateInformation = (patient, studies, name, birthDate) => patient.UpdateInformation(studies, name, birthDate);
        }

        /// <summary>
        /// Opens the patient of the server with the given number; a patient the server does not
        /// hold fails as a native E_FAIL (SEHException), which FromId reports as out of range.
        /// </summary>
        internal unsafe Patient(long id)
        {
            DO.IMcKDOPatient* patient;
            if (DO.DomainObjectServer.Current.GetPatient(id, &patient) < 0)
            {
                throw new SEHException("DO::GetPatient failed");
            }
            _patient = new msclr.com.PatientComPtr(patient);
            SAL.ComObject.Release(patient);
            _dispatcher = Dispatcher.CurrentDispatcher;
            _studies = new ObservableCollection<IStudy>();
            IStudy[] studies;
            string name;
            DateTime birthDate;
            ReadInformation(out studies, out name, out birthDate);
            UpdateInformation(studies, name, birthDate);
            _eventListener = new PatientEventsListener();
            _eventListener.StartListening(this, _patient);
        }

        private unsafe void ReadInformation(out IStudy[] studies, out string name, out DateTime birthDate)
        {
            long[] studyIds;
            using (PatientHandle handle = new PatientHandle(_patient.GetInterface()))
            {
                handle.op_MemberSelection()->GetName(out name);
                handle.op_MemberSelection()->GetBirthDate(out birthDate);
                handle.op_MemberSelection()->GetStudyIds(out studyIds);
            }
            List<IStudy> found = new List<IStudy>();
            foreach (long studyId in studyIds)
            {
                found.Add(Study.FromId(studyId));
            }
            studies = found.ToArray();
        }

        private unsafe string GetPatientID()
        {
            using (PatientHandle handle = new PatientHandle(_patient.GetInterface()))
            {
                string id;
                handle.op_MemberSelection()->GetPatientId(out id);
                return id;
            }
        }

        internal void Advised()
        {
        }

        /// <summary>The patient's information changed on the server: it is read again and applied on the dispatcher.</summary>
        internal void InformationChanged()
        {
            IStudy[] studies;
            string name;
            DateTime birthDate;
            ReadInformation(out studies, out name, out birthDate);
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, _UpdateInformation, this, new object[] { studies, name, birthDate });
        }
    }
}
