using System;
using System.Runtime.Serialization;

namespace Ok.Analysis
{
    /// <summary>
    /// This exception used in Ok.Analysis functions.
    /// </summary>
    [Serializable]
    public class AnalysisException : Exception
    {
        //
        // For guidelines regarding the creation of new exception types, see
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncscol/html/csharp07192001.asp
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisException"/> class.
        /// </summary>
        public AnalysisException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisException" /> class with a specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public AnalysisException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisException" /> class with a specified
        /// error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the
        /// innerException parameter is not a null reference, the current exception is raised in a catch block
        /// that handles the inner exception.</param>
        public AnalysisException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisException"/> class.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public unsafe AnalysisException(VyException* exception)
            : base(new string(VyLib.VySBufferChars(VyLib.VyExceptionSBufferRd(exception))))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization information.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected AnalysisException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
