/*
 * Holds four post-processing commands under CommandCategories.PostProcessing. Each is built once
 * in a private static field initializer and returned unchanged by a get-only property.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Static, with private fields, so its commands can be read but not replaced.
    /// </summary>
    [Unmanaged]
    public static class PostProcessingCommands
    {
        #region Commands
        public static RoutedHrsCommand ApplyNewScopePostProcessing
        {
            get
            {
                return _applyNewScopePostProcessing;
            }
        }

        public static RoutedHrsCommand ActivatePostProcessing
        {
            get
            {
                return _activatePostProcessing;
            }
        }

        /// <summary>
        /// Built like ApplyNewScopePostProcessing, ExplicitClass with view type None, and told
        /// apart from it only by its Guid and Localized arguments.
        /// </summary>
        public static RoutedHrsCommand ApplyNewScopePostProcessing1
        {
            get
            {
                return _applyNewScopePostProcessing1;
            }
        }

        public static RoutedHrsCommand TerminatePostProcessing
        {
            get
            {
                return _terminatePostProcessing;
            }
        }

        #endregion Commands

        #region private member variables
        private static RoutedHrsCommand _applyNewScopePostProcessing = new RoutedHrsCommand(new Guid("9ccd7602-40ba-45a6-bd15-e886340cb53d"), CommandCategories.PostProcessing, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyNewScopePostProcessingText, Localized._applyNewScopePostProcessingName);
        /// <summary>
        /// The only command here with class types joined by bitwise OR, and the only one with
        /// FocusView. The rest use ExplicitClass with view type None.
        /// </summary>
        private static RoutedHrsCommand _activatePostProcessing = new RoutedHrsCommand(new Guid("effbb11e-330b-4518-9a47-fec54cf08c77"), CommandCategories.PostProcessing, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.FocusView, Localized._activatePostProcessingText, Localized._activatePostProcessingName);
        private static RoutedHrsCommand _applyNewScopePostProcessing1 = new RoutedHrsCommand(new Guid("2c5aa677-d48e-4390-b9f4-905114d62470"), CommandCategories.PostProcessing, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyNewScopePostProcessing1Text, Localized._applyNewScopePostProcessing1Name);
        private static RoutedHrsCommand _terminatePostProcessing = new RoutedHrsCommand(new Guid("31cb9982-2fca-46df-a968-54f48d5815ba"), CommandCategories.PostProcessing, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._terminatePostProcessingText, Localized._terminatePostProcessingName);
        #endregion private member variables
    }//class PostProcessingCommands
}//namespace Valvaren.Hrs.Input
