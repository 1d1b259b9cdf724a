using System.ServiceModel;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// The implementation of the callback interface IVolumeEvents. 
  /// </summary>
  [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
  internal class DummyVolumeEventsCallback : IVolumeEvents
  {
    /// <summary>
    /// Ignores all notifications, for use where a callback object is required but no events are
    /// wanted.
    /// </summary>
    public void NotifyStatesChanged(string[] stateNames) { }
  }
}
