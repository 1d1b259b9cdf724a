/*
 * Keeps one shared routed command per overlay display action. Each is created once during static
 * initialization with ExplicitClass, AllViews, its own Guid and a localized text and name pair.
 * Getters return the stored fields, so callers always get the same instance. Six of the seven
 * commands use the Overlays category; the navigation indicator command is filed under
 * CommandCategories.Mpr. Several public property names differ from their field and Localized
 * names, so search by property name when tracing uses.
 */
using System;
using System.Windows.Controls;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// The overlays commands
    /// </summary>
    [Unmanaged]
    public static class OverlaysCommands
    {
        /// <summary>
        /// The toggletextoverlays command
        /// </summary>
        private static RoutedHrsCommand _toggleTextOverlays = new RoutedHrsCommand(new Guid("72D204C4-0EB9-4373-81F9-806E4E9DC56C"), CommandCategories.Overlays, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews, Localized._toggleTextOverlaysText, Localized._toggleTextOverlaysName);
        
        /// <summary>
        /// Gets ToggleTextOverlays.
        /// </summary>
        public static RoutedHrsCommand ToggleTextOverlays
        {
            // ToggleTextOverlays and the three text-mode commands below are separate instances.
            // The class enforces no relationship or exclusivity among them.
            get
            {
                return _toggleTextOverlays;
            }
        }

        /// <summary>
        /// The fulltextmode command
        /// </summary>
        private static RoutedHrsCommand _fullTextMode = new RoutedHrsCommand(new Guid("7E9910B2-4D04-4b42-954D-4556FDD92DB1"), CommandCategories.Overlays, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews, Localized._fullTextModeText, Localized._fullTextModeName);
        
        /// <summary>
        /// Gets FullMode.
        /// </summary>
        public static RoutedHrsCommand FullMode
        {
            // FullMode returns the field _fullTextMode, which is built from the _fullTextMode
            // localized text and name. The property drops the "Text" part of those names.
            get
            {
                return _fullTextMode;
            }
        }

        /// <summary>
        /// The mintextmode command
        /// </summary>
        private static RoutedHrsCommand _minTextMode = new RoutedHrsCommand(new Guid("11381ECD-867F-446d-B560-2765C81B55C8"), CommandCategories.Overlays, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews, Localized._minTextModeText, Localized._minTextModeName);
        
        /// <summary>
        /// Gets MinMode.
        /// </summary>
        public static RoutedHrsCommand MinMode
        {
            // MinMode maps to _minTextMode and its matching Localized entries.
            get
            {
                return _minTextMode;
            }
        }

        /// <summary>
        /// The nonetextmode command
        /// </summary>
        private static RoutedHrsCommand _noneTextMode = new RoutedHrsCommand(new Guid("F4587A3D-EFCC-4cbe-BA97-3041B0781D59"), CommandCategories.Overlays, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews, Localized._noneTextModeText, Localized._noneTextModeName);
        
        /// <summary>
        /// Gets NoneMode.
        /// </summary>
        public static RoutedHrsCommand NoneMode
        {
            // NoneMode maps to _noneTextMode. FullMode, MinMode and NoneMode share identical
            // settings apart from their Guids and strings.
            get
            {
                return _noneTextMode;
            }
        }

        /// <summary>
        /// The showhideannotation command
        /// </summary>
        private static RoutedHrsCommand _showAnnotation = new RoutedHrsCommand(new Guid("16E85AE1-07C2-4b36-AA32-5C9D789EEB31"), CommandCategories.Overlays, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews, Localized._showHideAnnotationsText, Localized._showHideAnnotationsName);
        
        /// <summary>
        /// Gets ShowAnnotation.
        /// </summary>
        public static RoutedHrsCommand ShowAnnotation
        {
            // ShowAnnotation returns _showAnnotation, but that field is built from the
            // _showHideAnnotations text and name. The localized strings for this command therefore
            // sit under a different name than the property.
            get
            {
                return _showAnnotation;
            }
        }

        /// <summary>
        /// The showscale command
        /// </summary>
        private static RoutedHrsCommand _showScale = new RoutedHrsCommand(new Guid("0800079A-A6E8-44d1-9194-F7D85C5C1BC2"), CommandCategories.Overlays, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews, Localized._showScaleText, Localized._showScaleName);
        
        /// <summary>
        /// Gets ShowScale.
        /// </summary>
        public static RoutedHrsCommand ShowScale
        {
            get
            {
                // ShowScale uses the same Overlays, ExplicitClass and AllViews settings as the
                // text-mode commands.
                return _showScale;
            }
        }

        /// <summary>
        /// The show indicator command
        /// </summary>
        private static RoutedHrsCommand _showMGNavigationIndicator = new RoutedHrsCommand(new Guid("1DB30AF2-6082-4b84-BE27-468C83AB5BB9"), CommandCategories.Mpr, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews, Localized._showMGNavigationIndicatorText, Localized._showMGNavigationIndicatorName);

        /// <summary>
        /// Gets ToggleMGNavigationIndicator.
        /// </summary>
        public static RoutedHrsCommand ToggleMGNavigationIndicator
        {
            // ToggleMGNavigationIndicator returns _showMGNavigationIndicator, the only command
            // here created with CommandCategories.Mpr. Any grouping by category therefore places
            // it with Mpr commands rather than with the overlay commands.
            get
            {
                return _showMGNavigationIndicator;
            }
        }
    }
}
