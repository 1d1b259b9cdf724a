/*
 * Forwards Execute to the injected IViewMprMenu with itself as sender, and supplies menu content
 * built by MenuProviders.Mpr.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic.MenuProviders;

namespace Valvaren.Hrs.UILogic.Presenters
{
    public class MprMenu : IMprMenu
    {
        private IViewMprMenu _mprMenu;

        public MprMenu(IViewMprMenu mprMenu)
        {
            if (mprMenu == null) { throw new ArgumentNullException("mprMenu"); }
            _mprMenu = mprMenu;
        }

        public void Execute(object target, object param)
        {
            _mprMenu.Execute(this, target, param);
        }

        public IEnumerable<object> MenuItems
        {
            get
            {
                // Runs lazily: each enumeration of MenuItems creates a new Mpr and yields exactly
                // one menu.
                var mpr = new MenuProviders.Mpr();
                yield return mpr.GetMenu();                
            }
        }
   

        public static MenuItem GetPopupMenu(IViewContext targetViewContext)
        {
            // The as cast returns null instead of throwing when the returned menu is not a
            // MenuItem.
            return MenuProviders.Mpr.GetMenu(targetViewContext) as MenuItem;
        }
    }
}
