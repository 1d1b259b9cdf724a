using System.ComponentModel;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Represents generic state that can be associated with non-deterministic entity.
    /// </summary>
    public interface IState : INotifyPropertyChanged
    {
        /// <summary>
        /// Provides serial number of this state.
        /// Value is increased by at least 1 each time this state is changed.
        /// </summary>
        long SerialNumber { get; }
    }
}
