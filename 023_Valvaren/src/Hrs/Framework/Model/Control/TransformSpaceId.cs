using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;

namespace Valvaren.Hrs.Framework.Model.Control
{
    /// <summary>
    /// This class represents the unique identifier of a transform space.
    /// This type is immutable.
    /// </summary>
    [DataContract(
            Name = "TransformSpaceId",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class TransformSpaceId : DictionaryId<TransformSpaceId>
    {
        /// <summary>
        /// Keeps unknown members from a newer TransformSpaceId contract so a
        /// deserialize-then-serialize pass does not drop them.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new TransformSpaceId with the specified value.
        /// </summary>
        /// <param name="id">identifier value</param>
        public TransformSpaceId(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public TransformSpaceId() { }

        /// <summary>
        /// implements WCF forward compatibility via round-tripping of unrecognized data
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // The serializer owns this value; it stays null for ids built in code with the string
            // constructor.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
