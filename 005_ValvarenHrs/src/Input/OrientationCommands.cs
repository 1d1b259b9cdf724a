/*
 * Supplies four shared routed command objects for rotating and flipping. Each is built once during
 * static initialization with the ReOrient category, KeyDownClass, FocusView, its own Guid and its
 * own localized text and name. Every getter returns its stored field, so repeated reads give the
 * same instance, and no field is reassigned after its initializer runs.
 */
using System;
using System.Windows.Controls;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// The orientation commands
    /// </summary>
    [Unmanaged]
    public static class OrientationCommands
    {
        /// <summary>
        /// The ccw rotate command
        /// </summary>
        private static RoutedHrsCommand _rotateCounterClockwise = new RoutedHrsCommand(new Guid("3a818c1f-7c87-4e8f-b03f-37e834df8590"), CommandCategories.ReOrient, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._rotateCounterClockwiseText, Localized._rotateCounterClockwiseName);
        
        /// <summary>
        /// Gets RotateCounterClockwise.
        /// </summary>
        public static RoutedHrsCommand RotateCounterClockwise
        {
            // If a constructor call or Localized read throws during type initialization, this
            // getter and the other three throw TypeInitializationException instead of returning a
            // command.
            get
            {
                return _rotateCounterClockwise;
            }
        }

        /// <summary>
        /// The flip horizontally command
        /// </summary>
        private static RoutedHrsCommand _flipHorizontally = new RoutedHrsCommand(new Guid("befd7640-66c4-4374-9adf-cf73785092a4"), CommandCategories.ReOrient, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._flipHorizontallyText, Localized._flipHorizontallyName);
        
        /// <summary>
        /// Gets FlipHorizontally.
        /// </summary>
        public static RoutedHrsCommand FlipHorizontally
        {
            // FlipHorizontally matches the other three commands in every setting except its Guid
            // and localized strings. Those values are what distinguish it from FlipVertically.
            get
            {
                return _flipHorizontally;
            }
        }

        /// <summary>
        /// The flip vertically command
        /// </summary>
        private static RoutedHrsCommand _flipVertically = new RoutedHrsCommand(new Guid("ab16dfb5-5a66-4ebe-906a-3b88a793de62"), CommandCategories.ReOrient, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._flipVerticallyText, Localized._flipVerticallyName);
        
        /// <summary>
        /// Gets FlipVertically.
        /// </summary>
        public static RoutedHrsCommand FlipVertically
        {
            get
            {
                return _flipVertically;
            }
        }

        /// <summary>
        /// The cw rotate command
        /// </summary>
        private static RoutedHrsCommand _rotateClockwise = new RoutedHrsCommand(new Guid("9f36ffd1-7772-4aed-a913-1785ab5f465f"), CommandCategories.ReOrient, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._rotateClockwiseText, Localized._rotateClockwiseName);
        
        /// <summary>
        /// Gets RotateClockwise.
        /// </summary>
        public static RoutedHrsCommand RotateClockwise
        {
            // Clockwise and counter-clockwise rotation are independent instances that differ only
            // in Guid and strings. Nothing in this class links them as opposites.
            get
            {
                return _rotateClockwise;
            }
        }
    }
}
