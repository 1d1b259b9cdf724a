// Stand-in for Spring.NET (Spring.Core.dll): the exceptions its object factory and expression
// evaluator throw. Spring.NET is not served here; only what the callers reach is written.
using System;

namespace Spring.Core
{
    /// <summary>A configured value could not be converted to the type a member needs.</summary>
    public class TypeMismatchException : Exception
    {
        public TypeMismatchException(string message) : base(message) { }
    }
}

namespace Spring.Objects.Factory
{
    /// <summary>A name was asked for that no context defines.</summary>
    public class NoSuchObjectDefinitionException : Exception
    {
        public NoSuchObjectDefinitionException(string name)
            : base("No object named '" + name + "' is defined") { }
    }

    /// <summary>An object definition could not be read or built.</summary>
    public class ObjectCreationException : Exception
    {
        public ObjectCreationException(string message) : base(message) { }
        public ObjectCreationException(string message, Exception inner) : base(message, inner) { }
    }
}
