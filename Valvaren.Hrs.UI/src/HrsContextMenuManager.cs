using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UI
{
    public class HrsContextMenuManager
    {
        private const int GwlpHwndParent = -8;

        private nint _popupHandle;

        public HrsContextMenuManager(ContextMenu contextMenu, bool clearItemsOnClose)
        {
            contextMenu.SetResourceReference(FrameworkElement.StyleProperty, "HrsContextMenu");

            // Apply Scaling Transform 
            var parent = contextMenu.PlacementTarget as FrameworkElement;
            ScalingHelper.SetLayoutTransform(parent, contextMenu);

            contextMenu.Opened += delegate
                {
                    // Stays true until LostMouseCapture resets it, covering the whole time the
                    // menu holds capture.
                    Application.Current.Properties["SuspendActivateApp"] = true;

                    // The popup has its own HwndSource once Opened fires; the handle is kept so
                    // LostMouseCapture can unregister the same window.
                    _popupHandle = ((HwndSource)PresentationSource.FromVisual(contextMenu)).Handle;
                    if (contextMenu.PlacementTarget == null)
                    {
                        // Occomando on a perspective view of the 3D when the context menu was displayed opened with a right click.
                        // The focus was not on the popup. We should take it out of the 3D and put it back.
                        // We cannot see which is the control that should grab the focus because we do no have 
                        // the original target (because the PlacementTarget is not set). 
                        // Snapshot viewer does not accept any focus so it is not possible to put the focus 
                        // on it.
                        // this is why we need to grab the HWND of the Snapshot viewer in the GetFloatingDisplayAreaHandle
                        nint windowLongPtr = Valvaren.Hrs.UIIntegration.UIHelpers.GetFloatingDisplayAreaHandle();
                        // With no placement target, the floating display area is made the popup's
                        // owner so focus can leave the 3D view and return.
                        NativeMethods.SetWindowLongPtr(_popupHandle, GwlpHwndParent, windowLongPtr);
                        NativeMethods.SetFocus(_popupHandle);
                    }

                    // Registered as modal only while open; LostMouseCapture undoes this and clears
                    // SuspendActivateApp.
                    Valvaren.Hrs.UIIntegration.UIHelpers.RegisterWindowAsModal(_popupHandle, true);
                    Keyboard.Focus(contextMenu);
                };
            contextMenu.Closed += delegate
                {
                    if (clearItemsOnClose)
                    {
                        // Parameters are cleared before the items are removed, while the tree can
                        // still be walked.
                        ClearParameters(contextMenu);
                        contextMenu.Items.Clear(); // need to clear all the items. Avoid the leak. Occomando bug #11803.
                        contextMenu.PlacementTarget = null; // Need to re-init the placement target as we are re-using the same context menu for every right-click (viewport and thumbnails)
                    }
                };

            // after the Lost Mouse Capture event, it will send a Down Left or Right Button event to the parent.
            contextMenu.LostMouseCapture += delegate(object s, MouseEventArgs e)
                {
                    // Runs on LostMouseCapture rather than Closed so the viewport reactivates with
                    // the button state that ended the capture.
                    Valvaren.Hrs.UIIntegration.UIHelpers.RegisterWindowAsModal(_popupHandle, false);
                    // Queued on the dispatcher, so viewport activation runs after this handler
                    // returns, on the UI thread.
                    bool leftPressed = e.LeftButton == MouseButtonState.Pressed;
                    bool rightPressed = e.RightButton == MouseButtonState.Pressed;
                    contextMenu.Dispatcher.BeginInvoke(new Action(() => Valvaren.Hrs.UIIntegration.UIHelpers.Activate2DSequenceViewport(
                        leftPressed,
                        rightPressed)));
                    Application.Current.Properties["SuspendActivateApp"] = false;
                };
        }

        /// <summary>
        /// Recursively nulls CommandParameter on every MenuItem under the menu; items that are not
        /// ItemsControls end the recursion.
        /// </summary>
        private static void ClearParameters(object menu)
        {
            var menuItem = menu as MenuItem;
            if (menuItem != null)
            {
                menuItem.CommandParameter = null;
            }

            var itemsControl = menu as ItemsControl;
            if (itemsControl != null)
            {
                foreach (var item in itemsControl.Items)
                {
                    ClearParameters(item);
                }
            }
        }
    }
}
