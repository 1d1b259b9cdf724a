// Stand-in for Spring.NET (Spring.Core.dll): IApplicationContext, XmlApplicationContext (object
// definitions read from XML files, non-lazy singletons built at once) and StaticApplicationContext
// (objects registered in code, used as a parent context).
using System;
using System.Collections.Generic;
using Spring.Objects.Factory.Support;
using Spring.Objects.Factory.Xml;

namespace Spring.Context
{
    public interface IApplicationContext
    {
        IDictionary<string, object> GetObjectsOfType(Type type);
    }
}

namespace Spring.Context.Support
{
    using Spring.Context;

    public abstract class AbstractApplicationContext : IApplicationContext
    {
        protected AbstractApplicationContext(bool caseSensitive, IApplicationContext parent)
        {
            var parentContext = parent as AbstractApplicationContext;
            // A parent that is not an AbstractApplicationContext gives this context no parent
            // factory, so its objects are never found from here; Spring.NET keeps any
            // IApplicationContext as the parent.
            ObjectFactory = new DefaultListableObjectFactory(caseSensitive, parentContext == null ? null : parentContext.ObjectFactory);
        }

        public DefaultListableObjectFactory ObjectFactory { get; private set; }

        public object GetObject(string name) { return ObjectFactory.GetObject(name); }

        public bool ContainsObject(string name) { return ObjectFactory.ContainsObject(name); }

        public Type GetType(string name) { return ObjectFactory.GetType(name); }

        public string[] GetObjectDefinitionNames() { return ObjectFactory.GetObjectDefinitionNames(); }

        public IDictionary<string, object> GetObjectsOfType(Type type) { return ObjectFactory.GetObjectsOfType(type); }
    }

    public class StaticApplicationContext : AbstractApplicationContext
    {
        public StaticApplicationContext() : base(true, null) { }
    }

    public class XmlApplicationContext : AbstractApplicationContext
    {
        public XmlApplicationContext(params string[] configurationLocations)
            : this(true, null, configurationLocations) { }

        public XmlApplicationContext(bool caseSensitive, params string[] configurationLocations)
            : this(caseSensitive, null, configurationLocations) { }

        public XmlApplicationContext(bool caseSensitive, IApplicationContext parentContext, params string[] configurationLocations)
            : base(caseSensitive, parentContext)
        {
            var reader = new XmlObjectDefinitionReader(ObjectFactory);
            foreach (string location in configurationLocations)
            {
                reader.LoadObjectDefinitions(location);
            }
            ObjectFactory.PreInstantiateSingletons();
        }
    }
}
