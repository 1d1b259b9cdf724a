using System.Runtime.Serialization;

namespace Valvaren.Hrs.ClinicalLogic.Legacy
{
    /// <summary>
    /// The state an old MPR socket group shared among its views, as saved; its members are kept as
    /// read (today's groups rebuild their shared state from the views).
    /// </summary>
    [DataContract(Name = "MprViewContextSocketGroup.SharedState", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public class LegacyMprGroupSharedState : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
