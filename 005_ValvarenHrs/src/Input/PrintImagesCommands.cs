/*
 * Holds nine shared routed command objects for print actions. Each is built once during static
 * initialization with the PrintImages category, its own Guid and a localized text and name pair.
 * Getters return the stored fields, so every read gives the same instance. Eight commands pass
 * KeyDownClass, while Printseriesfromthumbnail alone passes ExplicitClass. Printselectedseries
 * alone uses ActiveView; the rest use HrsCommandViewType.None.
 */
using System;
using System.Windows.Controls;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// The print images commands
    /// </summary>
    [Unmanaged]
    public static class PrintImagesCommands
    {
        /// <summary>
        /// The cancelcustomprint command
        /// </summary>
        private static RoutedHrsCommand _cancelcustomprint = new RoutedHrsCommand(new Guid("b4194e1d-9e45-4021-83f5-0783403f686c"), CommandCategories.PrintImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._cancelcustomprintText, Localized._cancelcustomprintName);
        
        /// <summary>
        /// Gets Cancelcustomprint.
        /// </summary>
        public static RoutedHrsCommand Cancelcustomprint
        {
            // Cancelcustomprint has the same settings as most print actions, so only its Guid and
            // strings set it apart from them.
            get
            {
                // If any initializer in this class throws, this getter and all the others throw
                // TypeInitializationException on every call.
                return _cancelcustomprint;
            }
        }

        /// <summary>
        /// The printselectedseries command
        /// </summary>
        private static RoutedHrsCommand _printselectedseries = new RoutedHrsCommand(new Guid("f6c7f326-c532-4b84-a991-1391a8e33f7e"), CommandCategories.PrintImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.ActiveView, Localized._printselectedseriesText, Localized._printselectedseriesName);
        
        /// <summary>
        /// Gets Printselectedseries.
        /// </summary>
        public static RoutedHrsCommand Printselectedseries
        {
            // Printselectedseries is the only print command created with
            // HrsCommandViewType.ActiveView instead of None.
            get
            {
                return _printselectedseries;
            }
        }

        /// <summary>
        /// The printanchorstudy command
        /// </summary>
        private static RoutedHrsCommand _printanchorstudy = new RoutedHrsCommand(new Guid("caefde29-d09c-4bb8-967b-575a37806c72"), CommandCategories.PrintImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._printanchorstudyText, Localized._printanchorstudyName);
        
        /// <summary>
        /// Gets Printanchorstudy.
        /// </summary>
        public static RoutedHrsCommand Printanchorstudy
        {
            // Printanchorstudy and Printactivestudy share identical category, class and view
            // settings, so only their Guids and strings tell them apart.
            get
            {
                return _printanchorstudy;
            }
        }

        /// <summary>
        /// The manageprintjobs command
        /// </summary>
        private static RoutedHrsCommand _manageprintjobs = new RoutedHrsCommand(new Guid("d8e3cd87-a085-4cae-8faf-df3b6af96297"), CommandCategories.PrintImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._manageprintjobsText, Localized._manageprintjobsName);
        
        /// <summary>
        /// Gets Manageprintjobs.
        /// </summary>
        public static RoutedHrsCommand Manageprintjobs
        {
            // Manageprintjobs uses KeyDownClass with view type None, like the print actions.
            get
            {
                return _manageprintjobs;
            }
        }

        /// <summary>
        /// The printseriesfromthumbnail command
        /// </summary>
        private static RoutedHrsCommand _printseriesfromthumbnail = new RoutedHrsCommand(new Guid("1a807f8e-caa4-49da-8860-063d5b804f26"), CommandCategories.PrintImages, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._printseriesfromthumbnailText, Localized._printseriesfromthumbnailName);
        
        /// <summary>
        /// Gets Printseriesfromthumbnail.
        /// </summary>
        public static RoutedHrsCommand Printseriesfromthumbnail
        {
            // Printseriesfromthumbnail is the only command in this class built with ExplicitClass
            // rather than KeyDownClass.
            get
            {
                return _printseriesfromthumbnail;
            }
        }

        /// <summary>
        /// The printscreen command
        /// </summary>
        private static RoutedHrsCommand _printscreen = new RoutedHrsCommand(new Guid("5dfdaa98-f5e3-4c78-82c8-7c31e7694eff"), CommandCategories.PrintImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._printscreenText, Localized._printscreenName);
        
        /// <summary>
        /// Gets Printscreen.
        /// </summary>
        public static RoutedHrsCommand Printscreen
        {
            // Printscreen keeps the common KeyDownClass and None settings.
            get
            {
                return _printscreen;
            }
        }

        /// <summary>
        /// The printactivestudy command
        /// </summary>
        private static RoutedHrsCommand _printactivestudy = new RoutedHrsCommand(new Guid("69af28d6-7bfa-4fea-8fb6-4df389ff4b6f"), CommandCategories.PrintImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._printactivestudyText, Localized._printactivestudyName);
        
        /// <summary>
        /// Gets Printactivestudy.
        /// </summary>
        public static RoutedHrsCommand Printactivestudy
        {
            get
            {
                // Returns the instance created at initialization; the private field is assigned
                // only by its initializer.
                return _printactivestudy;
            }
        }

        /// <summary>
        /// The printflaggedimages command
        /// </summary>
        private static RoutedHrsCommand _printflaggedimages = new RoutedHrsCommand(new Guid("7d2875f5-1449-4f1b-b3aa-e5169beef8f0"), CommandCategories.PrintImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._printflaggedimagesText, Localized._printflaggedimagesName);
        
        /// <summary>
        /// Gets Printflaggedimages.
        /// </summary>
        public static RoutedHrsCommand Printflaggedimages
        {
            // Printflaggedimages and Printselectedimages have matching settings and differ only in
            // Guid and localized strings.
            get
            {
                return _printflaggedimages;
            }
        }

        /// <summary>
        /// The printselectedimages command
        /// </summary>
        private static RoutedHrsCommand _printselectedimages = new RoutedHrsCommand(new Guid("08ac78f7-f551-474d-995f-5a58bbadf3f0"), CommandCategories.PrintImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._printselectedimagesText, Localized._printselectedimagesName);
        
        /// <summary>
        /// Gets Printselectedimages.
        /// </summary>
        public static RoutedHrsCommand Printselectedimages
        {
            get
            {
                // Returns the single Printselectedimages instance, the same object on every call.
                return _printselectedimages;
            }
        }
    }
}
