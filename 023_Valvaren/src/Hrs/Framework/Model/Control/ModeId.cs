using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;
using Valvaren.Hrs.Framework.Model.Presentation;

namespace Valvaren.Hrs.Framework.Model.Control
{
    /// <summary>
    /// This class represents the unique identifier of an input mode.  
    /// This type is immutable.
    /// </summary>
    [DataContract(
            Name = "ModeId",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public class ModeId : DictionaryId<ModeId>
    {
        /// <summary>
        /// Holds members sent by a newer contract version that this type does not know, so they
        /// survive a round trip.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new ModeId with the specified value.
        /// </summary>
        /// <param name="id">identifier value</param>
        public ModeId(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public ModeId() { }

        /// <summary>
        /// implements WCF forward compatibility via round-tripping of unrecognized data
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // Left null until the WCF data contract serializer fills it; nothing else in this type
            // reads it.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
