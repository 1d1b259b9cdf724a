using System.ComponentModel;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Represents an interface that is capable of being selected or active.
    /// </summary>
    public interface ISelectable : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets value indicating whether the object being selected. 
        /// </summary>
        Selection Selection { get; }

        /// <summary>
        /// Gets the SelectionMode of the object.
        /// </summary>
        SelectionMode SelectionMode { get; }

        /// <summary>
        /// Gets the selection state of the object.
        /// </summary>
        SelectionState SelectionState { get; }
    }
}
