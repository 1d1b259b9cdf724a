/*
 * Relays zoom and volume property changes from one viewport context through MtaThread to
 * FireZoomNotify and FireVolumeNotify. Advise first detaches from any earlier source, then
 * subscribes to the new source's Zoom state and, for IContextCommon sources, its Volume3d state;
 * both steps run on the application thread. Unadvise drops the source. DeactivateZoomPan also
 * drops it, after clearing the parent's native zoom/pan state.
 */
using System.ComponentModel;
using System.Windows.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;

unsafe internal partial class ZoomEventSink
{
    /// <summary>
    /// This is the native tool whose zoom/pan state DeactivateZoomPanOnSTA clears.
    /// </summary>
    CValvaRenZoomPanTool* _parent;
    /// <summary>
    /// Null means no handlers are attached; UnadviseOnSTA sets it to null after it detaches.
    /// </summary>
    IContextViewport _source;

    public unsafe ZoomEventSink(CValvaRenZoomPanTool* parent)
    {
        _parent = parent;
    }

    /// <summary>
    /// UnadviseOnSTA also sets _source to null, so the new source must be stored after it and
    /// before AdviseOnSTA reads the field.
    /// </summary>
    public void Advise(IContextViewport source)
    {
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, UnadviseOnSTA, null);

        _source = source;

        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, AdviseOnSTA, null);
    }

    public void Unadvise()
    {
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, UnadviseOnSTA, null);
    }

    public void DeactivateZoomPan()
    {
        // Queued with Asynchronous mode, unlike the other requests in this class.
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal, DeactivateZoomPanOnSTA, null);
    }

    // Private Functions

    private void ZoomChanged(object sender, PropertyChangedEventArgs e)
    {
        // Always passes true and does not inspect e, so any property change on the zoom state
        // fires the notification.
        MtaThread.Execute(false, FireZoomNotify, true);
    }

    private void VolumeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        bool isViewContextSpr = false;
        // Reports whether the volume state now holds a volume; a sender of another type reports
        // false.
        IPrimaryState<IVolume3d> ctxState = sender as IPrimaryState<IVolume3d>;
        if (ctxState != null)
        {
            isViewContextSpr = ctxState.Value != null;
        }

        MtaThread.Execute(false, FireVolumeNotify, isViewContextSpr);
    }

    // STA Methods

    private void AdviseOnSTA(object[] args)
    {
        // A source without a Zoom state gets no subscriptions at all, not even the volume handler.
        if ((_source != null) && (_source.Zoom != null))
        {
            _source.Zoom.PropertyChanged += ZoomChanged;

            IContextCommon ctxCommon = _source as IContextCommon;
            if (ctxCommon != null)
            {
                ctxCommon.Volume3d.PropertyChanged += VolumeChanged;
            }
        }
    }

    /// <summary>
    /// The two handlers are removed separately, so a source whose Zoom is now null still loses its
    /// volume handler.
    /// </summary>
    private void UnadviseOnSTA(object[] args)
    {
        if (_source != null)
        {
            if (_source.Zoom != null)
            {
                _source.Zoom.PropertyChanged -= ZoomChanged;
            }

            IContextCommon ctxCommon = _source as IContextCommon;
            if (ctxCommon != null)
            {
                ctxCommon.Volume3d.PropertyChanged -= VolumeChanged;
            }

            _source = null;
        }
    }
    
    private unsafe void DeactivateZoomPanOnSTA(object[] args)
    {
        NativeMethods.ClearZoomPanState(_parent);
        // The native state is cleared first; only then is the source detached, through a nested
        // synchronous Execute.
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, UnadviseOnSTA, null);
    }
}
