/*
 * Builds the zoom and pan commands once, as shared RoutedHrsCommand objects created by static
 * field initializers, and returns them unchanged through read-only properties. Every command uses
 * CommandCategories.ZoomPan. They differ in Guid, in the input class flags they carry, in the
 * HrsCommandViewType they target and in their Localized text and name pair. Flags are combined
 * with bitwise OR where a command takes more than one input class. Two pairs of commands share one
 * Localized pair but keep separate Guids. The properties are listed in a different order from the
 * fields; initialization follows the fields' text order.
 */
using System;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// A static class with no instances. Each field is exposed through exactly one getter, and the
    /// shown code writes the fields only in their initializers. Any Guid string that fails to parse
    /// would make the whole type initializer fail, and every later access to any property would
    /// then throw TypeInitializationException.
    /// </summary>
    [Unmanaged]
    public static class ZoomPanCommands
    {
        /// <summary>
        /// This command carries both KeyDownClass and MouseButtonUpClass and targets
        /// FocusOrActiveView. _50, _lifeSize, _200, _zoomIn, _100 and _zoomOut use the same flag
        /// and view pair, so a change to this group's input handling affects all seven together.
        /// </summary>
        private static RoutedHrsCommand _zoomToFit = new RoutedHrsCommand(new Guid("{981D2208-5B6D-44d4-B7FD-146A10689A44}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                        HrsCommandViewType.FocusOrActiveView,
                                                                        Localized._zoomToFitText,
                                                                        Localized._zoomToFitName);
        /// <summary>
        /// A C# identifier cannot start with a digit, so the leading underscore is what makes _50
        /// legal. The same holds for _200 and _100. These fields are published as Zoom50, Zoom200
        /// and Zoom100, so a search by property name will not find the field.
        /// </summary>
        private static RoutedHrsCommand _50 = new RoutedHrsCommand(new Guid("{2687B609-AC3A-4198-AE2F-5C2AEE210EB6}"),
                                                                CommandCategories.ZoomPan,
                                                                HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                HrsCommandViewType.FocusOrActiveView,
                                                                Localized._50Text,
                                                                Localized._50Name);
        private static RoutedHrsCommand _lifeSize = new RoutedHrsCommand(new Guid("{A6F5971E-BBF5-4f8d-B019-003182191D84}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                        HrsCommandViewType.FocusOrActiveView,
                                                                        Localized._lifeSizeText,
                                                                        Localized._lifeSizeName);
        /// <summary>
        /// The two quadrant image map commands, _showPreviousQuadrant and _showNextQuadrant carry
        /// KeyDownClass alone and target FocusView rather than FocusOrActiveView.
        /// </summary>
        private static RoutedHrsCommand _closequadrantzoomimagemap = new RoutedHrsCommand(new Guid("{3E090721-76E0-43ab-A763-EB508F5A15C1}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass,
                                                                        HrsCommandViewType.FocusView,
                                                                        Localized._closequadrantzoomimagemapText,
                                                                        Localized._closequadrantzoomimagemapName);
        private static RoutedHrsCommand _displayquadrantzoomimagemap = new RoutedHrsCommand(new Guid("{7ca71421-3997-46fa-b6ad-77acbbeff99c}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass,
                                                                        HrsCommandViewType.FocusView,
                                                                        Localized._displayquadrantzoomimagemapText,
                                                                        Localized._displayquadrantzoomimagemapName);
        /// <summary>
        /// The Guid string mixes upper and lower case within single groups. Parsing ignores case,
        /// so it yields the same value as an all-lowercase spelling. The command carries
        /// ExplicitClass as its only class flag and uses view type None.
        /// </summary>
        private static RoutedHrsCommand _showZoomPanelforActiveViewport = new RoutedHrsCommand(new Guid("{bbE77e2e-8DB3-4d67-94e8-c9c42ad83dde}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.ExplicitClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._showZoomPanelforActiveViewportText,
                                                                        Localized._showZoomPanelforActiveViewportName);
        /// <summary>
        /// This command has the same flag and view settings as _showNextQuadrant; only the Guid and
        /// the Localized pair separate the two.
        /// </summary>
        private static RoutedHrsCommand _showPreviousQuadrant = new RoutedHrsCommand(new Guid("{30241131-2693-4866-a30e-0fd0e110bffa}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass,
                                                                        HrsCommandViewType.FocusView,
                                                                        Localized._showPreviousQuadrantText,
                                                                        Localized._showPreviousQuadrantName);
        /// <summary>
        /// This command carries ExplicitClass with view type None, unlike _resetZoomtoFitAnatomy,
        /// which targets AllViews with key-down and mouse-button-up flags.
        /// </summary>
        private static RoutedHrsCommand _zoomToFitAnatomyAllInScope = new RoutedHrsCommand(new Guid("{f95ee935-0883-46ac-9e9d-db72434e0a0c}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.ExplicitClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._zoomToFitAnatomyAllInScopeText,
                                                                        Localized._zoomToFitAnatomyAllInScopeName);
        /// <summary>
        /// This is ExplicitClass with view type None. _matchMGTissueROISelected further down
        /// instead carries key-down and mouse-button-up flags aimed at FocusView, and the two do
        /// not share a Localized pair.
        /// </summary>
        private static RoutedHrsCommand _matchMGTissueROIVisible = new RoutedHrsCommand(new Guid("{FFFD4318-F09E-4cdb-9646-839CA09745E7}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.ExplicitClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._matchMGTissueROIVisibleText,
                                                                        Localized._matchMGTissueROIVisibleName);
        /// <summary>
        /// This is one of only two commands here that target AllViews; _matchROI is the other. Both
        /// combine KeyDownClass and MouseButtonUpClass.
        /// </summary>
        private static RoutedHrsCommand _resetZoomtoFitAnatomy = new RoutedHrsCommand(new Guid("{B38B1D37-9C4C-48B9-8E28-5522627A80B8}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                        HrsCommandViewType.AllViews,
                                                                        Localized._resetZoomtoFitAnatomyText,
                                                                        Localized._resetZoomtoFitAnatomyName);
        /// <summary>
        /// Reuses Localized._showPanToolText and Localized._showPanToolName from _showPanTool, so
        /// both commands present the same text and name. They are told apart by Guid and by class
        /// flags: ExplicitClass here, key-down and mouse-button-up there. Both use view type None.
        /// </summary>
        private static RoutedHrsCommand _showPanTool2 = new RoutedHrsCommand(new Guid("{587f5351-f728-42c9-bb0d-50ddd944f1c7}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.ExplicitClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._showPanToolText,
                                                                        Localized._showPanToolName);
        /// <summary>
        /// Unlike the other quadrant commands, which target FocusView, this one uses view type
        /// None. It still carries KeyDownClass alone.
        /// </summary>
        private static RoutedHrsCommand _exitQuadrantZoom = new RoutedHrsCommand(new Guid("{617e7868-cee2-4f70-8f77-108ebdd20920}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._exitQuadrantZoomText,
                                                                        Localized._exitQuadrantZoomName);
        /// <summary>
        /// ExplicitClass with view type None, so this command's settings name no input class from
        /// the key, mouse, wheel or drag flags used elsewhere in this file.
        /// </summary>
        private static RoutedHrsCommand _selectionChanged = new RoutedHrsCommand(new Guid("{67c88e6a-b523-43a7-82e5-511d54b02610}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.ExplicitClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._selectionChangedText,
                                                                        Localized._selectionChangedName);
        /// <summary>
        /// Follows the same flag and view pattern as _50 and _100 and is exposed as Zoom200.
        /// </summary>
        private static RoutedHrsCommand _200 = new RoutedHrsCommand(new Guid("{B01C0C7D-85C6-4C63-B5C4-05D5D47BA1E8}"),
                                                                CommandCategories.ZoomPan,
                                                                HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                HrsCommandViewType.FocusOrActiveView,
                                                                Localized._200Text,
                                                                Localized._200Name);
        private static RoutedHrsCommand _zoomIn = new RoutedHrsCommand(new Guid("{23DDD18A-CEEA-469e-BB38-495565D4BC4B}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                        HrsCommandViewType.FocusOrActiveView,
                                                                        Localized._zoomInText,
                                                                        Localized._zoomInName);
        /// <summary>
        /// The class flag and view type share one source line here. The constructor still receives
        /// six arguments in the usual order, and _changePan is laid out the same way.
        /// </summary>
        private static RoutedHrsCommand _changeZoomMode = new RoutedHrsCommand(new Guid("{2F3D768B-1205-457B-88F0-C440BB96B429}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                                                        Localized._changeZoomModeText,
                                                                        Localized._changeZoomModeName);
        /// <summary>
        /// Exposed as Zoom100. It has the same settings as _50 and _200, so only the Guid and the
        /// Localized pair differ among the three.
        /// </summary>
        private static RoutedHrsCommand _100 = new RoutedHrsCommand(new Guid("{B218AB8D-D015-422B-BB35-692194C83BBF}"),
                                                                CommandCategories.ZoomPan,
                                                                HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                HrsCommandViewType.FocusOrActiveView,
                                                                Localized._100Text,
                                                                Localized._100Name);
        /// <summary>
        /// This is the key-down and mouse-button-up variant of the zoom panel command with view
        /// type None. _showZoomPanel2 reuses its Localized pair with ExplicitClass and a different
        /// Guid.
        /// </summary>
        private static RoutedHrsCommand _showZoomPanel = new RoutedHrsCommand(new Guid("{6B51C190-01B4-4DCE-892E-3EE6ED98B7DA}"),
                                                                 CommandCategories.ZoomPan,
                                                                 HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                 HrsCommandViewType.None,
                                                                 Localized._showZoomPanelText,
                                                                 Localized._showZoomPanelName);
        /// <summary>
        /// This command sits in CommandCategories.ZoomPan like every command in this class, and
        /// carries ExplicitClass with view type None.
        /// </summary>
        private static RoutedHrsCommand _displayCalibratemonitorsDialog = new RoutedHrsCommand(new Guid("{68382396-7054-4847-8b2f-10464abf8239}"),
                                                                                                CommandCategories.ZoomPan,
                                                                                                HrsCommandClassTypes.ExplicitClass,
                                                                                                HrsCommandViewType.None,
                                                                                                Localized._displayCalibratemonitorsDialogText,
                                                                                                Localized._displayCalibratemonitorsDialogName);
        /// <summary>
        /// This command and the four auxiliary screen commands that follow all carry KeyDownClass
        /// alone and view type None. They differ only by Guid and Localized pair.
        /// </summary>
        private static RoutedHrsCommand _advancedZoomInFloatingWindow = new RoutedHrsCommand(new Guid("{b131e590-df11-4a45-acb5-8a738eccc02e}"),
                                                                CommandCategories.ZoomPan,
                                                                HrsCommandClassTypes.KeyDownClass,
                                                                HrsCommandViewType.None,
                                                                Localized._advancedZoomInFloatingWindowText,
                                                                Localized._advancedZoomInFloatingWindowName);

        /// <summary>
        /// The field spells out Auxiliary, while its Localized members use
        /// _advancedZoomOnAuxScreenText and _advancedZoomOnAuxScreenName. A search for one spelling
        /// will not find the other.
        /// </summary>
        private static RoutedHrsCommand _advancedZoomOnAuxiliaryScreen = new RoutedHrsCommand(new Guid("{090e25be-effb-4362-b08a-d3e5fc3a8fcc}"),
                                                                CommandCategories.ZoomPan,
                                                                HrsCommandClassTypes.KeyDownClass,
                                                                HrsCommandViewType.None,
                                                                Localized._advancedZoomOnAuxScreenText,
                                                                Localized._advancedZoomOnAuxScreenName);

        /// <summary>
        /// Exposed as MPROnAuxiliaryScreen. It has the same key-down-only, view-None settings as
        /// the other auxiliary screen commands.
        /// </summary>
        private static RoutedHrsCommand _mprOnAuxiliaryScreen = new RoutedHrsCommand(new Guid("{c29ae650-59bb-4e06-962c-98c5aa2e0a81}"),
                                                                CommandCategories.ZoomPan,
                                                                HrsCommandClassTypes.KeyDownClass,
                                                                HrsCommandViewType.None,
                                                                Localized._mprOnAuxScreenText,
                                                                Localized._mprOnAuxScreenName);

    /// <summary>
    /// The leading underscore makes this digit-initial name a legal identifier. The field is
    /// exposed as VRColorOnAuxiliaryScreen, so the field and property names do not match.
    /// </summary>
    private static RoutedHrsCommand _3DColorOnAuxiliaryScreen = new RoutedHrsCommand(new Guid("{B92A877B-1F6E-4e70-AE31-7537CCB9B85E}"),
                                                            CommandCategories.ZoomPan,
                                                            HrsCommandClassTypes.KeyDownClass,
                                                            HrsCommandViewType.None,
                                                            Localized._3DColorOnAuxScreenText,
                                                            Localized._3DColorOnAuxScreenName);

    /// <summary>
    /// Exposed as VRMIPOnAuxiliaryScreen at the end of the class. Its settings match the other
    /// auxiliary screen commands.
    /// </summary>
    private static RoutedHrsCommand _3DMIPOnAuxiliaryScreen = new RoutedHrsCommand(new Guid("{BE7B6483-8422-4aee-9D2E-5D8BBFA83518}"),
                                                            CommandCategories.ZoomPan,
                                                            HrsCommandClassTypes.KeyDownClass,
                                                            HrsCommandViewType.None,
                                                            Localized._3DMIPOnAuxScreenText,
                                                            Localized._3DMIPOnAuxScreenName);

    /// <summary>
    /// Pairs with _resetZoomtoFitAnatomy as the only AllViews targets. It combines KeyDownClass and
    /// MouseButtonUpClass through bitwise OR.
    /// </summary>
    private static RoutedHrsCommand _matchROI = new RoutedHrsCommand(new Guid("{8B855A9B-598A-42b7-B1EB-D7C3E5342DBD}"),
                                                                CommandCategories.ZoomPan,
                                                                HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                HrsCommandViewType.AllViews,
                                                                Localized._matchROIText,
                                                                Localized._matchROIName);
        /// <summary>
        /// Shares Localized._showZoomPanelText and Localized._showZoomPanelName with
        /// _showZoomPanel. This one carries ExplicitClass, that one carries key-down and
        /// mouse-button-up flags, and both use view type None, so only the Guid and the class flags
        /// distinguish them.
        /// </summary>
        private static RoutedHrsCommand _showZoomPanel2 = new RoutedHrsCommand(new Guid("{a6b7c19b-bbbd-4a31-b327-8ac79aaa4311}"),
                                                                CommandCategories.ZoomPan,
                                                                HrsCommandClassTypes.ExplicitClass,
                                                                HrsCommandViewType.None,
                                                                Localized._showZoomPanelText,
                                                                Localized._showZoomPanelName);
        /// <summary>
        /// This command carries ExplicitClass alone. The wheel flag appears only on
        /// _interactiveZoomInPlace, so this command's own settings list no wheel input class.
        /// </summary>
        private static RoutedHrsCommand _wheelInteractiveZoom = new RoutedHrsCommand(new Guid("{C4FA25AB-0A60-44b3-8847-1C781B684B21}"),
                                                                    CommandCategories.ZoomPan,
                                                                    HrsCommandClassTypes.ExplicitClass,
                                                                    HrsCommandViewType.None,
                                                                    Localized._wheelInteractiveZoomText,
                                                                    Localized._wheelInteractiveZoomName);
        /// <summary>
        /// The first Guid group mixes lowercase and uppercase hex, which parses the same as either
        /// single case. This command shares its flag and view settings with _zoomIn.
        /// </summary>
        private static RoutedHrsCommand _zoomOut = new RoutedHrsCommand(new Guid("{a66E2BBA-FFC4-475b-9E79-8B37B1CF6417}"),
                                                                       CommandCategories.ZoomPan,
                                                                       HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                       HrsCommandViewType.FocusOrActiveView,
                                                                       Localized._zoomOutText,
                                                                       Localized._zoomOutName);
        private static RoutedHrsCommand _changePan = new RoutedHrsCommand(new Guid("{936BB0BB-2262-4a36-934D-CBE54463F214}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                                                        Localized._changePanText,
                                                                        Localized._changePanName);
        /// <summary>
        /// Targets FocusView with key-down and mouse-button-up flags, where
        /// _matchMGTissueROIVisible above uses ExplicitClass and view type None.
        /// </summary>
        private static RoutedHrsCommand _matchMGTissueROISelected = new RoutedHrsCommand(new Guid("{702FEEBF-6FDB-4553-AEEB-5CDEBE19D29C}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                        HrsCommandViewType.FocusView,
                                                                        Localized._matchMGTissueROISelectedText,
                                                                        Localized._matchMGTissueROISelectedName);
        /// <summary>
        /// _interactivePan and _interactiveZoomPan both carry DragAndDropClass alone and target
        /// ActiveView. They are the only two commands in this file with that view type.
        /// </summary>
        private static RoutedHrsCommand _interactivePan = new RoutedHrsCommand(new Guid("{83b0a5c3-5ce9-475f-9d91-b61145b8de66}"),
                                                                      CommandCategories.ZoomPan,
                                                                      HrsCommandClassTypes.DragAndDropClass,
                                                                      HrsCommandViewType.ActiveView,
                                                                      Localized._interactivePanText,
                                                                      Localized._interactivePanName);
        /// <summary>
        /// This is the key-down and mouse-button-up variant sharing its Localized pair with
        /// _showPanTool2.
        /// </summary>
        private static RoutedHrsCommand _showPanTool = new RoutedHrsCommand(new Guid("{d96f7acd-80a1-4850-999a-43d547c15a80}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                                                        HrsCommandViewType.None,
                                                                        Localized._showPanToolText,
                                                                        Localized._showPanToolName);
        private static RoutedHrsCommand _showNextQuadrant = new RoutedHrsCommand(new Guid("{87bcfed2-5b97-4a32-8ae1-822eab5b4eae}"),
                                                                        CommandCategories.ZoomPan,
                                                                        HrsCommandClassTypes.KeyDownClass,
                                                                        HrsCommandViewType.FocusView,
                                                                        Localized._showNextQuadrantText,
                                                                        Localized._showNextQuadrantName);
        /// <summary>
        /// This is the only command here that combines WheelRotationClass with DragAndDropClass.
        /// The OR leaves both bits set in one value, and the command targets FocusView.
        /// </summary>
        private static RoutedHrsCommand _interactiveZoomInPlace = new RoutedHrsCommand(new Guid("{0CD428D4-D568-46f0-8E43-1C18E6B1CACC}"),
                                                                           CommandCategories.ZoomPan,
                                                                           HrsCommandClassTypes.WheelRotationClass | HrsCommandClassTypes.DragAndDropClass,
                                                                           HrsCommandViewType.FocusView,
                                                                           Localized._interactiveZoomInPlaceText,
                                                                           Localized._interactiveZoomInPlaceName);
        private static RoutedHrsCommand _interactiveZoomPan = new RoutedHrsCommand(new Guid("{970eb9da-b486-4a2a-8bb9-4654e50785ab}"),
                                                                          CommandCategories.ZoomPan,
                                                                          HrsCommandClassTypes.DragAndDropClass,
                                                                          HrsCommandViewType.ActiveView,
                                                                          Localized._interactiveZoomPanText,
                                                                          Localized._interactiveZoomPanName);
        /// <summary>
        /// Like _showZoomPanelforActiveViewport, this command carries ExplicitClass with view type
        /// None.
        /// </summary>
        private static RoutedHrsCommand _showPanPanelforActiveViewport = new RoutedHrsCommand(new Guid("{7D6F85DC-33F8-4e92-9011-E37C8C8AFBC8}"),
                                                                             CommandCategories.ZoomPan,
                                                                             HrsCommandClassTypes.ExplicitClass,
                                                                             HrsCommandViewType.None,
                                                                             Localized._showPanPanelforActiveViewportText,
                                                                             Localized._showPanPanelforActiveViewportName);
        /// <summary>
        /// _changeZoomRelative and _applyZoomToScope below are both ExplicitClass with view type
        /// None, the same settings as _changeZoomMode and _changePan.
        /// </summary>
        private static RoutedHrsCommand _changeZoomRelative = new RoutedHrsCommand(new Guid("{1a420ee5-3e15-497d-8878-eeaa7b7e98cc}"),
                                                                           CommandCategories.ZoomPan,
                                                                           HrsCommandClassTypes.ExplicitClass,
                                                                           HrsCommandViewType.None,
                                                                           Localized._changeZoomRelativeText,
                                                                           Localized._changeZoomRelativeName);
        private static RoutedHrsCommand _applyZoomToScope = new RoutedHrsCommand(new Guid("{487e3bf8-6f5c-42e5-937b-541e6ce9bc00}"),
                                                                           CommandCategories.ZoomPan,
                                                                           HrsCommandClassTypes.ExplicitClass,
                                                                           HrsCommandViewType.None,
                                                                           Localized._applyZoomToScopeText,
                                                                           Localized._applyZoomToScopeName);
        /// <summary>
        /// Each getter returns its field directly, so repeated reads yield one shared instance per
        /// command. The first read of any property runs the type initializer that builds every
        /// field at once.
        /// </summary>
        public static RoutedHrsCommand ZoomToFit
        {
            get{ return _zoomToFit;}
        }
        /// <summary>
        /// Returns the instance stored in _50. The property name adds a Zoom prefix that the field
        /// lacks.
        /// </summary>
        public static RoutedHrsCommand Zoom50
        {
            get { return _50; }
        }
        public static RoutedHrsCommand LifeSize
        {
            get { return _lifeSize; }
        }
        public static RoutedHrsCommand Closequadrantzoomimagemap
        {
            get { return _closequadrantzoomimagemap; }
        }
        public static RoutedHrsCommand Displayquadrantzoomimagemap
        {
            get { return _displayquadrantzoomimagemap; }
        }
        public static RoutedHrsCommand ShowZoomPanelforActiveViewport
        {
            get { return _showZoomPanelforActiveViewport; }
        }
        public static RoutedHrsCommand ShowPreviousQuadrant
        {
            get { return _showPreviousQuadrant; }
        }
        public static RoutedHrsCommand ZoomToFitAnatomyAllInScope
        {
            get { return _zoomToFitAnatomyAllInScope; }
        }
        public static RoutedHrsCommand MatchMGTissueROIVisible
        {
            get { return _matchMGTissueROIVisible; }
        }
        /// <summary>
        /// Returns the ExplicitClass variant. ShowPanTool further down returns the key-down and
        /// mouse-button-up command that uses the same Localized text.
        /// </summary>
        public static RoutedHrsCommand ShowPanTool2
        {
            get { return _showPanTool2; }
        }
        /// <summary>
        /// Returns the quadrant command whose view type is None rather than FocusView.
        /// </summary>
        public static RoutedHrsCommand ExitQuadrantZoom
        {
            get { return _exitQuadrantZoom; }
        }
        public static RoutedHrsCommand SelectionChanged
        {
            get { return _selectionChanged; }
        }
        public static RoutedHrsCommand Zoom200
        {
            get { return _200; }
        }
        public static RoutedHrsCommand ZoomIn
        {
            get { return _zoomIn; }
        }
        public static RoutedHrsCommand ChangeZoomMode
        {
            get { return _changeZoomMode; }
        }
        public static RoutedHrsCommand Zoom100
        {
            get { return _100; }
        }
        /// <summary>
        /// Returns the key-down and mouse-button-up zoom panel command. ShowZoomPanel2 returns the
        /// ExplicitClass one that shares its Localized pair.
        /// </summary>
        public static RoutedHrsCommand ShowZoomPanel
        {
            get { return _showZoomPanel; }
        }
        public static RoutedHrsCommand DisplayCalibratemonitorsDialog
        {
            get { return _displayCalibratemonitorsDialog; }
        }
        public static RoutedHrsCommand MatchROI
        {
            get { return _matchROI; }
        }
        /// <summary>
        /// Returns _showZoomPanel2, which has a separate Guid from _showZoomPanel even though both
        /// show the same Localized text.
        /// </summary>
        public static RoutedHrsCommand ShowZoomPanel2
        {
            get { return _showZoomPanel2; }
        }
        /// <summary>
        /// Returns a command carrying ExplicitClass only, not WheelRotationClass.
        /// </summary>
        public static RoutedHrsCommand WheelInteractiveZoom
        {
            get { return _wheelInteractiveZoom; }
        }
        public static RoutedHrsCommand ZoomOut
        {
            get { return _zoomOut; }
        }
        public static RoutedHrsCommand ChangePan
        {
            get { return _changePan; }
        }
        public static RoutedHrsCommand MatchMGTissueROISelected
        {
            get { return _matchMGTissueROISelected; }
        }
        public static RoutedHrsCommand ResetZoomtoFitAnatomy
        {
            get { return _resetZoomtoFitAnatomy; }
        }
        public static RoutedHrsCommand InteractivePan
        {
            get { return _interactivePan; }
        }
        public static RoutedHrsCommand ShowPanTool
        {
            get { return _showPanTool; }
        }
        public static RoutedHrsCommand ShowNextQuadrant
        {
            get { return _showNextQuadrant; }
        }
        /// <summary>
        /// Returns the one command that carries both WheelRotationClass and DragAndDropClass.
        /// </summary>
        public static RoutedHrsCommand InteractiveZoomInPlace
        {
            get { return _interactiveZoomInPlace; }
        }
        /// <summary>
        /// Returns the second of the two ActiveView commands; InteractivePan returns the other.
        /// </summary>
        public static RoutedHrsCommand InteractiveZoomPan
        {
            get { return _interactiveZoomPan; }
        }
        public static RoutedHrsCommand ShowPanPanelforActiveViewport
        {
            get { return _showPanPanelforActiveViewport; }
        }
        public static RoutedHrsCommand ChangeZoomRelative
        {
            get { return _changeZoomRelative; }
        }
        public static RoutedHrsCommand ApplyZoomToScope
        {
            get { return _applyZoomToScope; }
        }

        /// <summary>
        /// The getters from here to the end return the key-down-only, view-None commands for the
        /// floating window and the auxiliary screens.
        /// </summary>
        public static RoutedHrsCommand AdvancedZoomInFloatingWindow
        {
            get { return _advancedZoomInFloatingWindow; }
        }
        
        public static RoutedHrsCommand AdvancedZoomOnAuxiliaryScreen
        {
            get { return _advancedZoomOnAuxiliaryScreen; }
        }
        
        /// <summary>
        /// Returns _mprOnAuxiliaryScreen. The property writes MPR in capitals where the field
        /// writes mpr.
        /// </summary>
        public static RoutedHrsCommand MPROnAuxiliaryScreen
        {
            get { return _mprOnAuxiliaryScreen; }
        }

        /// <summary>
        /// Returns _3DColorOnAuxiliaryScreen. The property uses the VR prefix where the field uses
        /// 3D.
        /// </summary>
        public static RoutedHrsCommand VRColorOnAuxiliaryScreen
        {
            get { return _3DColorOnAuxiliaryScreen; }
        }

        /// <summary>
        /// Returns _3DMIPOnAuxiliaryScreen, with the same VR-for-3D naming difference as the getter
        /// above.
        /// </summary>
        public static RoutedHrsCommand VRMIPOnAuxiliaryScreen
        {
            get { return _3DMIPOnAuxiliaryScreen; }
        }
    }
}
