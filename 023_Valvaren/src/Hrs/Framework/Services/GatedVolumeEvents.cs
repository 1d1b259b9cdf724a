using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// Gates volume and segmentation state changes and relays them to the registered callbacks.
  /// </summary>
  public class GatedVolumeEvents : GatedEventsBase<string>     
  {
    private bool _disposed;

    private readonly INotifyPropertyChanged _volumeStates;
    private readonly INotifyPropertyChanged _segmentationState;
    private readonly GetCallbacks _getCallbacks;
    private readonly EventHandler<PropertyChangedEventArgs> _handler;
    private readonly WeakPropertyChangedEventListeners _weakPropertyChangedListeners = new WeakPropertyChangedEventListeners();

    /// <summary>
    /// COnstructor.
    /// </summary>
    public GatedVolumeEvents(INotifyPropertyChanged volumeStates, INotifyPropertyChanged segmentationState, GetCallbacks getCallbacks,
      IReadOnlyValue<bool> gateStrategy, long timerTimeout) : base(gateStrategy, timerTimeout)       
    {      
      _volumeStates = volumeStates;
      _segmentationState = segmentationState;
      _getCallbacks = getCallbacks;
      // The handler is kept in a field so the same delegate instance can be removed in Dispose.
      _handler = (s, e) =>
      {
        QueueEvent(e.PropertyName);
      };
      // Both sources share one handler, so their property names go into a single queue.
      _weakPropertyChangedListeners.AddListener(_volumeStates, _handler);
      _weakPropertyChangedListeners.AddListener(_segmentationState, _handler);
    }

    /// <summary>
    /// Relays the events to the callback registrations.
    /// </summary>
    /// <param name="events"></param>
    protected override void RelayEvents(IEnumerable<string> events)
    {
      // Duplicate names from multiple changes within one gate period are sent once.
      string[] stateNames = events.Distinct().ToArray();

      IEnumerable<IVolumeEvents> callbacks = _getCallbacks();
      foreach (IVolumeEvents callback in callbacks)
      {
        try
        {
          // One disposed, faulted or timed out callback is skipped so the remaining callbacks
          // still receive the notification; other exceptions end the loop.
          callback.NotifyStatesChanged(stateNames);
        }
        catch (ObjectDisposedException)
        {
          // Disposed callbacks are skipped.
        }
        catch (CommunicationException)
        {
          // Faulted callback channels are skipped.
        }
        catch (TimeoutException)
        {
          // Timed out callbacks are skipped.
        }
      }
    }

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing"></param>
    override protected void Dispose(bool disposing)
    {
      // Listeners are removed only once, while base disposal runs every time.
      if (!_disposed)
      {
        if (disposing)
        {
          _weakPropertyChangedListeners.RemoveListener(_volumeStates, _handler);
          _weakPropertyChangedListeners.RemoveListener(_segmentationState, _handler);
        }
        _disposed = true;
      }

      base.Dispose(disposing);
    }
  }
}
