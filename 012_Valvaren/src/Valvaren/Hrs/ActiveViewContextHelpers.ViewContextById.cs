namespace Valvaren.Hrs
{
	using Valvaren.Hrs.CliUtils;
	using Valvaren.Hrs.PresentationModel;
	using Valvaren.Hrs.UILogic;
	using System;
	using System.Windows.Threading;

	partial class ActiveViewContextHelpers
	{
		/// <summary>
		/// gets the id of the active viewcontext (the id of its presentation element)
		/// </summary>
		/// <returns>true if a view is active, false otherwise (guid is then empty)</returns>
		public static bool TryGetActiveViewContextGuid(out Guid guid)
		{
			ApplicationThread.FunctionInvokeReturn invoker = GetActiveViewContextGuidOnSTA;
			object result = ApplicationThread.Execute(DispatcherPriority.Background, invoker, null);
			guid = result != null ? (Guid)result : Guid.Empty;
			return result != null;
		}

		/// <summary>
		/// gets the hwnd of the window hosting the view of the given viewcontext; null if it has none
		/// </summary>
		public static unsafe HWND__* GetViewContextHwnd(Guid guid)
		{
			ApplicationThread.FunctionInvokeReturn invoker = GetViewContextHwndOnSTA;
			IntPtr handle = (IntPtr)ApplicationThread.Execute(DispatcherPriority.Background, invoker, new object[] { guid });
			return (HWND__*)handle.ToPointer();
		}

		/// <summary>
		/// gets the screen rectangle of the given viewcontext
		/// </summary>
		/// <returns>rect if the viewcontext exists, null otherwise</returns>
		public static ValueType GetViewContextRect(Guid guid)
		{
			ApplicationThread.FunctionInvokeReturn invoker = ManagedHelper.GetViewContextRectFromGuid;
			return (ValueType)ApplicationThread.Execute(DispatcherPriority.Background, invoker, new object[] { guid });
		}

		/// <summary>
		/// gets the zoom of the given viewcontext
		/// </summary>
		/// <returns>zoom if the viewcontext exists and has one, null otherwise</returns>
		public static ValueType GetViewContextZoom(Guid guid)
		{
			ApplicationThread.FunctionInvokeReturn invoker = GetViewContextZoomOnSTA;
			return (ValueType)ApplicationThread.Execute(DispatcherPriority.Background, invoker, new object[] { guid });
		}

		/// <summary>
		/// must run on the UI thread; returns the boxed id of the active view's context, or null when no view is active
		/// </summary>
		static private object GetActiveViewContextGuidOnSTA(params object[] args)
		{
			IViewContext viewContext = ActiveViewProvider.ActiveViewContext;
			if (viewContext != null)
			{
				return viewContext.Id;
			}
			return null;
		}

		static private object GetViewContextZoomOnSTA(params object[] args)
		{
			var viewport = GetViewContextFromActiveStudyOnSTA(args) as IContextViewport;
			if (viewport != null)
			{
				return viewport.Zoom.Value;
			}
			return null;
		}
	}
}
