namespace Valvaren.Hrs.Common.ViewControl
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  using Cache;

  using Logging;

  using Valvaren.Hrs.Common.Message;

  using log4net;

  using Message;

  using Framework;
  using Framework.Cache;
  using Framework.Control;
  using Framework.Dictionary;
  using Framework.Message;
  using Framework.Primitives;
  using Framework.Primitives.Update;
  using Framework.Tools;
  using Framework.Transform;
  using Framework.Underlay;
  using Framework.ViewControl;

  using Valvaren.Hrs.PresentationModel;

  /// <summary>
  /// Represents an image view, with a concept of update - ie. displayable content and behavior available
  /// in different resolutions.
  /// </summary>
  public abstract class ImageViewControl<TViewContext> : ViewControlBase<TViewContext>, IUpdateTarget, IUpdateResolutionMutator
      where TViewContext : class, IViewContext
  {
    private const int _MaxSamples = 3;
    private static readonly ILog _Log = LogManager.GetLogger( typeof( ImageViewControl<TViewContext> ) );


    /// <summary>
    /// Property change event which must be subscribed. 
    /// </summary>
    public override event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Event which is invoked on control releases its resources.
    /// </summary>
    public override event EventHandler Disposed;

    private readonly EventHandler<PropertyChangedEventArgs> _selectionStateHandler;

    private Resolution _lastRenderResolution = Resolution.Null;
    private bool _isDirty;
    private IUnderlay _underlay;
    private int _serialNumber;

    private readonly ViewControlError _error = new ViewControlError();

    private readonly IReadOnlyState<double> _pixelsPerMM;
    private double _cachedPixelsPerMM;

    private readonly EventHandler<PropertyChangedEventArgs> _underlayHandler;
    private readonly EventHandler<PropertyChangedEventArgs> _pixelsPerMMHandler;

    private bool _viewPresentationToBeReset;

    private readonly ImmutableDictionary<Resolution, OutlierStatistics> _updateTimes;

    private readonly AccurateStopwatch _stopwatch = new AccurateStopwatch();
    private bool _disposed;

    /// <summary>
    /// Base constructor. 
    /// </summary>
    /// <param name="viewPresentationAndSize">Inital size and presentation of the view.</param>
    /// <param name="uncachedDisplayProtocolContext">Display protocol for changes about current uncached image.</param>
    /// <param name="cachedDisplayProtocolContext">Display protocol for initial cached image.</param>
    /// <param name="uncachedViewContext">View context of uncached volume.</param>
    /// <param name="cachedViewContext">View context of cached volume used as input.</param>
    /// <param name="createMessageSource">Method to create the message source.</param>
    protected ImageViewControl(
     ViewPresentationAndSize viewPresentationAndSize,
      IDisplayProtocolContext uncachedDisplayProtocolContext,
     IDisplayProtocolContext cachedDisplayProtocolContext,
     TViewContext uncachedViewContext,
     TViewContext cachedViewContext,
     Func<MessageSource> createMessageSource)
      : base( viewPresentationAndSize, uncachedViewContext, createMessageSource )
    {
      CachedViewContext = PreconditionHelper.CheckNotNull( cachedViewContext, "cachedViewContext" );
      UncachedDisplayProtocolContext = PreconditionHelper.CheckNotNull( uncachedDisplayProtocolContext, "uncachedDisplayProtocolContext" );
      CachedDisplayProtocolContext = PreconditionHelper.CheckNotNull( cachedDisplayProtocolContext, "cachedDisplayProtocolContext" );

      _underlayHandler = OnUnderlayPropertyChanged;

      _pixelsPerMM = viewPresentationAndSize.PixelsPerMM;
      _pixelsPerMMHandler = PixelsPerMMHandler;

      WeakPropertyChangedListeners.AddListener( _pixelsPerMM, _pixelsPerMMHandler );

      var selectable = CachedViewContext as ISelectable;
      if ( null != selectable )
      {
        ViewSelectionState = Cache.StateAdapters.SelectionStateFromSelectable( selectable );
        _selectionStateHandler = SelectionStateChanged;
        WeakPropertyChangedListeners.AddListener( ViewSelectionState, _selectionStateHandler );
      }

      // Every resolution the type defines gets its own statistics up front, so the indexer in
      // GetEstimatedUpdateTime and in the render step never meets a missing key. Each keeps at
      // most _MaxSamples (3) samples and starts from 0.0.
      _updateTimes = new ImmutableDictionary<Resolution, OutlierStatistics>( Resolution.Resolutions.Select(
       resolution =>
       new KeyValuePair<Resolution, OutlierStatistics>( resolution, new OutlierStatistics( _MaxSamples, 0.0 ) ) ) );
    }

    /// <summary>
    /// Method which is called before each update and can be overridden to execute code which
    /// must always be performed.
    /// </summary>
    public virtual void PrepareForUpdate()
    {
      _viewPresentationToBeReset = RefreshViewComponents();
    }

    /// <summary>
    /// Method for performing a steop in the background.
    /// </summary>
    /// <param name="aborter">Aborter for stopping update.</param>
    /// <param name="resolution">Resultion to update.</param>
    /// <returns>Status code based on result of the update.</returns>
    public StatusCode BackgroundUpdateStep( IAborter aborter, Resolution resolution )
    {
      return ViewControlError.LogAndCatchNonCriticalExceptions(
       () =>
       {
         try
         {
           // Runs through LogAndCatchNonCriticalExceptions, so non-critical failures become
           // StatusCode.Failed instead of propagating.
           return UpdateUnderlayAndOverlays( aborter, resolution );
         }
         catch ( ObjectPoolOutOfMemoryException )
         {
           // Clean up the memory here when the object pool runs out of memory.
           ReleaseVolumeServiceAndInvalidateServiceState();
           // don't forget this!!
           throw;
         }
       },
       StatusCode.Failed );
    }

    /// <summary>
    /// Method which is to use as a promise for releasing the pooled volume, and invalidating the service state upon
    /// catching an OutOfMemoryException.
    /// </summary>
    protected abstract void ReleaseVolumeServiceAndInvalidateServiceState();

    /// <summary>
    /// Property which tells whether the view is valid and can be updated.
    /// </summary>
    protected abstract bool ViewIsValid
    {
      get;
    }

    /// <summary>
    /// Method for performing a foreground update step, which is rendering the image to two dimensional view that is displayed to the user
    /// </summary>

    /// <param name="resolution">Resolution to render.</param>
    /// <param name="backgroundStepFailed">State of background step. True if successfull.</param>
    public void ForegroundUpdateStep( Resolution resolution, bool backgroundStepFailed )
    {
      ViewControlError.LogAndCatchNonCriticalExceptions( () =>
      {
        try
        {
          RenderUnderlayAndOverlaysToViewPresentation( resolution, backgroundStepFailed );
        }
        catch ( ObjectPoolOutOfMemoryException )
        {
          // Clean up the memory here when the object pool runs out of memory.
          ReleaseVolumeServiceAndInvalidateServiceState();
          // don't forget this!!
          throw;
        }
      } );
    }

    /// <summary>
    /// Method which returns estimated update time for image currently loaded in view control for a certain resolution.
    /// </summary>
    /// <param name="resolution">Resolution to investigate update time for.</param>
    /// <returns>Estimated update time in seconds.</returns>
    public double GetEstimatedUpdateTime( Resolution resolution )
    {
      if ( null == _underlay )
      {
        return 0.0;
      }

      double time = _underlay.GetEstimatedUpdateTime( resolution );

      time += GetEstimatedOverlayUpdateTime( resolution );

      lock ( _updateTimes )
      {
        // The lock is needed because the foreground step adds samples under the same lock while
        // estimates may be requested from another thread. The stored samples are in milliseconds,
        // while the summary promises seconds.
        time += _updateTimes[resolution].Average;
      }

      return time;
    }

    public bool IsResolutionUpToDate( Resolution resolution )
    {
      if ( _isDirty )
      {
        return false;
      }

      // Relies on the ordering of Resolution. If the last update reached a higher resolution, any
      // lower request counts as up to date. After an underlay change or a failed update
      // _lastRenderResolution is Null, which makes this false for real resolutions.
      return resolution <= _lastRenderResolution;
    }

    public bool IsResolutionBackgroundWorkDone( Resolution resolution )
    {
      // Ignores _isDirty, so after an invalidation this can be true while IsResolutionUpToDate is
      // false. In that state only the foreground render is still owed.
      return resolution <= _lastRenderResolution;
    }

    public IEnumerable<Resolution> GetResolutionEnumerator( bool lowestResolutionFirst )
    {
      if ( null == _underlay )
      {
        // With no underlay only full resolution is offered, whatever order is requested.
        return DefaultResolutionEnumerator();
      }

      return _underlay.GetResolutionEnumerator( lowestResolutionFirst );
    }

    /// <summary>
    /// If requiredResolution is higher than what the view control normally uses, and if a resolution has not
    /// already been required that is higher, then ForcedUpdateResolution will be set to requiredResolution.
    /// </summary>
    /// <param name="requiredResolution">The resolution to update.</param>
    public void SetUpdateResolution( Resolution requiredResolution )
    {
      // Only raises the forced resolution, never lowers it, so the highest request since the last
      // reset wins.
      if ( null == ForcedUpdateResolution || requiredResolution > ForcedUpdateResolution )
      {
        ForcedUpdateResolution = requiredResolution;
      }
    }

    /// <summary>
    /// Method for adding an overlay on top of the other overlays.
    /// </summary>
    /// <param name="id">Id of the overlay.</param>
    /// <param name="overlay">Overlay to add.</param>
    public void AddOverlayOnTop( Guid id, IOverlay overlay )
    {
      base.AddOverlayOnTop( id, overlay );
    }

    /// <summary>
    /// Method for adding an overlay below the other overlays.
    /// </summary>
    /// <param name="id">Id of the overlay.</param>
    /// <param name="overlay">Overlay to add.</param>
    public void AddOverlayOnBottom( Guid id, IOverlay overlay )
    {
      base.AddOverlayOnBottom( id, overlay );
    }

    
    /// <summary>
    /// Property which signals number of updates so far.
    /// </summary>
    public int SerialNumber
    {
      get
      {
        return _serialNumber;
      }
    }

    /// <summary>
    /// Property to get/set the transform mananger.
    /// </summary>
    public sealed override ITransformManager TransformManager
    {
      get;
      protected set;
    }

    /// <summary>
    /// Property for forced update resolution.
    /// </summary>
    public virtual Resolution ForcedUpdateResolution
    {
      get;
      set;
    }

    /// <summary>
    /// Property which gets error object.
    /// </summary>
    public sealed override ViewControlError ViewControlError
    {
      get
      {
        return _error;
      }
    }

    /// <summary>
    /// Property for display protocol context for changes about current uncached image.
    /// </summary>
    public IDisplayProtocolContext UncachedDisplayProtocolContext
    {
      get; 
      private set;
    }

    /// <summary>
    /// Method for setting the underlay of a view.
    /// </summary>
    /// <param name="underlay">Unerlay to set to view control.</param>
    /// <returns>Status code based on the result of the update.</returns>
    protected StatusCode SetUnderlay( IUnderlay underlay )
    {
      if ( null == underlay )
      {
        throw new ArgumentNullException( "underlay" );
      }

      // Setting the same instance again neither re-subscribes nor marks the underlay dirty.
      if ( _underlay == underlay )
      {
        return StatusCode.SuccessWithNoChange;
      }

      if ( null != _underlay )
      {
        // The old underlay is unsubscribed but not disposed here; only Dispose releases the
        // current underlay.
        WeakPropertyChangedListeners.RemoveListener( _underlay, _underlayHandler );
      }

      _underlay = underlay;
      AcceptUnderlayInput( _underlay );
      UnderlayDirty = true;

      return StatusCode.Success;
    }

    /// <summary>
    /// Method  for accepting the input data.
    /// </summary>
    /// <param name="input">Input data to accept.</param>
    protected void AcceptUnderlayInput( INotifyPropertyChanged input )
    {
      WeakPropertyChangedListeners.AddListener( input, _underlayHandler );
    }

    /// <summary>
    /// Method which wil be called when an overlay changes.
    /// </summary>
    /// <param name="overlay">Overlay which changed.</param>
    protected override void OnOverlayNotified( IOverlay overlay )
    {
      Invalidate();
      base.OnOverlayNotified( overlay );
    }

    /// <summary>
    /// Reset the view context and check whether to pass this information onto the ViewPresentation
    /// </summary>
    protected virtual bool RefreshViewComponents()
    {
      return false;
    }

    /// <summary>
    /// Method which is invoked when presentation is reset.
    /// </summary>
    protected override void PresentationReset()
    {
      base.PresentationReset();
      UnderlayDirty = true;
    }

    /// <summary>
    /// Method which to override for dispose behavior.
    /// </summary>
    /// <param name="disposing">Flag if disposing.</param>
    protected override void Dispose( bool disposing )
    {
      if ( !_disposed )
      {
        if ( disposing )
        {
          // Disposed is raised before the listeners are removed and the underlay is disposed, so
          // subscribers still see a live control.
          EventHelper.RaiseEvent( Disposed, this, EventArgs.Empty );

          if ( null != ViewSelectionState )
          {
            WeakPropertyChangedListeners.RemoveListener( ViewSelectionState, _selectionStateHandler );
          }

          WeakPropertyChangedListeners.RemoveListener( _pixelsPerMM, _pixelsPerMMHandler );

          if ( null != _underlay )
          {
            WeakPropertyChangedListeners.RemoveListener( _underlay, _underlayHandler );

            _underlay.Dispose();
            _underlay = null;
          }
        }

        // Set on both paths so a second Dispose call skips this cleanup, yet base.Dispose still
        // runs every time.
        _disposed = true;
      }

      base.Dispose( disposing );
    }

    /// <summary>
    /// Property for pixels per milimeter.
    /// </summary>
    protected override double MonitorPixelsPerMM
    {
      get 
      {
        return _cachedPixelsPerMM;
      }
    }

    /// <summary>
    /// Property for checking if underlay is dirty.
    /// </summary>
    protected bool UnderlayDirty
    {
      get;
      private set;
    }

    /// <summary>
    /// Property for context of cached volume.
    /// </summary>
    protected TViewContext CachedViewContext
    {
      get;
      private set;
    }

    /// <summary>
    /// Property for display protocol context for initial cached image.
    /// </summary>
    protected IDisplayProtocolContext CachedDisplayProtocolContext
    {
      get;
      private set;
    }

    /// <summary>
    /// Property for selection state of control.
    /// </summary>
    protected IInvalidatingReadOnlyState<SelectionState> ViewSelectionState
    {
      get;
      private set;
    }

    #region Update

    /// <summary>
    /// Method for update of overlay and underlay.
    /// </summary>
    /// <param name="aborter">Aborter.</param>
    /// <param name="resolution">Resolution for update.</param>
    /// <returns>Status code based on the result of the update.</returns>
    private StatusCode UpdateUnderlayAndOverlays( IAborter aborter, Resolution resolution )
    {
      if ( !ViewIsValid )
      {
        return StatusCode.Failed;
      }

      // update underlay
      StatusCode status = UpdateUnderlay( aborter, resolution );

      if ( status == StatusCode.Aborted ||
           status == StatusCode.Failed )
      {
        return status;
      }

      if ( status == StatusCode.Success )
      {
        UnderlayDirty = true;
      }

      // A dirty underlay turns NothingToDo into Success, so the foreground step is scheduled even
      // when this update changed nothing new.
      if ( UnderlayDirty )
      {
        status = StatusCode.Success;
      }

      // update overlays
      StatusCode statusOverlay;
      using ( new AutoTimedEvent( TimedEventIds.OverlayUpdate ) )
      {
        statusOverlay = DoOverlayUpdate( aborter, resolution );
      }

      // When the overlays had no work, the underlay status decides the result.
      if ( statusOverlay == StatusCode.SuccessWithNoChange )
      {
        return status;
      }
      ////otherwise, invalidate so we will go look at them if rendering

      OverlaysDirty = true; //signal to the foreground step that it needs to refresh the viewpresentation
      return statusOverlay;
    }

    /// <summary>
    /// Method which ends the render active step.
    /// This is the last phase in the update and should have just enough time to set the view presentation dirty
    /// without intruding.
    /// </summary>
    private void RenderUnderlayAndOverlaysToViewPresentation( Resolution resolution, bool backgroundStepFailed )
    {
      // Reaching this point with no recorded resolution and no reported failure means the
      // background step did not finish an underlay update. This is only logged; rendering
      // continues.
      if ( _lastRenderResolution == Resolution.Null && !backgroundStepFailed )
      {
        _Log.Warn( new InvalidOperationException( "Failed to render but background step didn't fail" ) );
      }

      // Started before the reset and the overlay refresh so that their cost is part of the
      // measured sample. If nothing is dirty the stopwatch is never stopped in this call.
      _stopwatch.Start();
      // The monitor density is snapshotted here on the foreground thread, so MonitorPixelsPerMM
      // keeps a stable value between renders even if the source changes.
      _cachedPixelsPerMM = _pixelsPerMM.Value;

      // reset is performed before the presentation is locked
      

      if ( _viewPresentationToBeReset )
      {
        ViewPresentation.Reset();
        _viewPresentationToBeReset = false;
      }

      if ( backgroundStepFailed )
      {
        ViewPresentation.ClearUnderlay();
        ViewPresentation.ClearOverlays();
      }
      else
      {
        // update overlays again. This is necessary since overlays may not have been rendered in the view control's
        // own background loop and something may have happened during the underlay update that requires overlays to be
        // updated again.
        StatusCode statusOverlay = DoOverlayUpdate( new DummyAborter(), CurrentResolution ); //at same res as in background
        if ( UnderlayDirty || OverlaysDirty || statusOverlay != StatusCode.SuccessWithNoChange )
        {
          ViewPresentation.Lock();
          try
          {
            // render underlay if dirty
            if ( UnderlayDirty )
            {
              var status = StatusCode.Failed;
              if ( null != _underlay )
              {
                status = _underlay.Render( ViewPresentation.UnderlayBitmap, resolution );
              }
              // Only a Crashed result clears the underlay bitmap. Other statuses keep whatever
              // Render produced.
              if ( status == StatusCode.Failed )
              {
                ViewPresentation.ClearUnderlay();
              }

              UnderlayDirty = false;
            }

            // render overlays if dirty, supposed to always be after underlay since underlay resets bitmap
            if ( OverlaysDirty || statusOverlay != StatusCode.SuccessWithNoChange )
            {
              using ( new AutoTimedEvent( TimedEventIds.RenderOverlays ) )
              {
                DrawOverlays( ViewPresentation );
                OverlaysDirty = false;
              }
            }
          }
          finally
          {
            ViewPresentation.Unlock();

            _stopwatch.Stop();
            lock ( _updateTimes )
            {
              // The sample covers the whole foreground step from the start of the stopwatch,
              // including reset and overlay update. It is only recorded when something was
              // actually redrawn.
              _updateTimes[resolution].Add( _stopwatch.Elapsed.TotalMilliseconds );
            }
          }
        }
      }

      // Cleared on every path, including failure, so IsResolutionUpToDate can become true once the
      // background resolution is recorded.
      _isDirty = false;
    }

    private void Invalidate()
    {
      _isDirty = true;
      // The serial number increases on every invalidation, so listeners can detect changes they
      // missed between Dirty notifications.
      ++_serialNumber;

      InvokePropertyChanged( NotifyProperty.Dirty );
    }
    #endregion

    private StatusCode UpdateUnderlay( IAborter aborter, Resolution resolution )
    {
      // Cleared before the update so that a Rollback, a Crash or a missing underlay leaves
      // IsResolutionUpToDate and IsResolutionBackgroundWorkDone reporting false for every
      // resolution.
      _lastRenderResolution = Resolution.Null;

      if ( null == _underlay )
      {
        return StatusCode.Failed;
      }

      Resolution resolutionUpdated;
      StatusCode status = _underlay.Update( aborter, resolution, out resolutionUpdated );

      if ( status == StatusCode.Aborted || status == StatusCode.Failed )
      {
        return status;
      }

      // Records resolutionUpdated, so the up-to-date checks compare against what was actually
      // reached.
      _lastRenderResolution = resolutionUpdated;

      return status;
    }

    private IEnumerable<Resolution> DefaultResolutionEnumerator()
    {
      yield return Resolution.Full;
    }

    protected void InvokePropertyChanged( string propertyName )
    {
      EventHelper.RaiseEvent( PropertyChanged, this, new PropertyChangedEventArgs( propertyName ) );
    }

    private void SelectionStateChanged( object sender, PropertyChangedEventArgs args )
    {
      var state = ViewSelectionState.Value;
      // Any set Active bit counts as selected. Every other change to the state broadcasts "no
      // longer active", even if it was already inactive.
      if ( ( state & SelectionState.Active ) != 0 )
      {
        MessageBroadcaster.Instance.Broadcast( new ViewSelectedMessage( CreateMessageSource() ) );
      }
      else
      {
        MessageBroadcaster.Instance.Broadcast( new ViewNoLongerActiveMessage( CreateMessageSource() ) );
      }
    }

    private void PixelsPerMMHandler( object sender, PropertyChangedEventArgs args )
    {
      Invalidate();
    }

    private void OnUnderlayPropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      // Any underlay change discards the recorded resolution as well as marking the view dirty, so
      // background work is also redone.
      _lastRenderResolution = Resolution.Null;
      Invalidate();
    }


  }
}
