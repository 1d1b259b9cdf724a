using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic.Legacy
{
    /// <summary>
    /// Base of the socket groups read from old saved layouts: its sockets are set by the group
    /// read, and a group is in use while a socket holds a view context.
    /// </summary>
    [DataContract(Name = "ViewContextSocketGroup", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public abstract class LegacyViewContextSocketGroup : IViewContextSocketGroup, IExtensibleDataObject
    {
        [DataMember(Name = "Name")]
        public string Name { get; private set; }

        [DataMember(Name = "Description")]
        public string Description { get; private set; }

        [DataMember(Name = "Id")]
        public Guid Id { get; private set; }

        public ReadOnlyObservableCollection<IViewContextSocket> Sockets { get; protected set; }

        public bool IsInUse
        {
            get { return Sockets != null && Sockets.Any(o => o != null && o.ViewContext != null); }
        }

        public abstract ExtensionDataObject ExtensionData { get; set; }

        public IEnumerable<IViewContextSocket> GetSockets(ViewType socketViewType)
        {
            return (Sockets ?? Enumerable.Empty<IViewContextSocket>()).Where(o => o != null && o.ViewType == socketViewType);
        }

        public bool ContainsSockets(IEnumerable<ViewType> socketViewTypes)
        {
            return socketViewTypes.Any() && socketViewTypes.All(o => GetSockets(o).Any());
        }

        public void Dispose()
        {
        }
    }
}
