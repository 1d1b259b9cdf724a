// Stand-in for Spring.NET (Spring.Core.dll): the object factory behind its application contexts.
// It holds object definitions (type or static factory method, constructor arguments, properties,
// singleton or not) and registered singletons, and builds the objects by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spring.Util;

namespace Spring.Objects.Factory.Support
{
    /// <summary>A reference to another object by name (ref="..").</summary>
    public class RuntimeObjectReference
    {
        public RuntimeObjectReference(string objectName) { ObjectName = objectName; }
        public string ObjectName { get; private set; }
    }

    /// <summary>One &lt;object&gt; element as read.</summary>
    public class ObjectDefinition
    {
        public string TypeName;
        public string FactoryMethod;
        public bool IsSingleton = true;
        public bool IsLazyInit;
        public readonly List<object> ConstructorArguments = new List<object>();
        public readonly List<KeyValuePair<string, object>> Properties = new List<KeyValuePair<string, object>>();
    }

    public class DefaultListableObjectFactory
    {
        private readonly Dictionary<string, ObjectDefinition> _definitions;
        private readonly List<string> _definitionNames = new List<string>();
        private readonly Dictionary<string, object> _singletons;
        private readonly DefaultListableObjectFactory _parent;

        public DefaultListableObjectFactory(bool caseSensitive, DefaultListableObjectFactory parent)
        {
            var comparer = caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
            _definitions = new Dictionary<string, ObjectDefinition>(comparer);
            _singletons = new Dictionary<string, object>(comparer);
            _parent = parent;
        }

        public void RegisterObjectDefinition(string name, ObjectDefinition definition)
        {
            if (!_definitions.ContainsKey(name)) _definitionNames.Add(name);
            _definitions[name] = definition;
        }

        public void RegisterSingleton(string name, object singleton)
        {
            _singletons[name] = singleton;
        }

        public string[] GetObjectDefinitionNames()
        {
            return _definitionNames.ToArray();
        }

        public bool ContainsObject(string name)
        {
            return _singletons.ContainsKey(name) || _definitions.ContainsKey(name) || (_parent != null && _parent.ContainsObject(name));
        }

        public object GetObject(string name)
        {
            object singleton;
            if (_singletons.TryGetValue(name, out singleton)) return singleton;
            ObjectDefinition definition;
            if (!_definitions.TryGetValue(name, out definition))
            {
                if (_parent != null) return _parent.GetObject(name);
                throw new NoSuchObjectDefinitionException(name);
            }
            object result;
            try
            {
                // Nothing here marks an object as being in creation, so definitions that refer to
                // each other recurse until the stack overflows; Spring.NET tracks the objects in
                // creation and does not recurse endlessly on such a cycle.
                result = Create(definition);
            }
            catch (Exception e)
            {
                throw new ObjectCreationException("Error creating object '" + name + "': " + e.Message, e);
            }
            if (definition.IsSingleton) _singletons[name] = result;
            return result;
        }

        /// <summary>The type of the named object, from its definition where it has no factory method.</summary>
        public Type GetType(string name)
        {
            object singleton;
            if (_singletons.TryGetValue(name, out singleton)) return singleton == null ? null : singleton.GetType();
            ObjectDefinition definition;
            if (!_definitions.TryGetValue(name, out definition))
            {
                if (_parent != null) return _parent.GetType(name);
                throw new NoSuchObjectDefinitionException(name);
            }
            if (definition.FactoryMethod == null) return TypeResolutionUtils.ResolveType(definition.TypeName);
            object built = GetObject(name);
            return built == null ? null : built.GetType();
        }

        /// <summary>Builds (or takes) every defined object that is an instance of type, by name.</summary>
        public IDictionary<string, object> GetObjectsOfType(Type type)
        {
            var result = new Dictionary<string, object>();
            foreach (string name in _definitionNames)
            {
                object value = GetObject(name);
                if (type.IsInstanceOfType(value)) result[name] = value;
            }
            foreach (var pair in _singletons)
            {
                if (!result.ContainsKey(pair.Key) && type.IsInstanceOfType(pair.Value)) result[pair.Key] = pair.Value;
            }
            return result;
        }

        /// <summary>Builds every singleton that is not lazy, in definition order.</summary>
        public void PreInstantiateSingletons()
        {
            foreach (string name in _definitionNames)
            {
                var definition = _definitions[name];
                if (definition.IsSingleton && !definition.IsLazyInit) GetObject(name);
            }
        }

        private object Create(ObjectDefinition definition)
        {
            Type type = TypeResolutionUtils.ResolveType(definition.TypeName);
            var args = definition.ConstructorArguments.Select(Resolve).ToArray();
            object instance;
            if (definition.FactoryMethod != null)
            {
                var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == definition.FactoryMethod);
                var method = (MethodInfo)SelectMethod(methods.Cast<MethodBase>(), args);
                instance = method.Invoke(null, ConvertArguments(method, args));
            }
            else if (args.Length == 0 && type.IsValueType)
            {
                instance = Activator.CreateInstance(type);
            }
            else
            {
                var constructor = (ConstructorInfo)SelectMethod(type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), args);
                instance = constructor.Invoke(ConvertArguments(constructor, args));
            }
            foreach (var property in definition.Properties)
            {
                SetProperty(instance, property.Key, Resolve(property.Value));
            }
            // No init method, IInitializingObject.AfterPropertiesSet call, aware interface or
            // object post-processor runs on the new object here, whereas Spring.NET runs them once
            // the properties are set.
            return instance;
        }

        private static void SetProperty(object instance, string name, object value)
        {
            var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            PropertyInfo property = instance.GetType().GetProperty(name, flags);
            if (property != null && property.CanWrite)
            {
                property.SetValue(instance, TypeResolutionUtils.ConvertValue(value, property.PropertyType), null);
                return;
            }
            FieldInfo field = instance.GetType().GetField(name, flags);
            if (field == null) throw new MissingMemberException(instance.GetType().FullName, name);
            field.SetValue(instance, TypeResolutionUtils.ConvertValue(value, field.FieldType));
        }

        /// <summary>Resolves references, inner definitions and lists to the values they stand for.</summary>
        private object Resolve(object value)
        {
            var reference = value as RuntimeObjectReference;
            if (reference != null) return GetObject(reference.ObjectName);
            var inner = value as ObjectDefinition;
            if (inner != null) return Create(inner);
            var list = value as IList;
            if (list != null && !(value is Array))
            {
                var resolved = new ArrayList();
                foreach (var item in list) resolved.Add(Resolve(item));
                return resolved;
            }
            return value;
        }

        /// <summary>Picks the member whose parameters take the arguments in their order.</summary>
        private static MethodBase SelectMethod(IEnumerable<MethodBase> candidates, object[] args)
        {
            // The first candidate in reflection order whose parameters all accept the arguments
            // wins; Spring.NET instead weighs how closely each candidate's parameter types fit the
            // arguments.
            foreach (var candidate in candidates)
            {
                var parameters = candidate.GetParameters();
                if (parameters.Length != args.Length) continue;
                if (parameters.Select((p, i) => TypeResolutionUtils.CanConvert(args[i], p.ParameterType)).All(ok => ok)) return candidate;
            }
            throw new MissingMethodException("No constructor or factory method takes the " + args.Length + " configured argument(s)");
        }

        private static object[] ConvertArguments(MethodBase method, object[] args)
        {
            return method.GetParameters().Select((p, i) => TypeResolutionUtils.ConvertValue(args[i], p.ParameterType)).ToArray();
        }
    }
}
