/*
 * Builds one RoutedHrsCommand per layout action in static field initializers and exposes each
 * through a get-only static property, so every reader of a property gets the same object for the
 * life of the process. Every command is tagged CommandCategories.Layout and gets a fixed Guid, a
 * set of HrsCommandClassTypes flags, an HrsCommandViewType and the Localized Text and Name members
 * that match the field's name. The runtime runs these initializers in the order written, before
 * the first read of any static field here, and no member of the class reassigns a field
 * afterwards. A malformed Guid string or any exception raised while building one command fails the
 * type initializer as a whole, so every property of the class would then throw
 * TypeInitializationException, not just the one concerned.
 */
using System;
using System.ServiceModel;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// This class contains the identifiers for Layout commands.
    /// </summary>
    [Unmanaged]
    public static class LayoutCommands
    {
        /// <summary>
        /// ExplicitClass alone with HrsCommandViewType.None is the most common combination in this
        /// class; commands with it carry no KeyDownClass, mouse-button or DragAndDropClass flag,
        /// unlike the grid layout, cycling and power scroll commands further down.
        /// </summary>
        private static RoutedHrsCommand _browseseries
            = new RoutedHrsCommand(new Guid("87a18f00-15f2-4261-9d20-f011f804feaa"), CommandCategories.Layout,
                                   HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                   Localized._browseseriesText, Localized._browseseriesName);

        /// <summary>
        /// The five ViewportLayout commands (1x1, 1x2, 2x1, 2x2, 3x3) share one profile:
        /// KeyDownClass only and HrsCommandViewType.ActiveView, the only commands in this class
        /// with that view type. A new grid size that should match them can copy these arguments and
        /// change only the Guid and the Localized pair.
        /// </summary>
        private static RoutedHrsCommand _viewportLayout2x2 = new RoutedHrsCommand(
            new Guid("a14f4f09-45c2-46a9-9bfc-156fc25ddb8d"), CommandCategories.Layout, HrsCommandClassTypes.KeyDownClass,
            HrsCommandViewType.ActiveView, Localized._viewportLayout2x2Text, Localized._viewportLayout2x2Name);

        /// <summary>
        /// The stage commands (add, copy, delete, update, set position, change, invoke manage) all
        /// use ExplicitClass with view type None and differ from one another only by Guid and
        /// Localized pair.
        /// </summary>
        private static RoutedHrsCommand _updatestage =
            new RoutedHrsCommand(new Guid("10c59f0a-174e-4842-bd28-4b72f14b01d5"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._updatestageText, Localized._updatestageName);

        /// <summary>
        /// ScreenLayout commands, unlike ViewportLayout ones, combine KeyDownClass and
        /// MouseButtonUpClass with bitwise OR and use HrsCommandViewType.None instead of
        /// ActiveView. The OR puts both flags into one value, so the two members must sit on
        /// separate bits for either to be tested apart from the other.
        /// </summary>
        private static RoutedHrsCommand _screenLayout3x3 =
            new RoutedHrsCommand(new Guid("9f9b8c0c-e98e-436f-873d-34916597efc3"), CommandCategories.Layout,
                                 HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                 HrsCommandViewType.None, Localized._screenLayout3x3Text,
                                 Localized._screenLayout3x3Name);

        /// <summary>
        /// Plain explicit profile; the Guid literal, not the field or property name, is what
        /// reaches the constructor, so renaming either leaves the command's identifier unchanged.
        /// </summary>
        private static RoutedHrsCommand _newanchorImage =
            new RoutedHrsCommand(new Guid("1215dc0d-fec0-4c34-974c-bb1e844e1f9f"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._newanchorImageText, Localized._newanchorImageName);

        /// <summary>
        /// Same arguments as ViewportLayout2x2 apart from the Guid and the Localized pair, which
        /// are the only per-size differences.
        /// </summary>
        private static RoutedHrsCommand _viewportLayout1x1 = new RoutedHrsCommand(
            new Guid("b32fc80f-cb40-428d-8e18-0026c1e7b3bc"), CommandCategories.Layout, HrsCommandClassTypes.KeyDownClass,
            HrsCommandViewType.ActiveView, Localized._viewportLayout1x1Text, Localized._viewportLayout1x1Name);

        /// <summary>
        /// ChangeImageLayout and the numbered ChangeImageLayout1, 2 and 3 are four independent
        /// commands with their own Guids and Localized pairs, all ExplicitClass with view type
        /// None; the suffix exists only in the names and is not passed to the constructor as a
        /// number.
        /// </summary>
        private static RoutedHrsCommand _changeImageLayout =
            new RoutedHrsCommand(new Guid("62dec512-46c4-4a60-b795-233ea77d1451"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._changeImageLayoutText, Localized._changeImageLayoutName);

        /// <summary>
        /// Third member of the ViewportLayout group, built with the same KeyDownClass and
        /// ActiveView pair.
        /// </summary>
        private static RoutedHrsCommand _viewportLayout1x2 = new RoutedHrsCommand(
            new Guid("ccecdc14-ae52-41c8-9258-daff8eb74926"), CommandCategories.Layout, HrsCommandClassTypes.KeyDownClass,
            HrsCommandViewType.ActiveView, Localized._viewportLayout1x2Text, Localized._viewportLayout1x2Name);

        /// <summary>
        /// Same KeyDownClass | MouseButtonUpClass and view type None as ScreenLayout3x3.
        /// </summary>
        private static RoutedHrsCommand _screenLayout1x2 =
            new RoutedHrsCommand(new Guid("837a8e18-39f2-434e-99ba-809bead73bfa"), CommandCategories.Layout,
                                 HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                 HrsCommandViewType.None, Localized._screenLayout1x2Text,
                                 Localized._screenLayout1x2Name);

        /// <summary>
        /// Explicit stage command; it shares the category and profile of the other stage entries
        /// but is a separate object with its own Guid.
        /// </summary>
        private static RoutedHrsCommand _invokeManageStages =
            new RoutedHrsCommand(new Guid("bbbd001e-36ec-400d-af56-994a0e9594b4"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._invokeManageStagesText, Localized._invokeManageStagesName);

        /// <summary>
        /// Plain explicit command with view type None.
        /// </summary>
        private static RoutedHrsCommand _togglepinstatus = new RoutedHrsCommand(
            new Guid("670d2f24-aa20-4725-9a1b-12e6dbebbe6a"), CommandCategories.Layout, HrsCommandClassTypes.ExplicitClass,
            HrsCommandViewType.None, Localized._togglepinstatusText, Localized._togglepinstatusName);

        private static RoutedHrsCommand _changestages =
            new RoutedHrsCommand(new Guid("724ff62e-aa17-4be1-a998-6fc33f74e07c"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._changestagesText, Localized._changestagesName);

        /// <summary>
        /// The four cycle commands (series and all-series, each forward and backward) are the only
        /// ones in this class with HrsCommandViewType.AllViews. They pair KeyDownClass with
        /// ExplicitClass, so each value carries the key-down flag and the explicit flag together.
        /// </summary>
        private static RoutedHrsCommand _cycleseriesbackward = new RoutedHrsCommand(
            new Guid("b940332f-40b0-484d-91e0-f682ee13f523"), CommandCategories.Layout,
            HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews,
            Localized._cycleseriesbackwardText, Localized._cycleseriesbackwardName);

        private static RoutedHrsCommand _addstage = new RoutedHrsCommand(
            new Guid("ef23ef30-18da-44ca-9251-629eb22188aa"), CommandCategories.Layout, HrsCommandClassTypes.ExplicitClass,
            HrsCommandViewType.None, Localized._addstageText, Localized._addstageName);

        /// <summary>
        /// First numbered variant of ChangeImageLayout; see the note on that field.
        /// </summary>
        private static RoutedHrsCommand _changeImageLayout1 =
            new RoutedHrsCommand(new Guid("9d1f9942-53d4-44cd-a9dc-d92b9a819225"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._changeImageLayout1Text, Localized._changeImageLayout1Name);

        /// <summary>
        /// Plain explicit command with view type None, like most of the class.
        /// </summary>
        private static RoutedHrsCommand _layoutTestProfile
            = new RoutedHrsCommand(new Guid("ae45b147-7463-43d3-bc70-e7dd17c0c994"), CommandCategories.Layout,
                                   HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                   Localized._layoutTestProfileText, Localized._layoutTestProfileName);

        /// <summary>
        /// Another ScreenLayout entry with the KeyDownClass | MouseButtonUpClass pair and no view
        /// type.
        /// </summary>
        private static RoutedHrsCommand _screenLayout2x1 =
            new RoutedHrsCommand(new Guid("bcd0264b-b90d-42c8-8be1-152ce440ba97"), CommandCategories.Layout,
                                 HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                 HrsCommandViewType.None, Localized._screenLayout2x1Text,
                                 Localized._screenLayout2x1Name);

        /// <summary>
        /// Plain explicit command; despite the layout-like name it has none of the key or mouse
        /// flags that the ScreenLayout entries use.
        /// </summary>
        private static RoutedHrsCommand _changePrintLayout =
            new RoutedHrsCommand(new Guid("26b3a755-7d84-4394-b64e-a2f038ced5bf"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._changePrintLayoutText, Localized._changePrintLayoutName);

        /// <summary>
        /// Plain explicit command with view type None.
        /// </summary>
        private static RoutedHrsCommand _jumptoImage =
            new RoutedHrsCommand(new Guid("ea78dc56-c91f-467e-ad5e-01b4699b3069"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._jumptoImageText, Localized._jumptoImageName);

        /// <summary>
        /// DisplayAllSelectedImages, DisplayAllFlaggedImages and DisplayAllImages are three
        /// separate explicit commands with identical flags, told apart only by Guid and Localized
        /// pair.
        /// </summary>
        private static RoutedHrsCommand _displayAllSelectedImages = new RoutedHrsCommand(
            new Guid("6b841a5b-430e-48a4-8e0b-4371eb7faa9f"), CommandCategories.Layout, HrsCommandClassTypes.ExplicitClass,
            HrsCommandViewType.None, Localized._displayAllSelectedImagesText, Localized._displayAllSelectedImagesName);

        /// <summary>
        /// Uses the ScreenLayout flag pair KeyDownClass | MouseButtonUpClass with view type None,
        /// although its name is not a grid size; it is the sixth command in the class built with
        /// that pair.
        /// </summary>
        private static RoutedHrsCommand _stretchtoNextMonitor = new RoutedHrsCommand(
            new Guid("2cbe095d-1e92-48b7-8791-197e17cf977a"), CommandCategories.Layout,
            HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._stretchtoNextMonitorText, Localized._stretchtoNextMonitorName);

        /// <summary>
        /// Plain explicit command with view type None.
        /// </summary>
        private static RoutedHrsCommand _performSelectSeries = new RoutedHrsCommand(
            new Guid("40553869-5e28-4d43-8917-6731a555986c"), CommandCategories.Layout, HrsCommandClassTypes.ExplicitClass,
            HrsCommandViewType.None, Localized._performSelectSeriesText, Localized._performSelectSeriesName);

        /// <summary>
        /// Part of the AllViews cycle group; its forward counterpart is Cycleallseriesforward,
        /// built with the same flags.
        /// </summary>
        private static RoutedHrsCommand _cycleallseriesbackward = new RoutedHrsCommand(
            new Guid("a0dfa06a-ab75-46f8-a61b-8dedaf2089d9"), CommandCategories.Layout,
            HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews,
            Localized._cycleallseriesbackwardText, Localized._cycleallseriesbackwardName);

        /// <summary>
        /// Takes the KeyDownClass | ExplicitClass pair of the cycle commands but with view type
        /// None instead of AllViews, the only command here with that combination.
        /// </summary>
        private static RoutedHrsCommand _developerShortcut = new RoutedHrsCommand(
            new Guid("eba7116d-184c-400c-a8a3-c55a1e1ae6db"), CommandCategories.Layout,
            HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._developerShortcutText, Localized._developerShortcutName);

        /// <summary>
        /// PowerScrollProportional and PowerScrollVelocity are the only commands here with
        /// MouseButtonDownClass, each using it alone; Powerscrollends, despite the related name, is
        /// plain ExplicitClass.
        /// </summary>
        private static RoutedHrsCommand _powerScrollProportional = new RoutedHrsCommand(
            new Guid("e2ecc878-046b-4cab-ad56-44384d315969"), CommandCategories.Layout,
            HrsCommandClassTypes.MouseButtonDownClass, HrsCommandViewType.None,
            Localized._powerScrollProportionalText, Localized._powerScrollProportionalName);

        /// <summary>
        /// AllViews cycle command; mirrors Cycleallseriesbackward with the same class flags.
        /// </summary>
        private static RoutedHrsCommand _cycleallseriesforward = new RoutedHrsCommand(
            new Guid("b65eb495-cf26-4e7f-9e0a-2ef0ca4f2a89"), CommandCategories.Layout,
            HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews,
            Localized._cycleallseriesforwardText, Localized._cycleallseriesforwardName);

        /// <summary>
        /// Stage command in the explicit profile; see the note on the stage group.
        /// </summary>
        private static RoutedHrsCommand _setstageposition = new RoutedHrsCommand(
            new Guid("d8748299-2f89-4538-b49e-cdf8c45e1e2e"), CommandCategories.Layout,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._setstagepositionText,
            Localized._setstagepositionName);

        /// <summary>
        /// Despite Mouse in the name, this command is ExplicitClass only with no mouse-button flag;
        /// ActivateDefaultToolByKey likewise carries no KeyDownClass flag.
        /// </summary>
        private static RoutedHrsCommand _activateDefaultToolByMouse = new RoutedHrsCommand(
            new Guid("420dfd9d-3579-4f64-bfa7-f034db49829b"), CommandCategories.Layout,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._activateDefaultToolByMouseText,
            Localized._activateDefaultToolByMouseName);

        /// <summary>
        /// Last size in the ViewportLayout group, with KeyDownClass and ActiveView like the rest.
        /// </summary>
        private static RoutedHrsCommand _viewportLayout3x3 = new RoutedHrsCommand(
            new Guid("571be4a1-3d20-4a19-ad14-b148164b9e48"), CommandCategories.Layout, HrsCommandClassTypes.KeyDownClass,
            HrsCommandViewType.ActiveView, Localized._viewportLayout3x3Text, Localized._viewportLayout3x3Name);

        /// <summary>
        /// Second of the two MouseButtonDownClass commands; same flags and view type as
        /// PowerScrollProportional.
        /// </summary>
        private static RoutedHrsCommand _powerScrollVelocity = new RoutedHrsCommand(
            new Guid("21355aa4-8a60-4942-9f6c-d434a9099ab0"), CommandCategories.Layout,
            HrsCommandClassTypes.MouseButtonDownClass, HrsCommandViewType.None,
            Localized._powerScrollVelocityText, Localized._powerScrollVelocityName);

        /// <summary>
        /// One of the three DisplayAll commands with identical flags.
        /// </summary>
        private static RoutedHrsCommand _displayAllFlaggedImages = new RoutedHrsCommand(
            new Guid("0028a6a4-1e33-447f-82a5-96c788fa86d1"), CommandCategories.Layout, HrsCommandClassTypes.ExplicitClass,
            HrsCommandViewType.None, Localized._displayAllFlaggedImagesText, Localized._displayAllFlaggedImagesName);

        /// <summary>
        /// Stage command in the explicit profile.
        /// </summary>
        private static RoutedHrsCommand _deletestage =
            new RoutedHrsCommand(new Guid("96c7b4a6-0785-467b-8527-55d3f780a9c3"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._deletestageText, Localized._deletestageName);

        /// <summary>
        /// One of the three DisplayAll commands with identical flags.
        /// </summary>
        private static RoutedHrsCommand _displayAllImages = new RoutedHrsCommand(
            new Guid("2851c3a8-c9f0-47c4-bf52-317f43d2c1d1"), CommandCategories.Layout, HrsCommandClassTypes.ExplicitClass,
            HrsCommandViewType.None, Localized._displayAllImagesText, Localized._displayAllImagesName);

        /// <summary>
        /// Numbered ChangeImageLayout variant; see the note on ChangeImageLayout.
        /// </summary>
        private static RoutedHrsCommand _changeImageLayout2 =
            new RoutedHrsCommand(new Guid("c84d32b4-b9c9-4e05-a6d7-0af3294f198f"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._changeImageLayout2Text, Localized._changeImageLayout2Name);

        /// <summary>
        /// Stage command in the explicit profile.
        /// </summary>
        private static RoutedHrsCommand _copyStage =
            new RoutedHrsCommand(new Guid("9602bbbc-abf9-4991-9f7a-7dc6f5e634af"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._copyStageText,
                                 Localized._copyStageName);

        /// <summary>
        /// Explicit command only; no KeyDownClass flag is set despite the name.
        /// </summary>
        private static RoutedHrsCommand _activateDefaultToolByKey = new RoutedHrsCommand(
            new Guid("634bcdc9-0485-45f3-99b3-e852e573cd72"), CommandCategories.Layout,
            HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._activateDefaultToolByKeyText,
            Localized._activateDefaultToolByKeyName);

        /// <summary>
        /// Plain ExplicitClass, unlike the two power scroll commands that use MouseButtonDownClass.
        /// </summary>
        private static RoutedHrsCommand _powerscrollends =
            new RoutedHrsCommand(new Guid("aeaf6dd4-db90-4e88-b1cd-3fefec909bc5"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._powerscrollendsText, Localized._powerscrollendsName);

        /// <summary>
        /// The only command in the class built with DragAndDropClass.
        /// </summary>
        private static RoutedHrsCommand _dragandDropImageViewports = new RoutedHrsCommand(
            new Guid("543c4ada-70b1-4a9a-9c67-362f5544ba82"), CommandCategories.Layout,
            HrsCommandClassTypes.DragAndDropClass, HrsCommandViewType.None, Localized._dragandDropImageViewportsText,
            Localized._dragandDropImageViewportsName);

        /// <summary>
        /// ScreenLayout entry with the KeyDownClass | MouseButtonUpClass pair.
        /// </summary>
        private static RoutedHrsCommand _screenLayout1x1 =
            new RoutedHrsCommand(new Guid("5c4ed6e4-5b91-4a9d-8829-e990114d2f65"), CommandCategories.Layout,
                                 HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                 HrsCommandViewType.None, Localized._screenLayout1x1Text,
                                 Localized._screenLayout1x1Name);

        /// <summary>
        /// ScreenLayout entry with the same flag pair as the other five.
        /// </summary>
        private static RoutedHrsCommand _screenLayout2x2 =
            new RoutedHrsCommand(new Guid("3daa51e8-9dc1-471d-ac28-10dab18fed9d"), CommandCategories.Layout,
                                 HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                                 HrsCommandViewType.None, Localized._screenLayout2x2Text,
                                 Localized._screenLayout2x2Name);

        /// <summary>
        /// Last numbered ChangeImageLayout variant.
        /// </summary>
        private static RoutedHrsCommand _changeImageLayout3 =
            new RoutedHrsCommand(new Guid("57e7b5ed-1c8e-49ef-a03d-0ca1b0d949bd"), CommandCategories.Layout,
                                 HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
                                 Localized._changeImageLayout3Text, Localized._changeImageLayout3Name);

        /// <summary>
        /// AllViews cycle command; mirrors Cycleseriesbackward with the same flags.
        /// </summary>
        private static RoutedHrsCommand _cycleseriesforward = new RoutedHrsCommand(
            new Guid("3051c4f2-e8a5-4a60-8b45-3e7bb7965f81"), CommandCategories.Layout,
            HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews,
            Localized._cycleseriesforwardText, Localized._cycleseriesforwardName);

        /// <summary>
        /// Last field initializer; with it all 43 fields here are set before any property can
        /// return a value.
        /// </summary>
        private static RoutedHrsCommand _viewportLayout2x1 = new RoutedHrsCommand(
            new Guid("d0126bfd-8e55-4e99-a420-2e50dd749203"), CommandCategories.Layout, HrsCommandClassTypes.KeyDownClass,
            HrsCommandViewType.ActiveView, Localized._viewportLayout2x1Text, Localized._viewportLayout2x1Name);

        /// <summary>
        /// Gets the Browseseries command.
        /// </summary>
        public static RoutedHrsCommand Browseseries
        {
            // Each property returns its field as stored, so repeated reads give the same
            // RoutedHrsCommand instance and comparing two reads by reference holds. The class has
            // exactly one get-only property per field and no setters.
            get { return _browseseries; }
        }

        /// <summary>
        /// Gets the ViewportLayout2x2 command.
        /// </summary>
        public static RoutedHrsCommand ViewportLayout2x2
        {
            // Returns the ActiveView 2x2 viewport command.
            get { return _viewportLayout2x2; }
        }

        /// <summary>
        /// Gets the Updatestage command.
        /// </summary>
        public static RoutedHrsCommand Updatestage
        {
            get { return _updatestage; }
        }

        /// <summary>
        /// Gets the ScreenLayout3x3 command.
        /// </summary>
        public static RoutedHrsCommand ScreenLayout3x3
        {
            // Returns the 3x3 screen command that carries both the key-down and mouse-button-up
            // flags.
            get { return _screenLayout3x3; }
        }

        /// <summary>
        /// Gets the NewanchorImage command.
        /// </summary>
        public static RoutedHrsCommand NewanchorImage
        {
            get { return _newanchorImage; }
        }

        /// <summary>
        /// Gets the ViewportLayout1x1 command.
        /// </summary>
        public static RoutedHrsCommand ViewportLayout1x1
        {
            get { return _viewportLayout1x1; }
        }

        /// <summary>
        /// Gets the ChangeImageLayout command.
        /// </summary>
        public static RoutedHrsCommand ChangeImageLayout
        {
            // Returns the unnumbered ChangeImageLayout, a different object from
            // ChangeImageLayout1, 2 and 3.
            get { return _changeImageLayout; }
        }

        /// <summary>
        /// Gets the ViewportLayout1x2 command.
        /// </summary>
        public static RoutedHrsCommand ViewportLayout1x2
        {
            get { return _viewportLayout1x2; }
        }

        /// <summary>
        /// Gets the ScreenLayout1x2 command.
        /// </summary>
        public static RoutedHrsCommand ScreenLayout1x2
        {
            get { return _screenLayout1x2; }
        }

        /// <summary>
        /// Gets the InvokeManageStages command.
        /// </summary>
        public static RoutedHrsCommand InvokeManageStages
        {
            get { return _invokeManageStages; }
        }

        /// <summary>
        /// Gets the Togglepinstatus command.
        /// </summary>
        public static RoutedHrsCommand Togglepinstatus
        {
            get { return _togglepinstatus; }
        }

        /// <summary>
        /// Gets the Changestages command.
        /// </summary>
        public static RoutedHrsCommand Changestages
        {
            get { return _changestages; }
        }

        /// <summary>
        /// Gets the Cycleseriesbackward command.
        /// </summary>
        public static RoutedHrsCommand Cycleseriesbackward
        {
            // Returns an AllViews cycle command; Cycleseriesforward near the end of the class has
            // the same flags.
            get { return _cycleseriesbackward; }
        }

        /// <summary>
        /// Gets the Addstage command.
        /// </summary>
        public static RoutedHrsCommand Addstage
        {
            get { return _addstage; }
        }

        /// <summary>
        /// Gets the ChangeImageLayout1 command.
        /// </summary>
        public static RoutedHrsCommand ChangeImageLayout1
        {
            get { return _changeImageLayout1; }
        }

        /// <summary>
        /// Gets the LayoutTestProfile command.
        /// </summary>
        public static RoutedHrsCommand LayoutTestProfile
        {
            get { return _layoutTestProfile; }
        }

        /// <summary>
        /// Gets the ScreenLayout2x1 command.
        /// </summary>
        public static RoutedHrsCommand ScreenLayout2x1
        {
            get { return _screenLayout2x1; }
        }

        /// <summary>
        /// Gets the ChangePrintLayout command.
        /// </summary>
        public static RoutedHrsCommand ChangePrintLayout
        {
            get { return _changePrintLayout; }
        }

        /// <summary>
        /// Gets the JumptoImage command.
        /// </summary>
        public static RoutedHrsCommand JumptoImage
        {
            get { return _jumptoImage; }
        }

        /// <summary>
        /// Gets the DisplayAllSelectedImages command.
        /// </summary>
        public static RoutedHrsCommand DisplayAllSelectedImages
        {
            get { return _displayAllSelectedImages; }
        }

        /// <summary>
        /// Gets the StretchtoNextMonitor command.
        /// </summary>
        public static RoutedHrsCommand StretchtoNextMonitor
        {
            // Returns the command with the ScreenLayout flag pair but no grid size in its name.
            get { return _stretchtoNextMonitor; }
        }

        /// <summary>
        /// Gets the PerformSelectSeries command.
        /// </summary>
        public static RoutedHrsCommand PerformSelectSeries
        {
            get { return _performSelectSeries; }
        }

        /// <summary>
        /// Gets the Cycleallseriesbackward command.
        /// </summary>
        public static RoutedHrsCommand Cycleallseriesbackward
        {
            get { return _cycleallseriesbackward; }
        }

        /// <summary>
        /// Gets the DeveloperShortcut command.
        /// </summary>
        public static RoutedHrsCommand DeveloperShortcut
        {
            // Returns the only KeyDownClass | ExplicitClass command with view type None.
            get { return _developerShortcut; }
        }

        /// <summary>
        /// Gets the PowerScrollProportional command.
        /// </summary>
        public static RoutedHrsCommand PowerScrollProportional
        {
            // Returns one of the two MouseButtonDownClass commands; PowerScrollVelocity is the
            // other.
            get { return _powerScrollProportional; }
        }

        /// <summary>
        /// Gets the Cycleallseriesforward command.
        /// </summary>
        public static RoutedHrsCommand Cycleallseriesforward
        {
            get { return _cycleallseriesforward; }
        }

        /// <summary>
        /// Gets the Setstageposition command.
        /// </summary>
        public static RoutedHrsCommand Setstageposition
        {
            get { return _setstageposition; }
        }

        /// <summary>
        /// Gets the ActivateDefaultToolByMouse command.
        /// </summary>
        public static RoutedHrsCommand ActivateDefaultToolByMouse
        {
            get { return _activateDefaultToolByMouse; }
        }

        /// <summary>
        /// Gets the ViewportLayout3x3 command.
        /// </summary>
        public static RoutedHrsCommand ViewportLayout3x3
        {
            get { return _viewportLayout3x3; }
        }

        /// <summary>
        /// Gets the PowerScrollVelocity command.
        /// </summary>
        public static RoutedHrsCommand PowerScrollVelocity
        {
            // Returns the second MouseButtonDownClass command.
            get { return _powerScrollVelocity; }
        }

        /// <summary>
        /// Gets the DisplayAllFlaggedImages command.
        /// </summary>
        public static RoutedHrsCommand DisplayAllFlaggedImages
        {
            get { return _displayAllFlaggedImages; }
        }

        /// <summary>
        /// Gets the Deletestage command.
        /// </summary>
        public static RoutedHrsCommand Deletestage
        {
            get { return _deletestage; }
        }

        /// <summary>
        /// Gets the DisplayAllImages command.
        /// </summary>
        public static RoutedHrsCommand DisplayAllImages
        {
            get { return _displayAllImages; }
        }

        /// <summary>
        /// Gets the ChangeImageLayout2 command.
        /// </summary>
        public static RoutedHrsCommand ChangeImageLayout2
        {
            get { return _changeImageLayout2; }
        }

        /// <summary>
        /// Gets the CopyStage command.
        /// </summary>
        public static RoutedHrsCommand CopyStage
        {
            get { return _copyStage; }
        }

        /// <summary>
        /// Gets the ActivateDefaultToolByKey command.
        /// </summary>
        public static RoutedHrsCommand ActivateDefaultToolByKey
        {
            get { return _activateDefaultToolByKey; }
        }

        /// <summary>
        /// Gets the Powerscrollends command.
        /// </summary>
        public static RoutedHrsCommand Powerscrollends
        {
            // Returns the explicit-only power scroll command, not one of the mouse-button ones.
            get { return _powerscrollends; }
        }

        /// <summary>
        /// Gets the DragandDropImageViewports command.
        /// </summary>
        public static RoutedHrsCommand DragandDropImageViewports
        {
            // Returns the only DragAndDropClass command.
            get { return _dragandDropImageViewports; }
        }

        /// <summary>
        /// Gets the ScreenLayout1x1 command.
        /// </summary>
        public static RoutedHrsCommand ScreenLayout1x1
        {
            get { return _screenLayout1x1; }
        }

        /// <summary>
        /// Gets the ScreenLayout2x2 command.
        /// </summary>
        public static RoutedHrsCommand ScreenLayout2x2
        {
            get { return _screenLayout2x2; }
        }

        /// <summary>
        /// Gets the ChangeImageLayout3 command.
        /// </summary>
        public static RoutedHrsCommand ChangeImageLayout3
        {
            get { return _changeImageLayout3; }
        }

        /// <summary>
        /// Gets the Cycleseriesforward command.
        /// </summary>
        public static RoutedHrsCommand Cycleseriesforward
        {
            get { return _cycleseriesforward; }
        }

        /// <summary>
        /// Gets the ViewportLayout2x1 command.
        /// </summary>
        public static RoutedHrsCommand ViewportLayout2x1
        {
            // Last getter; like the others it reads the field that the static initializers filled
            // in.
            get { return _viewportLayout2x1; }
        }
    }
}
