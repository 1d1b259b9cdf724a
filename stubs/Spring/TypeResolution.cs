// Stand-in for Spring.NET (Spring.Core.dll): type-name resolution and value conversion as its
// object definitions and T(...) expressions use them ("Full.Type, Assembly", "Full.Type",
// the aliases "string" and "int", generic names "List<string>").
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Spring.Core;

namespace Spring.Util
{
    public static class TypeResolutionUtils
    {
        private static readonly Dictionary<string, Type> Aliases = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "string", typeof(string) }, { "int", typeof(int) },
        };

        /// <summary>
        /// Resolves "Full.Type, Assembly", "Full.Type" or "Generic&lt;Arg, ...&gt;". A type whose
        /// named assembly can't be loaded is looked for by full name in the loaded assemblies, since
        /// the parts named in configuration files may be merged into another assembly.
        /// </summary>
        public static Type ResolveType(string typeName)
        {
            string name = typeName.Trim();
            Type type;
            if (Aliases.TryGetValue(name, out type)) return type;
            int open = name.IndexOf('<');
            if (open > 0)
            {
                int close = name.LastIndexOf('>');
                var args = SplitTopLevel(name.Substring(open + 1, close - open - 1)).Select(ResolveType).ToArray();
                string rest = name.Substring(close + 1).Trim().TrimStart(',');
                string definition = name.Substring(0, open).Trim() + "`" + args.Length + (rest.Length > 0 ? ", " + rest : "");
                return ResolveType(definition).MakeGenericType(args);
            }
            type = Type.GetType(name, false);
            if (type != null) return type;
            string[] parts = name.Split(new[] { ',' }, 2);
            string fullName = parts[0].Trim();
            if (parts.Length > 1)
            {
                try { type = Assembly.Load(parts[1].Trim()).GetType(fullName, false); }
                catch (Exception) { type = null; }
                if (type != null) return type;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null) return type;
            }
            throw new TypeLoadException("Could not resolve type '" + typeName + "'");
        }

        /// <summary>Splits on commas that are not inside angle brackets or parentheses.</summary>
        public static List<string> SplitTopLevel(string text)
        {
            var result = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '<' || c == '(' || c == '[') depth++;
                else if (c == '>' || c == ')' || c == ']') depth--;
                else if (c == ',' && depth == 0) { result.Add(text.Substring(start, i - start)); start = i + 1; }
            }
            if (text.Trim().Length > 0) result.Add(text.Substring(start));
            return result;
        }

        /// <summary>True if value can be given where target is asked for (see ConvertValue).</summary>
        public static bool CanConvert(object value, Type target)
        {
            if (value == null) return !target.IsValueType || Nullable.GetUnderlyingType(target) != null;
            if (target.IsInstanceOfType(value)) return true;
            if (value is string) return target == typeof(Type) || target.IsEnum || TypeDescriptor.GetConverter(target).CanConvertFrom(typeof(string));
            if (value is IList) return target.IsArray || ElementTypeOf(target) != null;
            return value is IConvertible && typeof(IConvertible).IsAssignableFrom(target);
        }

        /// <summary>Converts a configured value (text, list, object) to the member's type.</summary>
        public static object ConvertValue(object value, Type target)
        {
            if (value == null || target.IsInstanceOfType(value)) return value;
            try
            {
                var text = value as string;
                if (text != null)
                {
                    if (target == typeof(Type)) return ResolveType(text);
                    if (target.IsEnum) return Enum.Parse(target, text, true);
                    return TypeDescriptor.GetConverter(target).ConvertFromInvariantString(text);
                }
                var list = value as IList;
                if (list != null)
                {
                    if (target.IsArray)
                    {
                        var array = Array.CreateInstance(target.GetElementType(), list.Count);
                        for (int i = 0; i < list.Count; i++) array.SetValue(ConvertValue(list[i], target.GetElementType()), i);
                        return array;
                    }
                    Type element = ElementTypeOf(target);
                    if (element != null)
                    {
                        var typed = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                        foreach (var item in list) typed.Add(ConvertValue(item, element));
                        return typed;
                    }
                }
                return Convert.ChangeType(value, Nullable.GetUnderlyingType(target) ?? target, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                if (e is TypeMismatchException) throw;
                throw new TypeMismatchException("Cannot convert '" + value + "' to " + target.FullName + ": " + e.Message);
            }
        }

        /// <summary>T for List&lt;T&gt; and the interfaces it implements; null for other types.</summary>
        private static Type ElementTypeOf(Type target)
        {
            if (!target.IsGenericType || target.GetGenericArguments().Length != 1) return null;
            Type element = target.GetGenericArguments()[0];
            return target.IsAssignableFrom(typeof(List<>).MakeGenericType(element)) ? element : null;
        }
    }
}
