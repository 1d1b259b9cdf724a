/*
 * Shows a context menu for a presenter at a screen point, reusing the items of the presenter's
 * popup menu. The point, given in device pixels, is converted to 96-DPI units using the DPI of the
 * monitor that contains it. The items are moved out of the popup menu into a new context menu, and
 * every nested MenuItem gets the shared command target and loses its tooltip.
 */
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Valvaren.Hrs.UILogic.Presenters;
using System;
using System.Linq;
using Valvaren.Hrs.UILogic;

namespace Valvaren.Hrs.UI
{
	public class ViewMprMenu : IViewMprMenu
	{
		private const int LogPixelsX = 88;
		private const int LogPixelsY = 90;
		private const int DefaultDpi = 96;

		#region IViewMprMenu Members

		public void Execute(MprMenu presenterMprMenu, object target, object param)
		{
			if (presenterMprMenu == null)
				throw new ArgumentNullException("presenterMprMenu");
			var targetElement = target as UIElement;
			if (targetElement == null)
				throw new ArgumentException("Invalid argument type: target should be UIElement");

			//show the menu
			object[] values = param as object[];
			// The param must be an object array holding the view context at index 0 and the screen
			// point at index 1.
			var viewContext = (Valvaren.Hrs.PresentationModel.IViewContext)values[0];
			var point = (Point)values[1];
			var ctxtMenu = new System.Windows.Controls.ContextMenu();
			new HrsContextMenuManager(ctxtMenu, true);
			ctxtMenu.Placement = PlacementMode.Absolute;

			var dpiX = DefaultDpi;
			var dpiY = DefaultDpi;
			var multiScreen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int)point.X, (int)point.Y));
			IntPtr dc = NativeMethods.CreateDC(multiScreen.DeviceName, null, null, IntPtr.Zero);
			dpiX = NativeMethods.GetDeviceCaps(dc, LogPixelsX);
			dpiY = NativeMethods.GetDeviceCaps(dc, LogPixelsY);
			NativeMethods.DeleteDC(dc);

			// Converts device pixels to 96-DPI units: a point at X = 300 on a 144-DPI monitor
			// gives 300 * 96 / 144 = 200.
			ctxtMenu.HorizontalOffset = point.X * DefaultDpi / dpiX;
			ctxtMenu.VerticalOffset = point.Y * DefaultDpi / dpiY;
			ItemCollection mprMenuItems = MprMenu.GetPopupMenu(viewContext).Items;
			var items = new object[mprMenuItems.Count];
			mprMenuItems.CopyTo(items, 0);
			// A WPF item can belong to only one ItemsControl, so the items are copied out and the
			// source collection is cleared before they are added to ctxtMenu.
			mprMenuItems.Clear();
			// The lambda is declared as null first so that its body can call itself and reach
			// submenus at any depth.
			Action<MenuItem> processMenuItem = null;
			processMenuItem = menuItem =>
			                  	{
			                  		foreach (var item in menuItem.Items.OfType<MenuItem>())
			                  			processMenuItem(item);
			                  		menuItem.CommandTarget = CommandTargetProvider.CommandTarget;
			                  		menuItem.ToolTip = null;
			                  	};
			foreach (MenuItem item in items.OfType<MenuItem>())
				processMenuItem(item);
			// Items that are not MenuItem, such as separators, are added unchanged.
			foreach (var item in items)
				ctxtMenu.Items.Add(item);

			ctxtMenu.PlacementTarget = null;
			ctxtMenu.IsOpen = true;
		}

		#endregion
	}
}
