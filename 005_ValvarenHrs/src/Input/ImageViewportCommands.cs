/*
 * Holds twenty-six image-viewport commands as shared single instances. Each private static field
 * builds one RoutedHrsCommand from a Guid literal, CommandCategories.ImageViewport, a value of
 * HrsCommandClassTypes, an HrsCommandViewType and two Localized members. A matching get-only
 * static property hands back that same field. The initializers run once, when the class is first
 * used, and nothing here runs after that. Fields and properties are declared in different orders,
 * but no initializer reads another field, so the order of declaration has no effect on the
 * results.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Static, so it has no instances. The get-only properties below are its whole public surface
    /// and the backing fields are private, so no caller outside the class can replace a command.
    /// </summary>
    [Unmanaged]
    public static class ImageViewportCommands
    {
        #region Commands
        /// <summary>
        /// The runtime runs every static field initializer of this class before any of these fields
        /// is first read, so this getter cannot see null. If an initializer throws, reading any
        /// property here throws TypeInitializationException instead.
        /// </summary>
        public static RoutedHrsCommand JumpToMiddle
        {
            get
            {
                return _jumpToMiddle;
            }
        }

        /// <summary>
        /// Its field uses MouseButtonUpClass on its own, without KeyDownClass. The row, page and
        /// jump commands combine both.
        /// </summary>
        public static RoutedHrsCommand Selectmultipleimages
        {
            get
            {
                return _selectmultipleimages;
            }
        }

        public static RoutedHrsCommand RowBackward
        {
            get
            {
                return _rowBackward;
            }
        }

        /// <summary>
        /// Paired with DisplayZoomWindowonAuxiliaryScreen1. Both use FocusOrActiveView. This one is
        /// built with KeyDownClass and the other with ExplicitClass, and each has its own Guid and
        /// Localized members.
        /// </summary>
        public static RoutedHrsCommand DisplayZoomWindowonAuxiliaryScreen
        {
            get
            {
                return _displayZoomWindowonAuxiliaryScreen;
            }
        }

        /// <summary>
        /// Showfirststage and Showlaststage are built with KeyDownClass and
        /// HrsCommandViewType.None. ShowPreviousStage and ShowNextStage add MouseButtonUpClass and
        /// use AllViews.
        /// </summary>
        public static RoutedHrsCommand Showfirststage
        {
            get
            {
                return _showfirststage;
            }
        }

        public static RoutedHrsCommand DisplaySurveyWindow
        {
            get
            {
                return _displaySurveyWindow;
            }
        }

        public static RoutedHrsCommand DisplaySurveyWindowonAuxiliaryScreen
        {
            get
            {
                return _displaySurveyWindowonAuxiliaryScreen;
            }
        }

        public static RoutedHrsCommand RowForward
        {
            get
            {
                return _rowForward;
            }
        }

        public static RoutedHrsCommand ShowPreviousStage
        {
            get
            {
                return _showPreviousStage;
            }
        }

        public static RoutedHrsCommand ShrinkExpandedSurveyWindowtoOriginalMonitor
        {
            get
            {
                return _shrinkExpandedSurveyWindowtoOriginalMonitor;
            }
        }

        public static RoutedHrsCommand PageBackward
        {
            get
            {
                return _pageBackward;
            }
        }

        public static RoutedHrsCommand PageForward
        {
            get
            {
                return _pageForward;
            }
        }

        /// <summary>
        /// DisplayZoomWindow and DisplayZoomWindow1 share FocusOrActiveView. They differ in class
        /// type, KeyDownClass here and ExplicitClass in the other, as well as in Guid and Localized
        /// members.
        /// </summary>
        public static RoutedHrsCommand DisplayZoomWindow
        {
            get
            {
                return _displayZoomWindow;
            }
        }

        public static RoutedHrsCommand DisplayZoomWindow1
        {
            get
            {
                return _displayZoomWindow1;
            }
        }

        /// <summary>
        /// Unlike DisplaySurveyWindowonAuxiliaryScreen, which is ExplicitClass with view type None,
        /// this variant is KeyDownClass with FocusView. DisplaySurveyWindow1 differs from
        /// DisplaySurveyWindow in the same way.
        /// </summary>
        public static RoutedHrsCommand DisplaySurveyWindowonAuxiliaryScreen1
        {
            get
            {
                return _displaySurveyWindowonAuxiliaryScreen1;
            }
        }

        public static RoutedHrsCommand ShowNextStage
        {
            get
            {
                return _showNextStage;
            }
        }

        public static RoutedHrsCommand Showlaststage
        {
            get
            {
                return _showlaststage;
            }
        }

        public static RoutedHrsCommand DisplayZoomWindowonAuxiliaryScreen1
        {
            get
            {
                return _displayZoomWindowonAuxiliaryScreen1;
            }
        }

        public static RoutedHrsCommand SaveSurveyWindowLayoutcinfig
        {
            get
            {
                return _saveSurveyWindowLayoutcinfig;
            }
        }

        /// <summary>
        /// Its field is the only one in these files built with MouseButtonDownClass. Every other
        /// mouse-related command here uses MouseButtonUpClass.
        /// </summary>
        public static RoutedHrsCommand Selectsingleimage
        {
            get
            {
                return _selectsingleimage;
            }
        }

        public static RoutedHrsCommand FloatWindowClosed
        {
            get
            {
                return _floatWindowClosed;
            }
        }

        public static RoutedHrsCommand ExpandSurveyWindowToAllMonitors
        {
            get
            {
                return _expandSurveyWindowToAllMonitors;
            }
        }

        public static RoutedHrsCommand JumptoEnd
        {
            get
            {
                return _jumptoEnd;
            }
        }

        public static RoutedHrsCommand DisplaySurveyWindow1
        {
            get
            {
                return _displaySurveyWindow1;
            }
        }

        public static RoutedHrsCommand HistoricalSimilarImagesFloatWindowClosed
        {
            get
            {
                return _historicalSimilarImagesFloatWindowClosed;
            }
        }

        public static RoutedHrsCommand JumpToStart
        {
            get
            {
                return _jumpToStart;
            }
        }

        #endregion Commands

        #region private member variables
        /// <summary>
        /// KeyDownClass | MouseButtonUpClass joins both class types into one argument with bitwise
        /// OR. Together with ActiveView, this is the combination shared by the row, page and jump
        /// fields in this class.
        /// </summary>
        private static RoutedHrsCommand _jumpToMiddle = new RoutedHrsCommand(new Guid("05685c06-47bd-4d22-9c88-724d1604cac4"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._jumpToMiddleText, Localized._jumpToMiddleName);
        /// <summary>
        /// Each Localized pair is read once, when this initializer runs. The expressions are not
        /// evaluated again on later property reads.
        /// </summary>
        private static RoutedHrsCommand _selectmultipleimages = new RoutedHrsCommand(new Guid("016b5807-ca5a-4d30-9a75-8349f26fc6a3"), CommandCategories.ImageViewport, HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._selectmultipleimagesText, Localized._selectmultipleimagesName);
        private static RoutedHrsCommand _rowBackward = new RoutedHrsCommand(new Guid("bf845217-519c-4260-8770-050107f4c36a"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._rowBackwardText, Localized._rowBackwardName);
        /// <summary>
        /// The Guid string constructor throws FormatException on a malformed literal. Inside a
        /// static initializer that failure makes every command of this class unusable, not just
        /// this one.
        /// </summary>
        private static RoutedHrsCommand _displayZoomWindowonAuxiliaryScreen = new RoutedHrsCommand(new Guid("f6a4ed18-5ce9-467c-bb2f-cce0bcdb0f8b"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusOrActiveView, Localized._displayZoomWindowonAuxiliaryScreenText, Localized._displayZoomWindowonAuxiliaryScreenName);
        /// <summary>
        /// KeyDownClass alone, with view type None, the same as the last-stage field.
        /// </summary>
        private static RoutedHrsCommand _showfirststage = new RoutedHrsCommand(new Guid("5d895c2f-192f-41da-a8c6-ab8ba6677926"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._showfirststageText, Localized._showfirststageName);
        /// <summary>
        /// ExplicitClass with view type None. The shrink, save-layout, float-window-closed, expand
        /// and historical-close fields below are built the same way, and only their Guid and
        /// Localized arguments differ.
        /// </summary>
        private static RoutedHrsCommand _displaySurveyWindow = new RoutedHrsCommand(new Guid("167e7333-12d7-4dfc-acee-75de325b02c1"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displaySurveyWindowText, Localized._displaySurveyWindowName);
        private static RoutedHrsCommand _displaySurveyWindowonAuxiliaryScreen = new RoutedHrsCommand(new Guid("50caf63f-b671-4be6-b1dd-938d3ea64804"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displaySurveyWindowonAuxiliaryScreenText, Localized._displaySurveyWindowonAuxiliaryScreenName);
        private static RoutedHrsCommand _rowForward = new RoutedHrsCommand(new Guid("65cd9a47-ce2a-4867-a84d-b72f713a5478"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._rowForwardText, Localized._rowForwardName);
        /// <summary>
        /// AllViews is used here and for the next-stage field only. The first-stage and last-stage
        /// fields use None.
        /// </summary>
        private static RoutedHrsCommand _showPreviousStage = new RoutedHrsCommand(new Guid("75c73c4f-8695-403d-86fb-3f4769dd3b47"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.AllViews, Localized._showPreviousStageText, Localized._showPreviousStageName);
        private static RoutedHrsCommand _shrinkExpandedSurveyWindowtoOriginalMonitor = new RoutedHrsCommand(new Guid("e1710856-78fc-4fa2-8d16-9f1ad08fd436"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._shrinkExpandedSurveyWindowtoOriginalMonitorText, Localized._shrinkExpandedSurveyWindowtoOriginalMonitorName);
        private static RoutedHrsCommand _pageBackward = new RoutedHrsCommand(new Guid("bc1cd45f-6079-4684-9681-4b934b9e1daf"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._pageBackwardText, Localized._pageBackwardName);
        private static RoutedHrsCommand _pageForward = new RoutedHrsCommand(new Guid("d75a1d60-9a60-4128-989b-52dd61fd29ee"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._pageForwardText, Localized._pageForwardName);
        private static RoutedHrsCommand _displayZoomWindow = new RoutedHrsCommand(new Guid("571fb964-92ae-45fd-ae99-7a34b3b771b3"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusOrActiveView, Localized._displayZoomWindowText, Localized._displayZoomWindowName);
        /// <summary>
        /// Same view type as the display-zoom field above, but ExplicitClass replaces KeyDownClass.
        /// </summary>
        private static RoutedHrsCommand _displayZoomWindow1 = new RoutedHrsCommand(new Guid("ef31c576-4e52-4299-b42a-78a008112f24"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.FocusOrActiveView, Localized._displayZoomWindow1Text, Localized._displayZoomWindow1Name);
        /// <summary>
        /// FocusView appears in this class only here and on the display-survey "1" field.
        /// </summary>
        private static RoutedHrsCommand _displaySurveyWindowonAuxiliaryScreen1 = new RoutedHrsCommand(new Guid("2987ee78-75a2-4c30-850a-a6848e1bd32d"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._displaySurveyWindowonAuxiliaryScreen1Text, Localized._displaySurveyWindowonAuxiliaryScreen1Name);
        private static RoutedHrsCommand _showNextStage = new RoutedHrsCommand(new Guid("64633888-08fe-4fbe-b891-40b882a02cfa"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.AllViews, Localized._showNextStageText, Localized._showNextStageName);
        private static RoutedHrsCommand _showlaststage = new RoutedHrsCommand(new Guid("1487118e-b057-41ba-963b-6bce1c768f99"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._showlaststageText, Localized._showlaststageName);
        private static RoutedHrsCommand _displayZoomWindowonAuxiliaryScreen1 = new RoutedHrsCommand(new Guid("eb8eb091-c2df-4ee2-a8e3-52d6da415f8b"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.FocusOrActiveView, Localized._displayZoomWindowonAuxiliaryScreen1Text, Localized._displayZoomWindowonAuxiliaryScreen1Name);
        private static RoutedHrsCommand _saveSurveyWindowLayoutcinfig = new RoutedHrsCommand(new Guid("e1f4c3a3-330b-4fb6-b9dc-1c7de38b151e"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._saveSurveyWindowLayoutcinfigText, Localized._saveSurveyWindowLayoutcinfigName);
        /// <summary>
        /// Built with MouseButtonDownClass and ActiveView. The multiple-selection field instead
        /// uses MouseButtonUpClass.
        /// </summary>
        private static RoutedHrsCommand _selectsingleimage = new RoutedHrsCommand(new Guid("82eebcab-0a8a-4d45-ae43-920a646a2dd6"), CommandCategories.ImageViewport, HrsCommandClassTypes.MouseButtonDownClass, HrsCommandViewType.ActiveView, Localized._selectsingleimageText, Localized._selectsingleimageName);
        private static RoutedHrsCommand _floatWindowClosed = new RoutedHrsCommand(new Guid("e4b6f7b5-6723-4269-82f3-59266110b8a2"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._floatWindowClosedText, Localized._floatWindowClosedName);
        private static RoutedHrsCommand _expandSurveyWindowToAllMonitors = new RoutedHrsCommand(new Guid("5b8cd3c4-3400-4c5a-83db-7b6a976cb999"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._expandSurveyWindowToAllMonitorsText, Localized._expandSurveyWindowToAllMonitorsName);
        /// <summary>
        /// No two commands in these files share a Guid literal. A command added here needs one that
        /// is not already used.
        /// </summary>
        private static RoutedHrsCommand _jumptoEnd = new RoutedHrsCommand(new Guid("fce69cc9-3e1b-49bf-8315-8486a7c8074a"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._jumptoEndText, Localized._jumptoEndName);
        private static RoutedHrsCommand _displaySurveyWindow1 = new RoutedHrsCommand(new Guid("b04d3cde-ba58-46d8-b607-fd821e99b288"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusView, Localized._displaySurveyWindow1Text, Localized._displaySurveyWindow1Name);
        private static RoutedHrsCommand _historicalSimilarImagesFloatWindowClosed = new RoutedHrsCommand(new Guid("eb11b4f2-cd91-48fd-94c7-542c3b5a3c29"), CommandCategories.ImageViewport, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._historicalSimilarImagesFloatWindowClosedText, Localized._historicalSimilarImagesFloatWindowClosedName);
        /// <summary>
        /// Built exactly like the jump-to-end field apart from its Guid and Localized members.
        /// </summary>
        private static RoutedHrsCommand _jumpToStart = new RoutedHrsCommand(new Guid("1c129cf5-f926-4390-842c-79e397d8abfd"), CommandCategories.ImageViewport, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._jumpToStartText, Localized._jumpToStartName);

        #endregion private member variables
    }//class ImageViewportCommands
}//namespace Valvaren.Hrs.Input
