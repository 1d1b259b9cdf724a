using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Spring.Context;
using Spring.Context.Support;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Manager class for all HRSMenu items
    /// </summary>
    ///<remarks>
    /// Registers all the IMenuProvider s listed in the MenuProviders.xml file
    /// </remarks>
    internal static class MenuManager
    {
        #region Methods

        /// <summary>
        /// Registers all the IMenuProvider s listed in the MenuProviders.xml file
        /// </summary>
        public static void Register()
        {
            // The file is read from the folder of the executing assembly, not from the working
            // directory.
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\MenuProviders.xml";
            // Every object defined in the file is created when the context is built and again when
            // each id is read. An object that fails to build throws from here.
            var springFactory = new XmlApplicationContext(true, fileName);
            // The cast with "as" turns a non-provider into null, which is why the next check
            // throws instead of skipping.
            foreach (var menuProvider in springFactory.GetObjectDefinitionNames().Select(id => springFactory.GetObject(id) as IMenuProvider))
            {
                if (menuProvider == null)
                {
                    // One wrong entry stops registration. Providers listed before it stay
                    // registered, and those after it are never added.
                    throw new InvalidCastException("An object declared in MenuProviders.xml is not an IMenuProvider");
                }

                // Each mode flag is tested on its own. Toolbar | ContextMenu puts one provider
                // into both lists. The Hrs preferences flag has an effect only together with
                // ContextMenu.
                RegisterMenuProvider(menuProvider, menuProvider.ViewType, 
                                     (menuProvider.Mode & MenuProviderModes.ShowInHrsToolBar) == MenuProviderModes.ShowInHrsToolBar, 
                                     (menuProvider.Mode & MenuProviderModes.ShowInHrsContextMenu) == MenuProviderModes.ShowInHrsContextMenu,
                                     (menuProvider.Mode & MenuProviderModes.ShowInHrsPrefs) == MenuProviderModes.ShowInHrsPrefs);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// All IMenuproviders that should be applicable only to specific views
        /// </summary>
        public static Dictionary<Type, List<IMenuProvider>> SpecificContextMenuProviders
        {
            // This is the live dictionary, not a copy. Callers can change the registered sets
            // through it.
            get { return _specificContextMenuProviders; }
        }

        /// <summary>
        /// All IMenuproviders that should be applicable to the context menus of all views
        /// </summary>
        public static IEnumerable<IMenuProvider> AllViewsContextMenuProviders
        {
            get { return _allViewsContextMenuProviders; }
        }

        /// <summary>
        /// All IMenuproviders that pertain to hrs 
        /// </summary>
        public static IEnumerable<KeyValuePair<IMenuProvider, bool>> HrsContextMenuProviders
        {
            // The bool is true when the provider applies to all views, that is when its ViewType
            // is null.
            get { return _hrsContextMenuProviders; }
        }

        /// <summary>
        /// All toolbar IMenuproviders that apply to all views 
        /// </summary>
        public static IEnumerable<IMenuProvider> HrsToolBarProviders
        {
            get { return _hrsToolBarProviders; }
        }

        /// <summary>
        /// Currently active viewContext dependant tollbar list
        /// </summary>
        public static IEnumerable<IMenuProvider> HrsToolBarProvidersForSpecificView
        {
            // It is worked out on every read. Providers for the view's own type come first, then
            // the general toolbar providers.
            get
            {
                IViewContext viewContext = ActiveViewProvider.ActiveViewContext;
                if (viewContext == null)
                {
                    // With no active view, or with no providers for its type, the shared general
                    // list is returned itself.
                    return _hrsToolBarProviders;
                }
                // The lookup uses the exact runtime type. A provider registered for a base type or
                // an interface does not match.
                Type viewContextType = viewContext.GetType();
                List<IMenuProvider> providerList = null;
                _specificToolBarProviders.TryGetValue(viewContextType, out providerList);
                if (providerList != null)
                {
                    // A new list is built so the stored per-type list is not changed by adding the
                    // general providers.
                    List<IMenuProvider> menuProviders = new List<IMenuProvider>(providerList);
                    foreach (IMenuProvider menuProvider in _hrsToolBarProviders)
                    {
                        menuProviders.Add(menuProvider);
                    }
                    return menuProviders;
                }
                return _hrsToolBarProviders;
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Register the menu provider. The menu provider is added to the relevant lists based on the boolean values of the arguments passed
        /// </summary>
        /// <param name="menuProvider">IMenuProvider object that provides the menu</param>
        /// <param name="viewType">the View type of the View that the menu pertains to.</param>
        /// <param name="inToolBar">Whether the menu provider pertains to viewer toolbar</param>
        /// <param name="inContextMenu">Whether the menu provider pertains to context menu</param>
        /// <param name="inHrsPrefs">Whether the menu provider can be toggled in Hrs Preference items</param>
        private static void RegisterMenuProvider(IMenuProvider menuProvider, Type viewType, bool inToolBar, bool inContextMenu, bool inHrsPrefs)
        {
            if (menuProvider == null)
            {
                throw new ArgumentNullException("menuProvider");
            }
            // An empty Id is refused because the Id identifies the provider. Duplicate Ids are not
            // checked, and the same provider can be added twice.
            if (menuProvider.Id == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("menuProvider", "Cannot register a menu provider with an empty Guid");
            }
            if (inToolBar)
            {
                if (viewType == null)
                {
                    // A null ViewType means the provider applies to every view.
                    _hrsToolBarProviders.Add(menuProvider);
                }
                else
                {
                    List<IMenuProvider> providerList = null;
                    bool tryValue = _specificToolBarProviders.TryGetValue(viewType, out providerList);
                    if (!tryValue)
                    {
                        providerList = new List<IMenuProvider>();
                        // A list is created the first time a view type is seen. Later providers
                        // for that type are added to the end in the order they are registered.
                        _specificToolBarProviders[viewType] = providerList;
                    }
                    providerList.Add(menuProvider);
                }
            }
            if (inContextMenu)
            {
                if (inHrsPrefs)
                {
                    // Recorded before the view-type split, so a provider with prefs shows up here
                    // and also in the all-views or per-type list.
                    _hrsContextMenuProviders.Add(new KeyValuePair<IMenuProvider, bool>(menuProvider, viewType == null));
                }
                if (viewType == null)
                {
                    _allViewsContextMenuProviders.Add(menuProvider);
                }
                else
                {
                    List<IMenuProvider> providerList = null;
                    bool tryValue = _specificContextMenuProviders.TryGetValue(viewType, out providerList);
                    if (!tryValue)
                    {
                        providerList = new List<IMenuProvider>();
                        _specificContextMenuProviders[viewType] = providerList;
                    }
                    providerList.Add(menuProvider);
                }
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// These static collections fill once through Register and have no locking. Calling
        /// Register again adds every provider a second time.
        /// </summary>
        private static Dictionary<Type, List<IMenuProvider>> _specificContextMenuProviders = new Dictionary<Type, List<IMenuProvider>>();
        private static List<IMenuProvider> _allViewsContextMenuProviders = new List<IMenuProvider>();
        private static List<KeyValuePair<IMenuProvider, bool>> _hrsContextMenuProviders = new List<KeyValuePair<IMenuProvider, bool>>();
        private static List<IMenuProvider> _hrsToolBarProviders = new List<IMenuProvider>();
        private static Dictionary<Type, List<IMenuProvider>> _specificToolBarProviders = new Dictionary<Type, List<IMenuProvider>>();
        #endregion
    }
}
