#region Using Directives

using System.ComponentModel;

#endregion Using Directives

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// This is the base interface for presenters supporting in a Stackable Property Page UI View.
    /// </summary>
    public interface IPropertyPagePresenter : INotifyPropertyChanged
    {
        /// <summary>Gets the Name of the Page.</summary>
        string Name { get; }

        /// <summary>Gets whether the Page contents are dirty.</summary>
        bool IsDirty { get; }

        /// <summary>Saves any changes.</summary>
        void SaveChanges();

        /// <summary>Discards any unsaved changes.</summary>
        void DiscardChanges();
    }
}
