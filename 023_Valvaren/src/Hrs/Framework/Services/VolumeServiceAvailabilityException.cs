/*
 * Exception for a volume service that cannot be reached or started. LocalVolumeProcess wraps
 * startup timeouts and I/O failures in it, and its shutdown ignores it.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Services {
  [Serializable]
  public class VolumeServiceAvailabilityException : Exception {
    public VolumeServiceAvailabilityException() {}
    public VolumeServiceAvailabilityException(string message) : base(message) {}

    protected VolumeServiceAvailabilityException(SerializationInfo info, StreamingContext context) : base(info, context) {}

    public VolumeServiceAvailabilityException(string message, Exception inner) : base(message, inner) {}
  }
}
