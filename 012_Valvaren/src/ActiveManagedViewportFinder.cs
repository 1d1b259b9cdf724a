using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.UILogic;

internal class ActiveManagedViewportFinder
{
	/// <summary>
	/// written by ReadActiveViewContext on the UI thread and read back after Execute returns
	/// </summary>
	bool _viewportValid;

	/// <summary>
	/// Finds the active view context on the UI thread.
	/// </summary>
	/// <param name="isValid">True if the search succeeded without an error.</param>
	/// <param name="viewport">The active viewport; may be NULL.</param>
	/// <returns>True if the viewport is not NULL; false if it is NULL.</returns>
	public bool TryGetActiveViewContext(out bool isValid, out IViewContext viewport)
	{
		// reset first so a stale true from an earlier call is never reported
		_viewportValid = false;

		ApplicationThread.FunctionInvokeReturn invoker = ReadActiveViewContext;
		object result = ApplicationThread.Execute(DispatcherPriority.Normal, invoker, null);

		isValid = _viewportValid;
		
		// a view context without a 3D volume is reported as invalid and its viewport is not
		// returned
		if (_viewportValid)
		{
			viewport = result as IViewContext;
			return viewport != null;
		}
		else
		{
			viewport = null;
			return false;
		}
	}

	object ReadActiveHwnd(params object[] args)
	{
		UIElement visual = ActiveViewProvider.ActiveVisual;
		if (visual != null)
		{
			// throws if the visual has no HwndSource, since the cast result is not checked
			return ((PresentationSource.FromVisual(visual) as System.Windows.Interop.HwndSource)).Handle;
		}
		return IntPtr.Zero;
	}

	object ReadActiveViewContext(params object[] args)
	{
		IViewContext vp = ActiveViewProvider.ActiveViewContext;
		var managedViewport = vp as IContextCommon;
		// valid only when the active context is a managed one with a loaded volume
		_viewportValid = managedViewport != null && managedViewport.Volume3d.Value != null;
		
		return vp;
	}
}
