using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic.Legacy
{
    /// <summary>
    /// Legacy clinical collection holding MPR compare socket groups.
    /// </summary>
    [DataContract(Name = "MprCompareClinicalCollection", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix",
        Justification = "We understand what clinical collections are, honest.")]
    [KnownType("GetKnownTypes")]
    public partial class LegacyMprCompareClinicalCollection : IClinicalLogic, ISocketGroupFactory, IExtensibleDataObject
    {
        /// <summary>
        /// The member name "SocketGroups" is part of the stored contract, so renaming it stops
        /// older saved layouts from loading their groups. The field initializer does not run when
        /// the data contract serializer rebuilds the object, so the field relies on the saved data
        /// to fill it.
        /// </summary>
        [DataMember(Name = "SocketGroups")]
        private ObservableCollection<IViewContextSocketGroup> _socketGroups =
            new ObservableCollection<IViewContextSocketGroup>();

        /// <summary>
        /// Gets the socket groups.
        /// </summary>
        /// <value>The socket groups.</value>
        public ReadOnlyObservableCollection<IViewContextSocketGroup> SocketGroups
        {
            // Each read returns a new read-only wrapper over the same live collection, so callers
            // see later changes but can never add or remove groups through it.
            get { return new ReadOnlyObservableCollection<IViewContextSocketGroup>(_socketGroups); }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in use.
        /// </summary>
        /// <value><c>true</c> if this instance is in use; otherwise, <c>false</c>.</value>
        public bool IsInUse { get; set; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            // The id is fixed and never stored, so every instance of this legacy collection
            // reports the same id.
            get { return "LegacyMprCompare"; }
        }

        /// <summary>
        /// Gets or sets the instance id.
        /// </summary>
        /// <value>The instance id.</value>
        public System.Guid InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the display protocol context.
        /// </summary>
        /// <value>The display protocol context.</value>
        public IDisplayProtocolContext DisplayProtocolContext { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The known-type attribute finds this method by name through reflection, so renaming it or
        /// changing its signature breaks deserialization.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Called by KnownTypeAttribute.")]
        private static System.Type[] GetKnownTypes()
        {
            // Saved groups are declared as an interface type, so only the types listed here can be
            // read back from stored data.
            return new[]
                {
                    typeof (LegacyMprViewContextSocketGroup)
                };
        }
    }
}
