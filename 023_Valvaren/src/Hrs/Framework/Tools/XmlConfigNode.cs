using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Valvaren.Hrs.Framework.Tools.Dictionary;

namespace Valvaren.Hrs.Framework.Tools
{
  public class XmlConfigNode : ConfigNodeBase
  {

    //
    // Here is an example of the configuration data that this class will parse
    //

    //  <configuration>
    //    <values>
    //      <value name="property1" value="value1" />
    //      <value name="property2" value="value2" />
    //    </values>
    //  </configuration>

    /// <summary>
    /// constructor
    /// </summary>
    protected XmlConfigNode(IDictionary<string, string> values)
      : base(values)
    {
    }

    /// <summary>
    /// Read the Stream containing XML configuration data for this module
    /// </summary>
    public static IConfigNode Read(Stream inputStream)
    {
      XmlDocument configDoc = new XmlDocument();
      // No resolver is set, so external DTDs and entities are never fetched while loading.
      configDoc.XmlResolver = null;

      // Read the XML configuration document
      configDoc.Load(inputStream);

      XmlElement rootElement = configDoc.DocumentElement;

      // The root name comparison is case-sensitive and ignores namespaces.
      if (configDoc.DocumentElement.Name != "configuration")
      {
        string invariantMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "root node of configuration data is invalid, got {0}, expected {1}",
            configDoc.DocumentElement.Name, XmlConfigNodeName.RootElement.Id);

        // HRS invalid inputParameter
        throw new ConfigNodeException(invariantMessage);
      }

      // Build a dictionary for the configuration values
      IDictionary<string, string> configValues = ParseConfiguration(rootElement);

      // Create a read only configuration node
      XmlConfigNode configNode = new XmlConfigNode(configValues);
      return configNode;
    }

    /// <summary>
    /// Create a default config node
    /// </summary>
    public static IConfigNode CreateDefaultConfigNode()
    {
      IDictionary<string, string> configValues = new Dictionary<string, string>();
      // Empty node: every lookup returns the caller's default.
      XmlConfigNode configNode = new XmlConfigNode(configValues);
      return configNode;
    }

    private static IDictionary<string, string> ParseConfiguration(XmlElement root)
    {
      IDictionary<string, string> values = new Dictionary<string, string>();

      // GetElementsByTagName searches all descendants, so values elements at any depth are merged
      // into one dictionary.
      XmlNodeList valuesElements = root.GetElementsByTagName(XmlConfigNodeName.ValuesElement.Id);

      foreach (XmlNode valueElement in valuesElements)
      {
        // Process the values element
        XmlNodeList valueNodes = valueElement.ChildNodes;

        foreach (XmlNode valueNode in valueNodes)
        {
          // Get the string values
          // all of the values are expected to be strings

          // HRS dont use valueNode.NodeType == XmlNodeType.Element
          if (valueNode.LocalName.Equals(XmlConfigNodeName.ValueElement.Id))
          {
            // A value element without a name attribute is silently skipped.
            XmlAttribute nameAttribute = (XmlAttribute)valueNode.Attributes.GetNamedItem(XmlConfigNodeName.NameAttribute.Id);

            if (nameAttribute != null)
            {
              string valueName = nameAttribute.Value;
              XmlAttribute valueAttribute = (XmlAttribute)valueNode.Attributes.GetNamedItem(XmlConfigNodeName.ValueAttribute.Id);

              if (valueAttribute != null)
              {
                string value = valueAttribute.Value;
                // Duplicate names overwrite earlier entries, so the last one in document order
                // wins.
                values[valueName] = value;
              }
              else
              {
                // The name is still recorded even with no value, so GetString returns null rather
                // than the default.
                values[valueName] = null;
              }
            }
          }
        }

      }

      return values;
    }
  }
}
