using System;

namespace Ok.Rendering
{
  /// <summary>
  /// Serializable, with the protected serialization constructor below, so the exception can be
  /// serialized along with its message and inner exception.
  /// </summary>
  [Serializable]
  public class RenderingException : Exception
  {
    /// <summary>
    /// Initializes a new instance of the RenderingException class with serialized data.
    /// </summary>
    /// <param name="serializationInfo">The SerializationInfo that holds the serialized object data about the
    /// exception being thrown.</param>
    /// <param name="streamingContext">The StreamingContext that contains contextual information about the
    /// source or destination.</param>
    protected RenderingException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                 System.Runtime.Serialization.StreamingContext streamingContext)
        : base(serializationInfo, streamingContext)
    {
    }

    /// <summary>
    /// Initializes a new instance of the RenderingException class with a specified
    /// error message and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
    public RenderingException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the RenderingException class with a specified error message.
    /// </summary>    
    /// <param name="message">The message that describes the error.</param>
    public RenderingException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the RenderingException class.
    /// </summary>    
    public RenderingException()
    {
    }
  }
}
