namespace Valvaren.Hrs
{
	using Valvaren.Hrs.CliUtils;
	using Valvaren.Hrs.PresentationModel;
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Threading;

	/// <summary>
	/// provides helper methods for accessing information from the active viewport
	/// </summary>
	partial class ActiveViewContextHelpers
	{
		/// <summary>
		/// gets the active viewcontext as IViewContext object
		/// </summary>
		/// <returns>true if an active viewport was found, false otherwise</returns>
		public static bool TryGetValidActiveViewContext(out IViewContext viewport)
		{
			viewport = null;
			Guid guid = new Guid();
			// an empty guid means no active viewport, so the lookup is skipped
			if (TryGetActiveViewContextGuid(out guid) && guid != Guid.Empty)
			{
				// the result is ignored; success is judged from whether viewport came back
				// non-null
				TryGetViewContextFromActiveStudy(ref guid, out viewport);
			}
			return viewport != null;
		}

		/// <summary>
		/// gets the active viewport hwnd
		/// </summary>
		/// <returns> handle if exists, 0 otherwise</returns>
		public static unsafe HWND__* GetActiveViewContextHwnd()
		{
			Guid guid = new Guid();
			if (TryGetActiveViewContextGuid(out guid) && guid != Guid.Empty)
			{
				return GetViewContextHwnd(guid);
			}
			// null here is the "0" handle promised in the summary
			return null;
		}

		/// <summary>
		/// gets the rectangle of the active view
		/// </summary>
		/// <returns>rect if exists, null otherwise</returns>
		public static ValueType GetActiveViewContextRect()
		{
			Guid guid = new Guid();
			if (TryGetActiveViewContextGuid(out guid) && guid != Guid.Empty)
			{
				return GetViewContextRect(guid);
			}
			// returned as ValueType so the caller can tell a missing view (null) from an actual
			// rect
			return null;
		}

		/// <summary>
		/// gets the zoom of the active view
		/// </summary>
		/// <returns>zoom if exists, null otherwise</returns>
		public static ValueType GetActiveViewContextZoom()
		{
			Guid guid = new Guid();
			if (TryGetActiveViewContextGuid(out guid) && guid != Guid.Empty)
			{
				return GetViewContextZoom(guid);
			}
			return null;
		}

		/// <summary>
		/// find the view context for the given guid
		/// </summary>
		/// <param name="guid">guid</param>
		/// <param name="viewport">viewport</param>
		/// <returns>true if found, false otherwise</returns>
		static public bool TryGetViewContextFromActiveStudy(ref Guid guid, out IViewContext viewport)
		{
			// If we are on the main UI thread then just call the method directly
			if (Application.Current.Dispatcher.CheckAccess())
			{
				// already on the UI thread, so calling directly avoids a dispatcher round trip
				// that the UI thread would wait on itself
				object result = GetViewContextFromActiveStudyOnSTA(new object[] { guid });
		        viewport = result as IViewContext;
		        return viewport != null;
			}
			else
			{
				// invoke it on the UI thread and wait until the result is back
				ApplicationThread.FunctionInvokeReturn invoker = GetViewContextFromActiveStudyOnSTA;
				// the guid is boxed into the argument array because the invoker only takes object
				// parameters
				object result = ApplicationThread.Execute(DispatcherPriority.Background, invoker, new object[] { guid });
				viewport = result as IViewContext;
				return viewport != null;
			}
		}

		/// <summary>
		/// must run on the UI thread; returns null for missing args, a null entry or an empty guid
		/// </summary>
		static private object GetViewContextFromActiveStudyOnSTA(params object[] args)
		{
			if (args != null && args[0] != null)
			{
				Guid guid = (Guid)args[0];
				if (guid != Guid.Empty)
				{
					IViewContext viewContext = null;
					DisplayProtocolMapper.TryGetViewContextFromActiveStudy(guid, out viewContext);
					return viewContext;	
				}
			}
			return null;
		}

		static private object GetViewContextHwndOnSTA(params object[] args)
		{
			// a guid that resolves to no view context yields IntPtr.Zero rather than null
			var viewContext = GetViewContextFromActiveStudyOnSTA(args) as IViewContext;
			if (viewContext != null)
			{
				UILogic.IPresenterViewHost viewHost = null;
				// only the first non-null view host is used; any further hosts for the same
				// context are ignored
				foreach(var presentViewHost in UILogic.RootListener.GetRootListener().GetViewHostsByViewContext(viewContext))
				{
					viewHost = presentViewHost;
					if (viewHost != null)
					{
						break;
					}
				}
				if(viewHost != null)
				{
					// the visual may not be attached to a window yet, in which case there is no
					// HwndSource and IntPtr.Zero is returned
					var source= PresentationSource.FromVisual(viewHost.Visual) as System.Windows.Interop.HwndSource;
					if (source != null)
					{
			            return source.Handle;
					}
				}
			}
			return IntPtr.Zero;
		}
	}
}
