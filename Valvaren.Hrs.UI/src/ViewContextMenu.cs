using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;

namespace Valvaren.Hrs.UI
{
	/// <summary>
	/// The view of the context menu presenter: a WPF context menu opened at the mouse with the menus
	/// of the context-menu providers MenuManager registered (those of the active view's type, then
	/// those of all views), their commands sent to the target.
	/// </summary>
	public class ViewContextMenu : IViewContextMenu
	{
		#region IViewContextMenu Members

		public void Execute(UILogic.Presenters.ContextMenu presenterContextMenu, object target)
		{
			if (presenterContextMenu == null)
				throw new ArgumentNullException("presenterContextMenu");
			var ctxtMenu = new System.Windows.Controls.ContextMenu();
			new HrsContextMenuManager(ctxtMenu, true);

			List<IMenuProvider> viewProviders = null;
			var viewContext = ActiveViewProvider.ActiveViewContext;
			if (viewContext != null)
				MenuManager.SpecificContextMenuProviders.TryGetValue(viewContext.GetType(), out viewProviders);
			// A provider with nothing for the view gives null, which is left out.
			foreach (var item in (viewProviders ?? new List<IMenuProvider>()).Concat(MenuManager.AllViewsContextMenuProviders)
				.Select(provider => provider.GetMenu()).Where(item => item != null))
				ctxtMenu.Items.Add(item);

			Action<MenuItem> processMenuItem = null;
			processMenuItem = menuItem =>
			                  	{
			                  		foreach (var item in menuItem.Items.OfType<MenuItem>())
			                  			processMenuItem(item);
			                  		menuItem.CommandTarget = target as IInputElement;
			                  	};
			foreach (MenuItem item in ctxtMenu.Items.OfType<MenuItem>())
				processMenuItem(item);

			ctxtMenu.IsOpen = true;
		}

		#endregion
	}
}
