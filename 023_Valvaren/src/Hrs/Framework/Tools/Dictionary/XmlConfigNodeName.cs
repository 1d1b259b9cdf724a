/*
 * Provides shared, data-contract-serializable name objects for the elements and attributes of the
 * XML configuration format, and XmlConfigNode compares names against their Id values while
 * parsing. IExtensibleDataObject support carries unknown serialized members through a round trip
 * in ExtensionData.
 */
using System.Runtime.Serialization;
namespace Valvaren.Hrs.Framework.Tools.Dictionary
{
  [DataContractAttribute(Name = "XmlConfigNodeName", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
  public class XmlConfigNodeName : DictionaryId<XmlConfigNodeName>, IExtensibleDataObject
  {
    private ExtensionDataObject _extensionDataObject;

    /// <summary>
    /// Each name is created once per type; the element and the attribute named "value" are separate
    /// instances with the same text, so each use site picks the one that matches its role.
    /// </summary>
    private static XmlConfigNodeName _RootElement = new XmlConfigNodeName("configuration");
    private static XmlConfigNodeName _ValuesElement = new XmlConfigNodeName("values");
    private static XmlConfigNodeName _ValueElement = new XmlConfigNodeName("value");

    private static XmlConfigNodeName _NameAttribute = new XmlConfigNodeName("name");
    private static XmlConfigNodeName _ValueAttribute = new XmlConfigNodeName("value");

    /// <summary>
    /// constructor
    /// </summary>
    public XmlConfigNodeName(string name)
      : base(name)
    {
    }

    /// <summary>
    /// Default Constructor
    /// </summary>
    public XmlConfigNodeName()
      : base()
    {
    }

    public override ExtensionDataObject ExtensionData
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

    public static XmlConfigNodeName RootElement
    {
      get { return _RootElement; }
    }

    public static XmlConfigNodeName ValuesElement
    {
      get { return _ValuesElement; }
    }

    public static XmlConfigNodeName ValueElement
    {
      get { return _ValueElement; }
    }

    public static XmlConfigNodeName NameAttribute
    {
      get { return _NameAttribute; }
    }

    public static XmlConfigNodeName ValueAttribute
    {
      get { return _ValueAttribute; }
    }
  }
}
