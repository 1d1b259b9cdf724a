/*
 * Walks a WPF logical tree once from a root element and watches the ContextMenu property of every
 * FrameworkElement it visits, wrapping each current or later-assigned menu in an
 * HrsContextMenuManager. The dictionary records every visited element, so Dispose can detach the
 * handlers it added. Elements added to the tree after construction are not visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Valvaren.Hrs.UI
{
    internal class ContextMenuMonitor : IDisposable
    {
        /// <summary>
        /// Keys are all visited elements; a value stays null until a context menu has been hooked
        /// up for that element.
        /// </summary>
        Dictionary<FrameworkElement, HrsContextMenuManager> _elementsWithContextMenu = new Dictionary<FrameworkElement, HrsContextMenuManager>();
        public ContextMenuMonitor(FrameworkElement root)
        {
            FindAndMonitorContextMenuElements(root);
        }

        /// <summary>
        /// Dispose(false) does nothing, so finalization removes no handlers; only the public
        /// Dispose does.
        /// </summary>
        ~ContextMenuMonitor()
        {
            Dispose(false);
        }
          
        private void FindAndMonitorContextMenuElements(FrameworkElement element)
        {
            if (element != null)
            {
                if (element.ContextMenu != null)
                {
                    // This runs before the null entry below is added, so ContainsKey is then true
                    // and an element that already has a menu keeps its manager.
                    HookupContextMenu(element, null);
                }

                DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ContextMenuProperty, typeof(FrameworkElement));
                if (dpd != null)
                {
                    // Raised with the element as sender whenever its ContextMenu changes, so a
                    // menu assigned later also gets a manager.
                    dpd.AddValueChanged(element, new EventHandler(HookupContextMenu));

                    if (!_elementsWithContextMenu.ContainsKey(element))
                    {
                        // Add a null value entry to the dictionary.  This will get populated with a value when
                        // HookupContextMenu event handler is called.
                        _elementsWithContextMenu[element] = null;
                    }
                }

                // Recurse children nodes looking for items with context menus
                foreach (FrameworkElement childElement in LogicalTreeHelper.GetChildren(element).OfType<FrameworkElement>())
                {
                    FindAndMonitorContextMenuElements(childElement);
                }
            }
        }

        private void HookupContextMenu(object sender, EventArgs args)
        {
            FrameworkElement menuElement = sender as FrameworkElement;
            if (menuElement != null && menuElement.ContextMenu != null)
            {
                if (menuElement.ContextMenu.PlacementTarget == null)
                {
                    menuElement.ContextMenu.PlacementTarget = menuElement;
                }

                // When a menu is replaced, the new manager overwrites the previous entry.
                _elementsWithContextMenu[menuElement] = new HrsContextMenuManager(menuElement.ContextMenu, false);
            }
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (FrameworkElement menuElement in _elementsWithContextMenu.Keys)
                {
                    DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ContextMenuProperty, typeof(FrameworkElement));
                    if (dpd != null)
                    {
                        // A new delegate for the same method and instance compares equal to the
                        // one added, so this detaches it.
                        dpd.RemoveValueChanged(menuElement, new EventHandler(HookupContextMenu));
                    }
                }
                _elementsWithContextMenu.Clear();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
