using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Model.Presentation
{
    /// <summary>
    /// This class represents the unique identifier of a color parameter.  
    /// This type is immutable.
    /// </summary>
    [DataContract(
            Name = "ColorId",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class ColorId : DictionaryId<ColorId>
    {
        /// <summary>
        /// Stores members a newer ColorId contract adds, so older clients pass them along instead
        /// of losing them.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new ColorId with the specified value.
        /// </summary>
        /// <param name="id">identifier value</param>
        public ColorId(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public ColorId() { }

        /// <summary>
        /// implements WCF forward compatibility via round-tripping of unrecognized data
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // Null for ids created in code; set by WCF when extra members arrive during
            // deserialization.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
