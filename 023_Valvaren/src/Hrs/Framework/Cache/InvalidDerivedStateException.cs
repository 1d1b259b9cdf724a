using System;
using System.Globalization;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// An exception that is raised when you access a derived state that has been partially updated.
    /// </summary>
    [Serializable]
    public class InvalidDerivedStateException : InvalidOperationException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDerivedStateException"/> class.
        /// </summary>
        /// <param name="resolution">
        /// The resolution that was invalid.
        /// </param>
        public InvalidDerivedStateException(Resolution resolution)
            : this(string.Format(CultureInfo.InvariantCulture, "No valid value at specified resolution: {0}", resolution ?? Resolution.Null))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDerivedStateException"/> class.
        /// </summary>
        public InvalidDerivedStateException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDerivedStateException"/> class.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error. 
        /// </param>
        public InvalidDerivedStateException([NotNull] string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDerivedStateException"/> class.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="inner">
        /// The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) 
        /// if no inner exception is specified.
        /// </param>
        public InvalidDerivedStateException([NotNull] string message, [NotNull] Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDerivedStateException"/> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> that holds the serialized object data about 
        /// the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext"/> that contains contextual information about the source or destination.
        /// </param>
        protected InvalidDerivedStateException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
