/*
 * A WCF data-contract fault with no fields of its own. ExtensionData holds members received during
 * deserialization that the contract does not declare, so they survive re-serialization.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// State that can be passed with exceptions
  /// </summary>
  [DataContract(Name = "VolumeServiceCallAbortedFault",
                Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
  public class VolumeServiceCallAbortedFault : IExtensibleDataObject
  {
    ExtensionDataObject _extensionDataObject;
    public ExtensionDataObject ExtensionData
    {
      get
      {
        return _extensionDataObject;
      }
      set
      {
        _extensionDataObject = value;
      }
    }
  }
}
