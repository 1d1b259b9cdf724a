// Stand-in for Spring.NET (Spring.Core.dll): the reader of object-definition XML files
// (<objects><object id=".." type=".." singleton=".." lazy-init=".." factory-method="..">
//  <constructor-arg value/ref/>, <property name value/ref/>, nested <value>, <list>,
//  <object></object></objects>).
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Spring.Objects.Factory.Support;

namespace Spring.Objects.Factory.Xml
{
    /// <summary>
    /// Reads an object-definition XML file into ObjectDefinition records and registers each
    /// top-level &lt;object&gt; element with the factory under its id attribute. Values stay raw
    /// until the factory converts them: strings, RuntimeObjectReference for ref, nested
    /// definitions, and ArrayList for &lt;list&gt;.
    /// </summary>
    public class XmlObjectDefinitionReader
    {
        private readonly DefaultListableObjectFactory _factory;

        public XmlObjectDefinitionReader(DefaultListableObjectFactory factory)
        {
            _factory = factory;
        }

        /// <summary>Reads a file and registers its definitions.</summary>
        public void LoadObjectDefinitions(string location)
        {
            var document = new XmlDocument();
            using (var stream = File.OpenRead(location))
            {
                document.Load(stream);
            }
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                var element = node as XmlElement;
                // Top-level elements other than <object>, such as <import> and <alias>, are
                // skipped here, while Spring.NET processes them.
                if (element == null || element.LocalName != "object") continue;
                _factory.RegisterObjectDefinition(Attribute(element, "id"), ParseObject(element));
            }
        }

        private ObjectDefinition ParseObject(XmlElement element)
        {
            string type = Attribute(element, "type");
            if (type == null) throw new ObjectCreationException("An <object> element has no type");
            var definition = new ObjectDefinition
            {
                TypeName = type,
                FactoryMethod = Attribute(element, "factory-method"),
                IsSingleton = !"false".Equals(Attribute(element, "singleton"), StringComparison.OrdinalIgnoreCase),
                IsLazyInit = "true".Equals(Attribute(element, "lazy-init"), StringComparison.OrdinalIgnoreCase),
            };
            foreach (XmlNode node in element.ChildNodes)
            {
                var child = node as XmlElement;
                if (child == null) continue;
                if (child.LocalName == "constructor-arg")
                {
                    definition.ConstructorArguments.Add(ParseValueHolder(child));
                }
                else if (child.LocalName == "property")
                {
                    definition.Properties.Add(new System.Collections.Generic.KeyValuePair<string, object>(Attribute(child, "name"), ParseValueHolder(child)));
                }
            }
            return definition;
        }

        /// <summary>The value of a constructor-arg or property: value/ref attribute or one child element.</summary>
        private object ParseValueHolder(XmlElement element)
        {
            string value = Attribute(element, "value");
            if (value != null) return value;
            string reference = Attribute(element, "ref");
            if (reference != null) return new RuntimeObjectReference(reference);
            foreach (XmlNode node in element.ChildNodes)
            {
                var child = node as XmlElement;
                if (child != null) return ParseValueElement(child);
            }
            throw new ObjectCreationException("<" + element.LocalName + "> has no value");
        }

        private object ParseValueElement(XmlElement element)
        {
            switch (element.LocalName)
            {
                case "value":
                    return element.InnerText;
                case "object":
                    return ParseObject(element);
                case "list":
                    var list = new ArrayList();
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        var child = node as XmlElement;
                        if (child != null) list.Add(ParseValueElement(child));
                    }
                    return list;
                default:
                    throw new ObjectCreationException("Unsupported element <" + element.LocalName + ">");
            }
        }

        private static string Attribute(XmlElement element, string name)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : null;
        }
    }
}
