using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Windows;
using System.ComponentModel;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Describes a specific view for a clinical socket.
    /// </summary>
    [DataContract(Name = "ViewDescription", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public sealed class ViewDescription : IExtensibleDataObject
    {
        /// <summary>
        /// Keeps members unknown to this contract so they survive a round trip.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        [DataMember(Name = "Placement")]
        private Rect _placement;
        [DataMember(Name = "GroupNbr")]
        private int _groupNbr;
        [DataMember(Name = "SocketNbr")]
        private int _socketNbr;
        [DataMember(Name = "SocketName")]
        private string _socketName;
        [DataMember(Name = "ReusePartialSocket")]
        private bool _reusePartialSocket;
        [DataMember(Name = "IsBlank")]
        private bool _isBlank;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewDescription"/> class.
        /// </summary>
        public ViewDescription()
            : this(default(Rect), 0, 0, string.Empty, false, true)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewDescription"/> class.
        /// </summary>
        /// <param name="placement">The placement.</param>
        public ViewDescription(Rect placement)
            : this(placement, 0, 0, string.Empty, false, true)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewDescription"/> class.
        /// </summary>
        /// <param name="placement">The placement.</param>
        /// <param name="groupNbr">The group NBR.</param>
        /// <param name="socketType">Type of the socket.</param>
        public ViewDescription(Rect placement, int groupNbr, ViewType socketType)
            : this(placement, groupNbr, 0, socketType.ToString(), false, false) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewDescription"/> class.
        /// </summary>
        /// <param name="placement">The placement.</param>
        /// <param name="groupNbr">The group NBR.</param>
        /// <param name="socketNbr">The socket NBR.</param>
        /// <param name="socketName">Name of the socket.</param>
        /// <param name="reusePartialSocket">if set to <c>true</c> [reuse partial socket].</param>
        public ViewDescription(Rect placement, int groupNbr, int socketNbr, string socketName, bool reusePartialSocket)
            : this(placement, groupNbr, socketNbr, socketName, reusePartialSocket, false) { }


        /// <summary>
        /// Initializes a new instance of the <see cref="ViewDescription"/> class.
        /// </summary>
        /// <param name="placement">The placement.</param>
        /// <param name="groupNbr">The group NBR.</param>
        /// <param name="socketNbr">The socket NBR.</param>
        /// <param name="socketName">Name of the socket.</param>
        /// <param name="reusePartialSocket">if set to <c>true</c> [reuse partial socket].</param>
        /// <param name="isBlank">if set to <c>true</c> [is blank].</param>
        public ViewDescription(Rect placement, int groupNbr, int socketNbr, string socketName, bool reusePartialSocket, bool isBlank)
        {
            _placement = placement;

            _groupNbr = groupNbr;

            _socketNbr = socketNbr;
            // The name is stored raw; SocketViewType resolves it to a view type and SocketName
            // maps the standard types to localized short names on read.
            _socketName = socketName;
            _reusePartialSocket = reusePartialSocket;
            _isBlank = isBlank;
        }

        /// <summary>
        /// Gets the placement.
        /// </summary>
        /// <value>The placement.</value>
        public Rect Placement
        {
            get
            {
                return _placement;
            }
        }

        /// <summary>
        /// Gets the group NBR.
        /// </summary>
        /// <value>The group NBR.</value>
        public int GroupNbr
        {
            get
            {
                return _groupNbr;
            }
        }

        /// <summary>
        /// Private but still serialized through its field; nothing shown here reads it.
        /// </summary>
        private int SocketNbr
        {
            get
            {
                return _socketNbr;
            }
        }

        /// <summary>
        /// Gets the type of the socket.
        /// </summary>
        /// <value>Type of the socket.</value>
        public ViewType SocketViewType
        {
            get
            {
                // This re-resolves the stored name on every read, so setting SocketName changes
                // the view type reported here as well.
                return ViewTypes.GetViewTypeForId(_socketName);
            }
        }

        /// <summary>
        /// Gets the socket name.
        /// </summary>
        /// <value>The socket name.</value>
        public string SocketName
        {
            get
            {
				// Standard types map to a localized abbreviation; any other name is returned as
				// stored, so a custom socket name passes through unchanged.
				ViewType socketViewType = this.SocketViewType;               
                if (socketViewType == ViewTypes.MprAxial) 
				{
                    return Localized._axialAbbrName;
				}
                else if (socketViewType == ViewTypes.MprCoronal)
                {
                    return Localized._coronalAbbrName;
                }
                else if (socketViewType == ViewTypes.MprSagittal)
                {
                    return Localized._sagittalAbbrName;
                }
                else if (socketViewType == ViewTypes.Blank) 
                {
                    return Localized._blankViewportName;
                }
                else if (socketViewType == ViewTypes.VRColor)
                {
                    return Localized._colorAbbrName;
                }
                else if (socketViewType == ViewTypes.VRMIP)
                {
                    return Localized._mipAbbrName;
                }
                else
                {
                    return _socketName;
                }
            }
            set
            {
                // The raw value is stored without mapping, so assigning a localized abbreviation
                // read from the getter stores that abbreviation, not the original type id.
                _socketName = value;
            }
        }


        /// <summary>
        /// Gets a value indicating whether [reuse partial socket].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [reuse partial socket]; otherwise, <c>false</c>.
        /// </value>
        public bool ReusePartialSocket
        {
            get
            {
                return _reusePartialSocket;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is blank.
        /// </summary>
        public bool IsBlank
        {
            get
            {
                return _isBlank;
            }
        }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Holds extra data that can be used for versioning (forward and backward
        /// compatible).
        /// 
        /// Note: in this code, ExtensionData is ignored.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// A clinical layout.
    /// </summary>
    [DataContract(Name = "ClinicalLayout", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public sealed class ClinicalLayout : IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        [DataMember(Name = "ViewDescriptions")]
        private ObservableCollection<ViewDescription> _viewDescriptions;
        /// <summary>
        /// Not a data member; it wraps _viewDescriptions so callers see changes but cannot modify
        /// the list, and it must be recreated whenever the inner collection is replaced.
        /// </summary>
        private ReadOnlyObservableCollection<ViewDescription> _readOnlyViewDescriptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClinicalLayout"/> class.
        /// </summary>
        public ClinicalLayout()
        {
            _viewDescriptions = new ObservableCollection<ViewDescription>();
            _readOnlyViewDescriptions = new ReadOnlyObservableCollection<ViewDescription>(_viewDescriptions);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClinicalLayout"/> class.
        /// </summary>
        /// <param name="viewDescriptions">The view descriptions.</param>
        public ClinicalLayout(List<ViewDescription> viewDescriptions)
        {
            // The list is copied, so later changes to the caller's list are not reflected in this
            // layout.
            _viewDescriptions = new ObservableCollection<ViewDescription>(viewDescriptions);
            _readOnlyViewDescriptions = new ReadOnlyObservableCollection<ViewDescription>(_viewDescriptions);
        }

        /// <summary>
        /// Gets the view descriptions.
        /// </summary>
        /// <value>The view descriptions.</value>
        public ReadOnlyObservableCollection<ViewDescription> ViewDescriptions
        {
            get
            {
                return _readOnlyViewDescriptions;
            }
        }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }
        #endregion

        /// <summary>
        /// The data contract serializer does not run constructors or initializers, so the read-only
        /// wrapper is null after deserialization until it is rebuilt here over the deserialized
        /// collection.
        /// </summary>
        [OnDeserialized]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "c")]
        private void InitROColl(StreamingContext c)
        {
            _readOnlyViewDescriptions = new ReadOnlyObservableCollection<ViewDescription>(_viewDescriptions);
        }
    }

    /// <summary>
    /// A group of clinical layouts.
    /// </summary>
    [DataContract(Name = "ClinicalLayouts", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public sealed class ClinicalLayouts : IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        [DataMember(Name = "Layouts")]
        private ObservableCollection<ClinicalLayout> _layouts;
        private ReadOnlyObservableCollection<ClinicalLayout> _readOnlyLayouts;
        [DataMember(Name = "Name")]
        private string _name;
        [DataMember(Name = "Id")]
        private string _id;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClinicalLayouts"/> class.
        /// </summary>
		public ClinicalLayouts()
		{
            _layouts = new ObservableCollection<ClinicalLayout>();
            _readOnlyLayouts = new ReadOnlyObservableCollection<ClinicalLayout>(_layouts);
            // Placeholder name and id used when the object is created without arguments.
            _name = "NoName";
            _id = "NoId";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClinicalLayouts"/> class.
        /// </summary>
        /// <param name="layouts">The available layouts.</param>
        /// <param name="name">The name.</param>
        /// <param name="id">The id.</param>
        public ClinicalLayouts(List<ClinicalLayout> layouts, string name, string id)
        {
            _layouts = new ObservableCollection<ClinicalLayout>(layouts);
            _readOnlyLayouts = new ReadOnlyObservableCollection<ClinicalLayout>(_layouts);
            _name = name;
            _id = id;
        }

        /// <summary>
        /// Gets the layouts.
        /// </summary>
        /// <value>The layouts.</value>
        public ReadOnlyObservableCollection<ClinicalLayout> Layouts
        {
            get
            {
                return _readOnlyLayouts;
            }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName
        {
            get
            {
                // The same localized name is returned for every instance, independent of Name and
                // Id.
                return Localized.MprSettingsName;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            get
            {
                return _id;
            }
        }
        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the read-only wrapper, which is null after deserialization because no
        /// constructor runs.
        /// </summary>
        [OnDeserialized]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "c")]
        private void InitROColl(StreamingContext c)
        {
            _readOnlyLayouts = new ReadOnlyObservableCollection<ClinicalLayout>(_layouts);
        }
    }

    /// <summary>
    /// A catalog of clinical socket layouts.
    /// </summary>
    [DataContract(Name = "LayoutCatalog", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public sealed class LayoutCatalog : IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;
        
        [DataMember(Name = "ClinicalApplicationLayouts")]
        private ObservableCollection<ClinicalLayouts> _clinicalApplicationLayouts;
        private ReadOnlyObservableCollection<ClinicalLayouts> _readOnlyClinicalApplicationLayouts;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutCatalog"/> class.
        /// </summary>
        public LayoutCatalog()
        {
            _clinicalApplicationLayouts =
                new ObservableCollection<ClinicalLayouts>();
            _readOnlyClinicalApplicationLayouts =
                new ReadOnlyObservableCollection<ClinicalLayouts>(_clinicalApplicationLayouts);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutCatalog"/> class.
        /// </summary>
        /// <param name="clinicalApplicationLayouts">The available layouts.</param>
        public LayoutCatalog(List<ClinicalLayouts> clinicalApplicationLayouts)
        {
            _clinicalApplicationLayouts =
                new ObservableCollection<ClinicalLayouts>(clinicalApplicationLayouts);
            _readOnlyClinicalApplicationLayouts =
                new ReadOnlyObservableCollection<ClinicalLayouts>(_clinicalApplicationLayouts);
        }

        /// <summary>
        /// Gets the available layouts.
        /// </summary>
        /// <value>The available layouts.</value>
        public ReadOnlyObservableCollection<ClinicalLayouts> ClinicalApplicationLayouts
        {
            get
            {
                return _readOnlyClinicalApplicationLayouts;
            }
        }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the read-only wrapper, which is null after deserialization because no
        /// constructor runs.
        /// </summary>
        [OnDeserialized]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "c")]
        private void InitROColl(StreamingContext c)
        {
            _readOnlyClinicalApplicationLayouts = new ReadOnlyObservableCollection<ClinicalLayouts>(_clinicalApplicationLayouts);
        }
    }
}
