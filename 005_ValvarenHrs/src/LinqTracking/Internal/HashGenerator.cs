using System.IO;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    internal static class HashGenerator
    {
        public static Hash GetSHA1Hash(this Expression expression, System.Type delegateType)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                //The expression text and the full identity of the delegate type together make up the cache key.
                using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
                {
                    // ToString text is the identity. It names a captured object (a closure or an
                    // instance) only by its type, so Compile caches no lambda that holds one.
                    writer.Write(expression.ToString());
                    // A null delegate type contributes an empty string rather than throwing.
                    writer.Write(delegateType?.AssemblyQualifiedName ?? string.Empty);
                    writer.Flush();
                }

                //Create a serialized hash code, and store it within a data structure that supports value comparison.
                //This is required for the equality logic to work in the lookup dictionaries.
                return new Hash(new SHA1CryptoServiceProvider().ComputeHash(stream.ToArray()));
            }
        }

        /// <summary>
        /// Tells whether the expression holds a constant other than null, a string, an enum value
        /// or a primitive: an object that its text does not tell apart from another.
        /// </summary>
        public static bool HoldsObject(this Expression expression)
        {
            return ObjectFinder.Holds(expression);
        }

        private class ObjectFinder : ExpressionVisitor
        {
            private bool _found;

            internal static bool Holds(Expression expression)
            {
                ObjectFinder finder = new ObjectFinder();
                finder.Visit(expression);
                return finder._found;
            }

            protected override Expression VisitConstant(ConstantExpression c)
            {
                _found |= !(c.Value == null || c.Value is string || c.Value is System.Enum || c.Value.GetType().IsPrimitive);
                return c;
            }
        }
    }
}
