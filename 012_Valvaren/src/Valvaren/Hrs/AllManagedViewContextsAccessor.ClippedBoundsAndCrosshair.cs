namespace Valvaren.Hrs
{
	using Valvaren.Hrs.CliUtils;
	using Valvaren.Hrs.PresentationModel;
	using System;
	using System.Windows.Threading;

	partial class AllManagedViewContextsAccessor
	{
		/// <summary>
		/// Asks all viewcontexts to hide the clipped-volume bounds (show false) for the tool toolId, or releases that
		/// tool's request (show null).
		/// </summary>
		public static void SetShowClippedVolumeBounds(bool? show, Guid toolId)
		{
			// boxing a null nullable gives null, which the UI-thread handler reads as "release"
			object[] args = new object[] { show, toolId };

			// On the UI thread Execute runs the handler inline; off it, it waits for it there.
			ApplicationThread.FunctionInvoke invoker = SetShowClippedVolumeBoundsOnSTA;
			ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Background, invoker, args);
		}

		/// <summary>
		/// must run on the UI thread; args[0] is the requested length, null clears the request
		/// </summary>
		private static void SetModeRequestedCrosshairLengthOnSTA(params object[] args)
		{
			if (args != null)
			{
				CrosshairLength? length = (CrosshairLength?)args[0];
				foreach (var viewcontext in Root.GetRoot().ViewContexts)
				{
					var contextSpr = viewcontext as IContextSpr;
					if (contextSpr != null)
					{
						contextSpr.ModeRequestedCrosshairLength.Value = length;
					}
				}
			}
		}
	}
}
