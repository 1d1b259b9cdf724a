using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Helper class for preconditions (e.g. validating input arguments before method execution)
    /// </summary>
    public static class PreconditionHelper
    {
        /// <summary>
        /// Check if the argument is null.  If it is, throw an ArgumentNullException.
        /// Otherwise just return it
        /// </summary>
        /// <typeparam name="T">Type of argument</typeparam>
        /// <param name="argument">Argument to check</param>
        /// <param name="argumentName">Name of argument to check</param>
        /// <returns>Given argument</returns>
        public static T CheckNotNull<T>(this T argument, string argumentName) where T : class
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            return argument;
        }

        /// <summary>
        /// The cast back cannot fail, because the IEnumerable overload returns the same instance.
        /// </summary>
        public static ImmutableCollection<T> CheckNotNullAndNoNullElements<T>(this ImmutableCollection<T> argument, string argumentName) where T : class
        {
            IEnumerable<T> argumentAsColl = argument;
            return (ImmutableCollection<T>)CheckNotNullAndNoNullElements(argumentAsColl, argumentName);
        }

        public static IEnumerable<T> CheckNotNullAndNoNullElements<T>(this IEnumerable<T> argument, string argumentName) where T : class
        {
            CheckNotNull(argument, argumentName);

            // ReferenceEquals avoids any == overload on T. An empty sequence passes.
            if (argument.Any(o => object.ReferenceEquals(o, null)))
            {
                throw new ArgumentException("Null elements not supported", argumentName);
            }

            return argument;
        }
    }
}
