using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic.Legacy
{
    /// <summary>
    /// A socket of an old MPR socket group, as saved: its name, view type and the MPR view context
    /// plugged into it.
    /// </summary>
    [DataContract(Name = "MprViewContextSocket", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public class LegacyMprViewContextSocket : IViewContextSocket, IExtensibleDataObject
    {
        [DataMember(Name = "Name")]
        public string Name { get; private set; }

        [DataMember(Name = "Description")]
        public string Description { get; private set; }

        [DataMember(Name = "ViewType")]
        public ViewType ViewType { get; private set; }

        [DataMember(Name = "ViewContext")]
        IViewContextMpr _viewContext;

        public Type ContextType
        {
            get { return typeof(IViewContextMpr); }
        }

        public IViewContext ViewContext
        {
            get { return _viewContext; }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { }
            remove { }
        }
    }
}
