using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// Common interface for pluggable socket group.
    /// </summary>
    internal interface IPluggableViewContextSocketGroup : IViewContextSocketGroupWithViewInitializationPolicy, IDisposable
    {
        /// <summary>
        /// Gets all pluggable sockets.
        /// </summary>
        /// <value>
        /// All pluggable sockets.
        /// </value>
        IEnumerable<IPluggableViewContextSocket> PluggableSockets { get; }

        /// <summary>
        /// Gets the specified views as key-value pairs of <see cref="ViewType"/> and <see cref="IPluggableViewContextSocket"/>. There may be mulitple sockets for the same view type.
        /// </summary>
        /// <param name="socketViewTypes">The view types.</param>
        /// <returns>The specified pluggable sockets.</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IEnumerable<KeyValuePair<ViewType, IPluggableViewContextSocket>> GetSockets(IEnumerable<ViewType> socketViewTypes);

        /// <summary>
        /// Gets the volume properties and services if they exist for the specified <see cref="IVolume3d"/> or returns false if they do not exist.
        /// </summary>
        /// <param name="volume">The volume.</param>
        /// <param name="existing">The volume properties and services if they exist on a view previously viewing this volume or null if there are no existing volume properties.</param>
        /// <returns>True if the volume properties and services already exist else false.</returns>
        bool TryGetExistingVolumePropertiesAndServices(IVolume3d volume, out VolumePropertiesAndServices existing);
    }
}
