using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Threading;

using Valvaren.Hrs.CliUtils;
using log4net;

namespace Valvaren.Hrs.DomainObjects
{
#pragma warning disable 1591
    public sealed partial class Patient : IPatient, IDisposable
    {
#pragma warning restore 1591

        #region .: Static methods :.

        /// <summary>
        /// Returns the patient for a given patient number read from AMIRA's i3 database.
        /// Please note that this does NOT open the amira database if it is not already open.
        /// </summary>
        /// <param name="id">The patient's ID which has the same value as the patient's number.</param>
        /// <returns>The identified patient.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the patient id is not greater than 0.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the patient could not be found.</exception>
        public static Patient FromId(long id)
        {
            Patient result = null;
            PatientCache patientMap = null;
            // Zero and negative numbers are rejected here, so they never reach the native cache
            // lookup.
            if (id <= 0) throw new ArgumentOutOfRangeException("id",
                "Patient Ids must be strictly positive.");
            try
            {
                Object [] objects = new object[0];

                patientMap = _map;
                result = null;
                patientMap.FromKey(id, out result, objects);
            }
            catch (SEHException e)
            {
                // Only this one SEH error code from the cache lookup is reported as a missing
                // patient; any other native error is rethrown unchanged, keeping its original
                // stack.
                if (e.ErrorCode == -2147467259)
                {
                    throw new ArgumentOutOfRangeException("id", (object)id, "Patient not found");
                }
                else
                {
                    throw;
                }
            }
            return result;
        }

        #endregion

        #region .: Fields and events :.

        public event PropertyChangedEventHandler PropertyChanged;
        private Dispatcher _dispatcher = null;
        private readonly ReentranceGuard _reentranceGuard = new ReentranceGuard();

        private static readonly PatientCache _map;

        private readonly PatientEventsListener _eventListener;
        private readonly msclr.com.PatientComPtr _patient;
        private readonly System.Collections.ObjectModel.ObservableCollection<IStudy> _studies;
        private DateTime _birthDate;
        private string _name;


        #endregion

        #region .: General :.
        /// <summary>
        /// Gets the patient's name.
        /// </summary>
        public String Name
        {
            // Reads are allowed only on the dispatcher's thread; VerifyAccess throws
            // InvalidOperationException on any other.
            get { _dispatcher.VerifyAccess(); return _name; }
        }

        /// <summary>
        /// Gets the patient's birth date.
        /// </summary>
        public DateTime BirthDate
        {
            get { _dispatcher.VerifyAccess(); return _birthDate; }
        }

        /// <summary>
        /// Gets the patient's id. Which is identical to his number.
        /// </summary>
        public String Id
        {
            get { _dispatcher.VerifyAccess(); return GetPatientID(); }
        }

        /// <summary>
        /// Gets the patient's studies.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<IStudy> Studies
        {
            get { _dispatcher.VerifyAccess(); return _studies; }
        }

        /// <summary>
        /// Unlike the public properties this does not call VerifyAccess, so any thread can fetch
        /// the dispatcher to marshal calls onto it.
        /// </summary>
        Dispatcher IDispatcherObject.Dispatcher
        {
            get { return _dispatcher; }
        }
        #endregion

        #region .: Internal stuff :.

        private void OnPropertyChanged(String propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
      
        #endregion

        #region .: Operations :.

        /// <summary>
        /// Updates the patient's information. Generates notifications as necessary
        /// </summary>
        /// <param name="studies">The study documents for the patient's studies.</param>
        /// <param name="name">The patient's name.</param>
        /// <param name="birthDate">The patient's date of birth.</param>
        private void UpdateInformation(IStudy[] studies, string name, DateTime birthDate)
        {
            // The guard spans every change and notification below, and its VerifyAccess runs
            // before any field is touched.
            using (ReentranceCheck reentranceCheck = new ReentranceCheck(_reentranceGuard))
            {
                reentranceCheck.VerifyAccess();

                // Notifications fire only when a value actually differs, so repeating identical
                // data raises no Name or BirthDate event.
                if (_name != name)
                {
                    _name = name;
                    OnPropertyChanged("Name");
                }
                if (_birthDate != birthDate)
                {
                    _birthDate = birthDate;
                    OnPropertyChanged("BirthDate");
                }

                // The existing collection is synchronized in place rather than replaced, so
                // anything bound to Studies keeps the same instance.
                CollectionSynchronizer<IStudy>.Synchronize(_studies, studies);
            }
        }

        #endregion

        #region .: Invoker classes  :.
        private delegate void UpdateInformationDelegate(Patient patient, IStudy[] studies, string name, DateTime birthDate);
        private static UpdateInformationDelegate _UpdateInformation;
        #endregion


        #region .: IDisposable Members :.

        internal void Deleted()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The finally block releases the event listener even when disposing the patient
                // pointer throws.
                try
                {
                    // COM RCW Finalize
                    ((IDisposable)_patient).Dispose();
                }
                finally
                {
                    // COM RCW Finalize
                    ((IDisposable)_eventListener).Dispose();
                }
            }
        }

        public void Reset()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            // The handles are already released above, so the runtime is told that no finalization
            // is needed.
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
