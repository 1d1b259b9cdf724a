/*
 * Keeps one shared routed command object for each magnifying-glass action. Each is built from a
 * fixed Guid, the MagnifyingGlass category, an input class value, a view type, and a localized
 * text and name pair. All nine private fields are created during the type's static initialization,
 * before any of them is first read. Each public getter hands back its field, and nothing in the
 * class assigns a field again, so every caller gets the same instance. Eight commands pass
 * ExplicitClass with HrsCommandViewType.None; Launchmagnifyingglass1 alone differs.
 */
using System;
using System.Windows.Controls;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// The magnifying glass commands
    /// </summary>
    [Unmanaged]
    public static class MagnifyingGlassCommands
    {
        /// <summary>
        /// The close magnifying glass command
        /// </summary>
        private static RoutedHrsCommand _closeMagnifyingGlass = new RoutedHrsCommand(new Guid("0e783546-f7f0-4083-91b3-c22ebea25a5e"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._closeMagnifyingGlassText, Localized._closeMagnifyingGlassName);
        
        /// <summary>
        /// Gets CloseMagnifyingGlass.
        /// </summary>
        public static RoutedHrsCommand CloseMagnifyingGlass
        {
            // If any of the nine constructor calls or Localized reads throws while the type
            // initializes, the type stays uninitialized. This getter, like every other one in the
            // class, then throws TypeInitializationException on each call instead of returning.
            get
            {
                // Returns the stored reference rather than building a new command, so any
                // reference comparison against CloseMagnifyingGlass matches on every read.
                return _closeMagnifyingGlass;
            }
        }

        /// <summary>
        /// The move magnifying glass command
        /// </summary>
        private static RoutedHrsCommand _moveMagnifyingGlass = new RoutedHrsCommand(new Guid("9a9d0962-1d43-4b91-a47b-60ab55eb8c8c"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._moveMagnifyingGlassText, Localized._moveMagnifyingGlassName);
        
        /// <summary>
        /// Gets MoveMagnifyingGlass.
        /// </summary>
        public static RoutedHrsCommand MoveMagnifyingGlass
        {
            // MoveMagnifyingGlass passes the same category, class and view type as
            // CloseMagnifyingGlass, so only its Guid and localized strings tell the two apart.
            get
            {
                return _moveMagnifyingGlass;
            }
        }

        /// <summary>
        /// The imageviewportcreated command
        /// </summary>
        private static RoutedHrsCommand _iMAGEVIEWPORTCREATED = new RoutedHrsCommand(new Guid("2060516a-9585-48af-8600-143d282ac7cd"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._iMAGEVIEWPORTCREATEDText, Localized._iMAGEVIEWPORTCREATEDName);
        
        /// <summary>
        /// Gets IMAGEVIEWPORTCREATED.
        /// </summary>
        public static RoutedHrsCommand IMAGEVIEWPORTCREATED
        {
            // IMAGEVIEWPORTCREATED, IMAGEVIEWPORTDESTROYED and IMAGEVIEWPORTCHANGEDZOOM use
            // identical settings. Only the Guid and the localized strings separate them, so
            // changing one of those values changes which command is which.
            get
            {
                return _iMAGEVIEWPORTCREATED;
            }
        }

        /// <summary>
        /// The launchmagnifyingglass command
        /// </summary>
        private static RoutedHrsCommand _launchmagnifyingglass = new RoutedHrsCommand(new Guid("925aee89-e95a-4db6-8b9a-12995b9c0122"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._launchmagnifyingglassText, Localized._launchmagnifyingglassName);
        
        /// <summary>
        /// Gets Launchmagnifyingglass.
        /// </summary>
        public static RoutedHrsCommand Launchmagnifyingglass
        {
            // Launchmagnifyingglass and Launchmagnifyingglass1 are two distinct instances with
            // distinct Guids and strings. This one passes ExplicitClass with view type None, so
            // picking the wrong getter hands callers different settings.
            get
            {
                return _launchmagnifyingglass;
            }
        }

        /// <summary>
        /// The update zoom command
        /// </summary>
        private static RoutedHrsCommand _updateZoom = new RoutedHrsCommand(new Guid("5822d68a-1ac2-4776-aa99-e517dddd2716"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._updateZoomText, Localized._updateZoomName);
        
        /// <summary>
        /// Gets UpdateZoom.
        /// </summary>
        public static RoutedHrsCommand UpdateZoom
        {
            // UpdateZoom and IMAGEVIEWPORTCHANGEDZOOM are separate commands with separate Guids,
            // even though both concern zoom.
            get
            {
                return _updateZoom;
            }
        }

        /// <summary>
        /// The launchmagnifyingglass1 command
        /// </summary>
        private static RoutedHrsCommand _launchmagnifyingglass1 = new RoutedHrsCommand(new Guid("ee569d9e-7528-43c8-add8-05ef18068105"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.FocusView, Localized._launchmagnifyingglass1Text, Localized._launchmagnifyingglass1Name);
        
        /// <summary>
        /// Gets Launchmagnifyingglass1.
        /// </summary>
        public static RoutedHrsCommand Launchmagnifyingglass1
        {
            // Launchmagnifyingglass1 is the only command in this class that joins two class-type
            // values with bitwise OR, KeyDownClass | MouseButtonUpClass. It is also the only one
            // that uses FocusView.
            get
            {
                return _launchmagnifyingglass1;
            }
        }

        /// <summary>
        /// The changeactiveimageforMagnifyingGlass command
        /// </summary>
        private static RoutedHrsCommand _changeactiveimageforMagnifyingGlass = new RoutedHrsCommand(new Guid("09dd7aa8-5d0c-4077-bfe7-571250ef4033"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changeactiveimageforMagnifyingGlassText, Localized._changeactiveimageforMagnifyingGlassName);
        
        /// <summary>
        /// Gets ChangeactiveimageforMagnifyingGlass.
        /// </summary>
        public static RoutedHrsCommand ChangeactiveimageforMagnifyingGlass
        {
            // ChangeactiveimageforMagnifyingGlass keeps the class's common ExplicitClass and None
            // settings.
            get
            {
                return _changeactiveimageforMagnifyingGlass;
            }
        }

        /// <summary>
        /// The imageviewportdestroyed command
        /// </summary>
        private static RoutedHrsCommand _iMAGEVIEWPORTDESTROYED = new RoutedHrsCommand(new Guid("6df083a8-6e76-45e3-9153-852de80caec5"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._iMAGEVIEWPORTDESTROYEDText, Localized._iMAGEVIEWPORTDESTROYEDName);
        
        /// <summary>
        /// Gets IMAGEVIEWPORTDESTROYED.
        /// </summary>
        public static RoutedHrsCommand IMAGEVIEWPORTDESTROYED
        {
            // IMAGEVIEWPORTDESTROYED is a separate instance from IMAGEVIEWPORTCREATED; the class
            // itself ties no ordering between them.
            get
            {
                return _iMAGEVIEWPORTDESTROYED;
            }
        }

        /// <summary>
        /// The imageviewportchangedzoom command
        /// </summary>
        private static RoutedHrsCommand _iMAGEVIEWPORTCHANGEDZOOM = new RoutedHrsCommand(new Guid("81d743b6-4d80-4786-a161-36d37178abfb"), CommandCategories.MagnifyingGlass, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._iMAGEVIEWPORTCHANGEDZOOMText, Localized._iMAGEVIEWPORTCHANGEDZOOMName);
        
        /// <summary>
        /// Gets IMAGEVIEWPORTCHANGEDZOOM.
        /// </summary>
        public static RoutedHrsCommand IMAGEVIEWPORTCHANGEDZOOM
        {
            get
            {
                // Returns the same instance built at initialization; the field is private and set
                // only by its initializer.
                return _iMAGEVIEWPORTCHANGEDZOOM;
            }
        }
    }
}
