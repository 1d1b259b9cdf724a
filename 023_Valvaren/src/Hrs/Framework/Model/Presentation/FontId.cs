using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.Model.Presentation
{
    /// <summary>
    /// This class represents the unique identifier of a Font.    
    /// This type is immutable.
    /// </summary>
    [DataContract(
            Name = "FontId",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class FontId : DictionaryId<FontId>
    {
        /// <summary>
        /// Carries extra members from a newer FontId contract so re-serializing this id does not
        /// strip them.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new FontId with the specified value.
        /// </summary>
        /// <param name="id">identifier value</param>
        public FontId(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public FontId() { }

        /// <summary>
        /// implements WCF forward compatibility via round-tripping of unrecognized data
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // Set only by deserialization in the shown code; a FontId made from a string leaves it
            // null.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
