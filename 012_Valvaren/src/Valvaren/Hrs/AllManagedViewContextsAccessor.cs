/*
 * Runs viewport state changes on the UI thread. The crosshair-length setter calls its handler
 * directly when already on the dispatcher thread, and otherwise waits for it to finish there. The
 * clipped-bounds handler either turns the flag off for every context that supports it, or hands
 * the flag back to null, depending on args[0].
 */
namespace Valvaren.Hrs
{
	using Valvaren.Hrs.CliUtils;
	using Valvaren.Hrs.PresentationModel;
	using System;
	using System.Windows;
	using System.Windows.Threading;

	/// <summary>
	/// utility class to handle changing some states for all the managed viewports at once
	/// </summary>
	partial class AllManagedViewContextsAccessor
	{
		/// <summary>
		/// Id from the last call whose args[0] was non-null; Guid.Empty means none is recorded.
		/// </summary>
		static Guid crtTool_ = Guid.Empty;

		/// <summary>
		/// Sets the CrosshairLength of all viewcontexts.
		/// </summary>
		public static void SetModeRequestedCrosshairLength(CrosshairLength? length)
		{
			ValueType lengthObj = null;
			if (length != null)
			{
				lengthObj = length;
			}
			object[] args = new[] { lengthObj };

			if (Application.Current.Dispatcher.CheckAccess())
			{
				SetModeRequestedCrosshairLengthOnSTA(args);
			}
			else
			{
				ApplicationThread.FunctionInvoke invoker = SetModeRequestedCrosshairLengthOnSTA;
				ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Background, invoker, args);
			}
		}
	
		private static void SetShowClippedVolumeBoundsOnSTA(params object[] args)
		{
			if (args != null)
			{
				object guidObj = args[1];
				if(guidObj != null)
				{
					Guid currentId = (Guid)guidObj;
					foreach (var viewcontext in Root.GetRoot().ViewContexts)
					{
						var contextClippedVolumeBounds = viewcontext as IContextClippedVolumeBounds;
						if (contextClippedVolumeBounds != null)
						{
							// A non-null args[0] forces the flag to false and records args[1] as
							// the current id.
							if (args[0] != null)
							{
								contextClippedVolumeBounds.ModeRequestedShowClippedVolumeBounds.Value = false;
								crtTool_ = currentId;
							}
							else
							{
								// Only the id that last forced the flag may reset it to null; a
								// different id leaves it unchanged.
								if (currentId == crtTool_)
								{
									contextClippedVolumeBounds.ModeRequestedShowClippedVolumeBounds.Value = null;
								}
							}
						}
					}
					// Cleared after the loop so every context is compared against the same
					// recorded id.
					if(args[0] == null)
					{
					 	if (currentId == crtTool_)
						{
							crtTool_ =  Guid.Empty;
						}
					}
				}
			}
		}
	}
}
