using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;

namespace Valvaren.Hrs.Framework.Model.Presentation
{
    /// <summary>
    /// This class represents the unique identifier of a boolean parameter.  
    /// This type is immutable.
    /// </summary>
    [DataContract(
            Name = "BooleanId",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class BooleanId : DictionaryId<BooleanId>
    {
        /// <summary>
        /// Unknown data members from a newer BooleanId contract are parked here so they are written
        /// back out unchanged.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new BooleanId with the specified value.
        /// </summary>
        /// <param name="id">identifier value</param>
        public BooleanId(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public BooleanId() { }

        /// <summary>
        /// webservices forward compatibility
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // Only the data contract serializer is expected to set this; ids made in code leave it
            // null.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
