using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;

namespace Valvaren.Hrs.Framework.Model.Presentation
{
    /// <summary>
    /// This class represents the unique identifier of a Double parameter.  This type is immutable.
    /// </summary>
    [DataContract(
            Name = "DoubleId",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class DoubleId : DictionaryId<DoubleId>
    {
        /// <summary>
        /// Keeps unrecognised members of a newer DoubleId contract so they round-trip through this
        /// version intact.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new DoubleId with the specified name. 
        /// </summary>
        /// <param name="id">identifier value</param>
        public DoubleId(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public DoubleId() { }

        /// <summary>
        /// implements WCF forward compatibility via round-tripping of unrecognized data
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // The serializer fills this on read and emits it on write; code that builds ids leaves
            // it null.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
