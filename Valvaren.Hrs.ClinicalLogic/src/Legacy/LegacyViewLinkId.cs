using System.Runtime.Serialization;

namespace Valvaren.Hrs.ClinicalLogic.Legacy
{
    /// <summary>
    /// Object that identifies a view link
    /// </summary>
    [DataContract(Name = "ViewLinkId", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public class LegacyViewLinkId : IExtensibleDataObject
    {
        /// <summary>
        /// The names "LinkId" and "ParticipatingInLinkedGroup" are the stored contract names, so
        /// keep them unchanged for older saved layouts to load.
        /// </summary>
        [DataMember(Name = "LinkId")]
        private int _linkId;

        [DataMember(Name = "ParticipatingInLinkedGroup")]
        private bool _participatingInLinkedGroup;

        /// <summary>
        /// Gets or sets the link id.
        /// </summary>
        /// <value>The link id.</value>
        public int LinkId
        {
            // These plain accessors wrap the fields so the serializer reads and writes the fields,
            // not the properties.
            get
            {
                return _linkId;
            }

            set
            {
                _linkId = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [participating in linked group].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [participating in linked group]; otherwise, <c>false</c>.
        /// </value>
        public bool ParticipatingInLinkedGroup
        {
            get
            {
                return _participatingInLinkedGroup;
            }

            set
            {
                _participatingInLinkedGroup = value;
            }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
