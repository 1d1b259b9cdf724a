using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Model;

namespace Valvaren.Hrs.Framework.Model.Presentation
{
    /// <summary>
    /// This class represents the unique identifier of a Integer32 parameter.  This type is immutable.
    /// </summary>
    [DataContract(
            Name = "Int32Id",
            Namespace = "http://schemas.vendor.example/Valvaren.Hrs/2009/08")]
    public sealed class Int32Id : DictionaryId<Int32Id>
    {
        /// <summary>
        /// Holds members a newer Int32Id contract sends that this version cannot map, so they are
        /// written back out.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Creates a new Int32Id with the specified name. 
        /// </summary>
        /// <param name="id">identifier value</param>
        public Int32Id(string id) : base(id) { }

        /// <summary>
        /// Reserved paramaterless constructor required for WCF serialization
        /// </summary>
        public Int32Id() { }

        /// <summary>
        /// webservices forward compatibility
        /// </summary>
        public override ExtensionDataObject ExtensionData
        {
            // Filled by WCF on read; ids constructed directly leave this null.
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
