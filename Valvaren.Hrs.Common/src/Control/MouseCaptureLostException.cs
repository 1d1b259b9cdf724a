/*
 * Defines an exception with no state beyond Exception's, offering the usual constructors,
 * including the protected serialization constructor that rebuilds an instance from
 * SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Common.Control
{
   [Serializable]
   public class MouseCaptureLostException : Exception
   {
      #region Constructor

      public MouseCaptureLostException() : base()
      { }

      public MouseCaptureLostException(string message) : base(message)
      { }

      public MouseCaptureLostException(string message,Exception innerException) : base(message, innerException)
      { }

      protected MouseCaptureLostException(SerializationInfo info, StreamingContext context) : base(info,context)
      { }

      #endregion
   }
}
