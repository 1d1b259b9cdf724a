using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Control {
  /// <summary>
  /// ToolId is a structure that allows clients to access custom and standard tools, commands,
  /// and modes by their unique IDs.
  /// </summary>
  [DataContract(Name = "ToolId", Namespace = "http://www.mig.synolin.example/Valvaren.Hrs/2009/08")]
  public class ToolId : DictionaryId<ToolId> {
    /// <summary>
    /// Holds members that this contract does not know about, so they survive a round trip through
    /// serialization.
    /// </summary>
    private ExtensionDataObject _extensionDataObject;

    #region "Constructors"
    /// <summary>
    /// Identity comes from the id string held by the base class.
    /// </summary>
    public ToolId(string id)
      : base(id) {
    }

    /// <summary>
    /// Parameterless constructor, used where an instance has to be created before its id is set.
    /// </summary>
    public ToolId() {
    }
    #endregion

    /// <summary>
    /// Ids order by their strings, compared ordinally.
    /// </summary>
    public int CompareTo(ToolId other) {
      return string.CompareOrdinal(Id, ReferenceEquals(other, null) ? null : other.Id);
    }

    #region IExtensibleDataObject Members
    public override ExtensionDataObject ExtensionData {
      get { return _extensionDataObject; }
      set { _extensionDataObject = value; }
    }
    #endregion
  }
}
