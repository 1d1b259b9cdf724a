// Stand-in for Spring.NET (Spring.Core.dll): its expression language, as far as the callers use
// it: type references T(Full.Type, Assembly), string/number/true/false/null literals, and chains
// of static or instance member access and method calls, e.g.
// "T(Valvaren.Hrs.Foo, Valvaren.Hrs).Instance.Start('x', 2)".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Spring.Util;

namespace Spring.Expressions
{
    public interface IExpression
    {
        object GetValue();
    }

    public class Expression : IExpression
    {
        private readonly string _text;
        private int _position;
        private readonly Func<object> _evaluate;

        private Expression(string text)
        {
            _text = text;
            _evaluate = ParseChain();
            SkipSpaces();
            // Spring.NET also parses operators such as '+' or '==', indexers, lists and more; this
            // stub reads only one chain of literals, T(...) and member access or calls, and
            // rejects whatever text follows that chain.
            if (_position < _text.Length) throw Error("Unexpected '" + _text[_position] + "'");
        }

        /// <summary>Parses the expression; syntax errors throw here, member errors on GetValue.</summary>
        public static IExpression Parse(string expression)
        {
            if (expression == null) throw new ArgumentNullException("expression");
            return new Expression(expression);
        }

        public object GetValue()
        {
            return _evaluate();
        }

        private Func<object> ParseChain()
        {
            Func<object> current = ParsePrimary();
            SkipSpaces();
            while (_position < _text.Length && _text[_position] == '.')
            {
                _position++;
                string name = ParseIdentifier();
                SkipSpaces();
                Func<object> target = current;
                if (_position < _text.Length && _text[_position] == '(')
                {
                    var arguments = ParseArguments();
                    current = () => Invoke(target(), name, arguments.Select(a => a()).ToArray());
                }
                else
                {
                    current = () => ReadMember(target(), name);
                }
                SkipSpaces();
            }
            return current;
        }

        private Func<object> ParsePrimary()
        {
            SkipSpaces();
            if (_position >= _text.Length) throw Error("Expression ends early");
            char c = _text[_position];
            if (c == '\'')
            {
                int end = _text.IndexOf('\'', _position + 1);
                if (end < 0) throw Error("Unterminated string");
                string literal = _text.Substring(_position + 1, end - _position - 1);
                _position = end + 1;
                return () => literal;
            }
            if (char.IsDigit(c) || c == '-')
            {
                int start = _position++;
                while (_position < _text.Length && (char.IsDigit(_text[_position]) || _text[_position] == '.')) _position++;
                string number = _text.Substring(start, _position - start);
                object value = number.Contains(".") ? (object)double.Parse(number, CultureInfo.InvariantCulture) : int.Parse(number, CultureInfo.InvariantCulture);
                return () => value;
            }
            string word = ParseIdentifier();
            SkipSpaces();
            if (word == "T" && _position < _text.Length && _text[_position] == '(')
            {
                int start = ++_position, depth = 1;
                while (_position < _text.Length && depth > 0)
                {
                    if (_text[_position] == '(') depth++;
                    else if (_text[_position] == ')') depth--;
                    _position++;
                }
                if (depth > 0) throw Error("Unterminated T(");
                string typeName = _text.Substring(start, _position - start - 1);
                return () => new TypeReference(TypeResolutionUtils.ResolveType(typeName));
            }
            switch (word)
            {
                case "true": return () => true;
                case "false": return () => false;
                case "null": return () => null;
            }
            throw Error("Unknown identifier '" + word + "'");
        }

        private List<Func<object>> ParseArguments()
        {
            var arguments = new List<Func<object>>();
            _position++;
            SkipSpaces();
            if (_position < _text.Length && _text[_position] == ')') { _position++; return arguments; }
            while (true)
            {
                arguments.Add(ParseChain());
                SkipSpaces();
                if (_position >= _text.Length) throw Error("Unterminated argument list");
                char c = _text[_position++];
                if (c == ')') return arguments;
                if (c != ',') throw Error("Expected ',' or ')'");
            }
        }

        private string ParseIdentifier()
        {
            SkipSpaces();
            int start = _position;
            while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '_')) _position++;
            if (start == _position) throw Error("Identifier expected");
            return _text.Substring(start, _position - start);
        }

        private void SkipSpaces()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position])) _position++;
        }

        private FormatException Error(string message)
        {
            return new FormatException(message + " at position " + _position + " in \"" + _text + "\"");
        }

        /// <summary>The result of T(...): members read from it are the type's static members.</summary>
        private sealed class TypeReference
        {
            public TypeReference(Type type) { Type = type; }
            public readonly Type Type;
        }

        private static void Split(object target, string name, out Type type, out object instance, out BindingFlags flags)
        {
            var reference = target as TypeReference;
            if (target == null) throw new NullReferenceException("Member '" + name + "' read on null");
            type = reference != null ? reference.Type : target.GetType();
            instance = reference != null ? null : target;
            flags = BindingFlags.Public | (reference != null ? BindingFlags.Static : BindingFlags.Instance);
        }

        private static object ReadMember(object target, string name)
        {
            Type type; object instance; BindingFlags flags;
            Split(target, name, out type, out instance, out flags);
            PropertyInfo property = type.GetProperty(name, flags);
            if (property != null) return property.GetValue(instance, null);
            FieldInfo field = type.GetField(name, flags);
            if (field != null) return field.GetValue(instance);
            throw new MissingMemberException(type.FullName, name);
        }

        private static object Invoke(object target, string name, object[] arguments)
        {
            Type type; object instance; BindingFlags flags;
            Split(target, name, out type, out instance, out flags);
            foreach (MethodInfo method in type.GetMethods(flags).Where(m => m.Name == name))
            {
                var parameters = method.GetParameters();
                if (parameters.Length != arguments.Length) continue;
                if (!parameters.Select((p, i) => TypeResolutionUtils.CanConvert(arguments[i], p.ParameterType)).All(ok => ok)) continue;
                var converted = parameters.Select((p, i) => TypeResolutionUtils.ConvertValue(arguments[i], p.ParameterType)).ToArray();
                try
                {
                    return method.Invoke(instance, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
            throw new MissingMethodException(type.FullName, name);
        }
    }
}
