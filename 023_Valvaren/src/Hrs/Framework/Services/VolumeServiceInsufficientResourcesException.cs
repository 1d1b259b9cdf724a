/*
 * Declares a serializable volume service exception whose four constructors pass their arguments
 * unchanged to the matching VolumeServiceAvailabilityException constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Services {
  /// <summary>
  /// Derives from VolumeServiceAvailabilityException, so handlers catching that type also catch
  /// resource shortages.
  /// </summary>
  [Serializable]
  public class VolumeServiceInsufficientResourcesException : VolumeServiceAvailabilityException {
    /// <summary>
    /// With only a message, InnerException stays null.
    /// </summary>
    public VolumeServiceInsufficientResourcesException(string message) : base(message) {}
#pragma warning disable 1591
    public VolumeServiceInsufficientResourcesException() {}
    public VolumeServiceInsufficientResourcesException(string message, Exception inner) : base(message, inner) {}
#pragma warning restore 1591
    /// <summary>
    /// Lets the [Serializable] type be rebuilt from SerializationInfo by forwarding to the
    /// protected base constructor.
    /// </summary>
    protected VolumeServiceInsufficientResourcesException(SerializationInfo info, StreamingContext context) : base(info, context) {}
  }
}
