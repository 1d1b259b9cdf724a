/*
 * Brings the left-drag command in line with a native zoom/pan state read through a pointer, on the
 * application thread. A zero IsExitedCommand clears a zoom-in-place or pan drag command; any other
 * value restores one, chosen by ShouldUseZoomCommand, together with its cursor.
 */
using System.Windows.Threading;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.UILogic;

unsafe internal class InteractiveZoomPanSelector
{
    /// <summary>
    /// The pointer is not copied from: InternalSelect reads the native state live, so it must stay
    /// valid while selections can run.
    /// </summary>
    InteractiveZoomPanState* _zoomPan;

    public unsafe InteractiveZoomPanSelector(InteractiveZoomPanState* zoomPan)
    {
        _zoomPan = zoomPan;
    }

    public void SelectDragFunction()
    {
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, InternalSelect, null);
    }

    private unsafe void InternalSelect(object[] args)
    {
        if (_zoomPan->IsExitedCommand == 0)
        {
            if ((LeftDragManager.Command == ZoomPanCommands.InteractiveZoomInPlace)
                || (LeftDragManager.Command == ZoomPanCommands.InteractivePan))
            {
                LeftDragManager.Clear();
            }
        }
        else
        {
            // Restore cursor
            if (_zoomPan->ShouldUseZoomCommand != 0)
            {
                LeftDragManager.SetCommand(ZoomPanCommands.InteractiveZoomInPlace, "cursor.zoom");
            }
            else
            {
                LeftDragManager.SetCommand(ZoomPanCommands.InteractivePan, "cursor.pan");
            }
        }
    }
}
