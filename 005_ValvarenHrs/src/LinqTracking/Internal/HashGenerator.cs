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
                    // ToString text is the identity, so two lambdas with equal text but different
                    // captured values share a hash.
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
    }
}
