using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Patient object. Represents a patient.
    /// </summary>
    public interface IPatient : INotifyPropertyChanged, IDispatcherObject
    {
        /// <summary>
        /// Patient name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Patient Identifier
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Patient Birth Date
        /// </summary>
        System.DateTime BirthDate { get; }

        /// <summary>
        /// Gets the patient's studies.
        /// </summary>
        ObservableCollection<IStudy> Studies { get; }
    }
}
