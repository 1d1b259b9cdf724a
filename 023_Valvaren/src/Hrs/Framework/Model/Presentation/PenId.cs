using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;

namespace Valvaren.Hrs.Framework.Model.Presentation
{
    /// <summary>
    /// This class represents the unique identifier of a Pen parameter.  This type is immutable.
    /// </summary>
    [DataContract(
            Name = "PenId",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class PenId : DictionaryId<PenId>
    {
        /// <summary>
        /// Stores unrecognised members from a newer PenId contract so they are not lost on the way
        /// through.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new PenId with the specified name. 
        /// </summary>
        /// <param name="id">identifier value</param>
        public PenId(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public PenId() { }

        /// <summary>
        /// implements WCF forward compatibility via round-tripping of unrecognized data
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // WCF sets this during deserialization; ids built with the string constructor leave it
            // null.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
