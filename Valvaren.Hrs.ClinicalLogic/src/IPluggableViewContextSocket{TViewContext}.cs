using System.ComponentModel;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// Common interface for view context sockets that are pluggable using a view type.
    /// </summary>
    /// <typeparam name="TViewContext">The type of a view context which the socket is capable of plugging. Note that this type is not known until runtime so it cannot be used to implement the IViewContextSocket interface.</typeparam>
    public interface IPluggableViewContextSocket<TViewContext> : IPluggableViewContextSocket, IViewContextSocket<TViewContext>, INotifyPropertyChanged
                                                                 where TViewContext : IViewContext
    {
        /// <summary>
        /// Plugs a view context to a view type without plugging the group.
        /// </summary>
        /// <param name="viewType">The view type.</param>
        /// <param name="viewContext">The view context.</param>
        void PlugAsViewType(ViewType viewType, TViewContext viewContext);
    }
}
