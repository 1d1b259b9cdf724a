using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// Common interface for pluggable socket.
    /// </summary>
    public interface IPluggableViewContextSocket : IViewContextSocket, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the view type supported by this pluggable socket.
        /// </summary>
        /// <value>
        /// The supported view type.
        /// </value>
        IEnumerable<ViewType> SupportedViewTypes { get; }

        /// <summary>
        /// Gets the view link id.
        /// </summary>
        /// <value>
        /// The view link id.
        /// </value>
        ViewLinkId ViewLinkId { get; }

        /// <summary>
        /// Detach all external view message handlers.
        /// </summary>
        void DetachExternalViewMessageHandlers();

        /// <summary>
        /// Requests the and apply view initialization policy.
        /// </summary>
        void RequestAndApplyViewInitializationPolicy();

        /// <summary>
        /// Gets the existing volume properties and services for the view context assigned to this socket, or null if there is no volume on the view context.
        /// </summary>
        /// <returns>volume properties and services</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "The method name has 'Get' in the title, but this does not mean a property would be more appropriate.")]
        VolumePropertiesAndServices GetExistingVolumePropertiesAndServices();
    }
}
