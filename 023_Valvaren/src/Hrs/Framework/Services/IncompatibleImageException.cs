using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Services {
  /// <summary>
  /// Derives from Exception directly, so handlers for VolumeServiceAvailabilityException do not
  /// catch it.
  /// </summary>
  [Serializable]
  public class IncompatibleImageException : Exception {
#pragma warning disable 1591
    public IncompatibleImageException() {}
    public IncompatibleImageException(string description) : base(description) {}
    public IncompatibleImageException(string description, Exception inner) : base(description, inner) {}
    protected IncompatibleImageException(SerializationInfo info, StreamingContext context) : base(info, context) {}
#pragma warning restore 1591
  }
} 
