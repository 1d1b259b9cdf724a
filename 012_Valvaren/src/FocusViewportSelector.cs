/*
 * Selects the focus view's context through its own Selection, synchronously on the application
 * thread, but only when that context holds a 3D volume and is Selectable.
 */
using System.Windows.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;

internal class FocusViewportSelector
{
    #region HelperFunctions

    private static void SelectFocusViewport(object[] args)
    {
        IContextCommon ctxCommon = FocusViewProvider.FocusViewContext as IContextCommon;
        // A context that is not IContextCommon, has no loaded volume, or is not Selectable is left
        // unselected.
        if ((ctxCommon != null) && (ctxCommon.Volume3d.Value != null))
        {
            Selectable select = FocusViewProvider.FocusViewContext as Selectable;
            if (select != null)
            {
                select.Selection.Select(select);
            }
        }
    }
    
    #endregion

    #region ExportFunctions

    public static void SelectFocusViewport()
    {
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, SelectFocusViewport, null);
    }

    #endregion

    private FocusViewportSelector()
    {
    }
}
