using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Model.Presentation
{
    /// <summary>
    /// This class represents the unique identifier of a justification parameter.  
    /// This type is immutable.
    /// </summary>
    [DataContract(
            Name = "JustifyId",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class JustifyId : DictionaryId<JustifyId>
    {
        /// <summary>
        /// Keeps unknown JustifyId contract members so they survive a deserialize-then-serialize
        /// pass.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new JustifyId with the specified value.
        /// </summary>
        /// <param name="id">identifier value</param>
        public JustifyId(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public JustifyId() { }

        /// <summary>
        /// implements WCF forward compatibility via round-tripping of unrecognized data
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // Only the data contract serializer is expected to assign this; it is null otherwise.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
