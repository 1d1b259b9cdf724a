/*
 * Holds back a zoom-to-fit request until a boolean state reads true, then passes it on to another
 * IZoomToFit. Create builds that state: with anatomy zoom enabled it follows whether the
 * representative image data has loaded, otherwise it is constantly true, and an invalid value
 * reads as false. ZoomToFit either zooms at once or attaches a one-shot PropertyChanged handler
 * and raises WaitingForImageData until the state turns true. Dispose detaches a pending handler
 * and clears the waiting flag.
 */
using System;
using System.ComponentModel;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Cache;

namespace Valvaren.Hrs.Mpr.Control
{
  public class ZoomToFitAnatomyOnImageDataLoaded : IZoomToFit, IDisposable
  {
    private bool _disposed;
    private readonly IReadOnlyState<bool> _zoomToFitAnatomyDisabledOrDataLoadedState;
    private readonly IZoomToFit _zoomToFitImageOrAnatomy;
    private readonly IReadWriteState<bool> _waitingForImageData;

    /// <summary>
    /// Non-null only while a deferred zoom is pending, so it also marks an outstanding request.
    /// </summary>
    private PropertyChangedEventHandler _zoomToFitOnDisabledOrDataLoadedHandler;

    internal ZoomToFitAnatomyOnImageDataLoaded(IReadOnlyState<bool> zoomToFitAnatomyDisabledOrDataLoadedState,
                                               IZoomToFit zoomToFitImageOrAnatomy)
    {
      _zoomToFitAnatomyDisabledOrDataLoadedState = zoomToFitAnatomyDisabledOrDataLoadedState.CheckNotNull("zoomToFitAnatomyDisabledOrDataLoadedState");
      _zoomToFitImageOrAnatomy = zoomToFitImageOrAnatomy.CheckNotNull("zoomToFitImageOrAnatomy");
      _waitingForImageData = new CachedPrimaryState<bool>(new PrimaryState<bool>(false));
    }

    ~ZoomToFitAnatomyOnImageDataLoaded()
    {
      Dispose(false);
    }

    public IReadOnlyState<bool> WaitingForImageData { get { return _waitingForImageData; } }

    public static ZoomToFitAnatomyOnImageDataLoaded Create(IReadOnlyState<ImmutableCollection<IImage>> imagesSortedInViewDirectionState, IReadOnlyState<bool> enableZoomToFitAnatomyState, IZoomToFit zoomToFitImageOrAnatomy)
    {
      // With anatomy zoom disabled the state is constantly true and ZoomToFit acts at once; with
      // it enabled and images not yet loaded it reads false and the zoom is deferred.
      var imageDataLoadedState = enableZoomToFitAnatomyState.Conditional(() => ImageDataLoaded.CreateRepresentativeMGImagesDataLoadedState(imagesSortedInViewDirectionState),
                                                                 () => ConstantState.Create(true)).DefaultValueIfInvalid(false).EagerDerived();

      return new ZoomToFitAnatomyOnImageDataLoaded(imageDataLoadedState, zoomToFitImageOrAnatomy);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public void ZoomToFit()
    {
      // A call made while a zoom is pending is dropped, not queued, so at most one deferred zoom
      // runs.
      if (_zoomToFitOnDisabledOrDataLoadedHandler != null)
      {
        return;
      }
      
      if (_zoomToFitAnatomyDisabledOrDataLoadedState.Value)
      {
        ZoomToFitImageOrAnatomy();
      }
      else
      {
        _zoomToFitOnDisabledOrDataLoadedHandler = (sender, e) =>
        {  
          // PropertyChanged may fire while the value is still false; the handler stays attached
          // until it sees true.
          if (_zoomToFitAnatomyDisabledOrDataLoadedState.Value)
          {
            ZoomToFitImageOrAnatomy();
            _zoomToFitAnatomyDisabledOrDataLoadedState.PropertyChanged -= _zoomToFitOnDisabledOrDataLoadedHandler;
            _zoomToFitOnDisabledOrDataLoadedHandler = null;
          }
        };        
        _waitingForImageData.Value = true;
        _zoomToFitAnatomyDisabledOrDataLoadedState.PropertyChanged += _zoomToFitOnDisabledOrDataLoadedHandler;        
      }
    }

    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          if (_zoomToFitOnDisabledOrDataLoadedHandler != null)
          {
            _zoomToFitAnatomyDisabledOrDataLoadedState.PropertyChanged -= _zoomToFitOnDisabledOrDataLoadedHandler;
            _waitingForImageData.Value = false;
          } 
        }
      }
      _disposed = true;
    }

    private void ZoomToFitImageOrAnatomy()
    {
      _zoomToFitImageOrAnatomy.ZoomToFit();
      // Cleared only after the zoom is issued, so observers see the wait end together with the
      // zoom.
      _waitingForImageData.Value = false;
    }
  }
}
