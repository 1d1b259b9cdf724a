/*
 * Fetches the active view context on the application thread and reports whether it holds a 3D
 * volume. The worker sets a shared flag that TryGetActiveViewContext resets before Execute and
 * copies out afterwards.
 */
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.DomainObjects;

class ManagedActiveViewportFinder
{
    bool _viewportValid;

    public ManagedActiveViewportFinder()
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool TryGetActiveViewContext(out bool isValid, out IContextViewport viewport)
    {
        _viewportValid = false;

        // Execute the call
        IContextViewport vp = ApplicationThread.Execute(DispatcherPriority.Normal, ReadActiveViewContext, null) as IContextViewport;

        isValid = _viewportValid;
        viewport = vp;
        // True for any context that is an IContextViewport, even when isValid is false.
        return (vp != null);
    }

    private object ReadActiveViewContext(object[] args)
    {
        IViewContext context = ActiveViewProvider.ActiveViewContext;
        IContextCommon ctxCommon = context as IContextCommon;

        _viewportValid = (ctxCommon != null) && (ctxCommon.Volume3d.Value != null);

        return context;
    }
}
