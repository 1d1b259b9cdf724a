/*
 * Holds the MPR-related routed commands as a static class, where each public property simply
 * returns a private static RoutedHrsCommand field. Every field is built by a static initializer
 * from the same six arguments in the same order: a Guid, a command category, a class type, a view
 * type, then two display strings. The getters do no work, so every caller of a property gets the
 * same shared instance for the life of the process. Because all fields are static initializers in
 * one class, reading any one property causes all of them to be constructed together, in textual
 * order, before that first value is returned.
 */
namespace Valvaren.Hrs.Input
{
    using System;

    /// <summary>
    /// Wraps up the commands that control the status of a viewing object (CT MPR).
    /// </summary>
    /// <remarks>
    /// The names of commands and enum values should never be changed, 
    /// as this will break legacy computed presentation steps.
    /// </remarks>
    public static class MprCommands
    {
        /// <summary>
        /// Gets the axial view command.
        /// </summary>
        /// <value>The axial view.</value>
        public static RoutedHrsCommand AxialView
        {
            // Returns the shared instance rather than building a new one, so a handler matched
            // against this property sees the same object that any other caller sees.
            get { return _axialViewCommand; }
        }

        /// <summary>
        /// Gets the coronal view command.
        /// </summary>
        /// <value>The coronal view.</value>
        public static RoutedHrsCommand CoronalView
        {
            // Like AxialView, this returns a field built with CommandCategories.IndexViewport and
            // KeyDownClass, so the three plane-switch commands differ only in Guid and display
            // strings.
            get { return _coronalViewCommand; }
        }

        /// <summary>
        /// Gets the sagittal view command.
        /// </summary>
        /// <value>The sagittal view.</value>
        public static RoutedHrsCommand SagittalView
        {
            // Completes the axial, coronal and sagittal set of view commands, all sharing
            // category, class type and ActiveView as view type.
            get { return _sagittalViewCommand; }
        }

        /// <summary>
        /// Gets the axial new group command.
        /// </summary>
        public static RoutedHrsCommand AxialNewGroup
        {
            // Unlike AxialView, this returns a command created under CommandCategories.Vr rather
            // than IndexViewport, although both use KeyDownClass and ActiveView.
            get { return _axialNewGroupCommand; }
        }

        /// <summary>
        /// Gets the coronal new group command.
        /// </summary>
        public static RoutedHrsCommand CoronalNewGroup
        {
            // Returns the Vr-category coronal counterpart of CoronalView, kept as a separate
            // instance with its own Guid.
            get { return _coronalNewGroupCommand; }
        }

        /// <summary>
        /// Gets the sagittal new group command.
        /// </summary>
        public static RoutedHrsCommand SagittalNewGroup
        {
            // Last of the three new-group commands, all placed in CommandCategories.Vr.
            get { return _sagittalNewGroupCommand; }
        }

        /// <summary>
        /// Gets the mpr range command.
        /// </summary>
        public static RoutedHrsCommand MprRange
        {
            // Of the four range commands, this is the only one created with ExplicitClass;
            // StartMprRange, EndMprRange and ClearMprRange use KeyDownClass.
            get { return _mprRangeCommand; }
        }

        /// <summary>
        /// Gets the start mpr range command.
        /// </summary>
        public static RoutedHrsCommand StartMprRange
        {
            // Paired with EndMprRange; both are KeyDownClass commands in the IndexViewport
            // category.
            get { return _startMprRangeCommand; }
        }

        /// <summary>
        /// Gets the End MPR Range command.
        /// </summary>
        public static RoutedHrsCommand EndMprRange
        {
            // Returns the field whose display strings come from Localized.EndMprRangeText and
            // Localized.EndMprRangeName.
            get { return _endMprRangeCommand; }
        }

        /// <summary>
        /// Gets the clear mpr range command.
        /// </summary>
        public static RoutedHrsCommand ClearMprRange
        {
            // Built the same way as the start and end range commands and differs from them only in
            // Guid and strings.
            get { return _clearMprRangeCommand; }
        }

        /// <summary>
        /// Gets the CaptureView command.
        /// </summary>
        public static RoutedHrsCommand CaptureView
        {
            // Returns a command created with HrsCommandViewType.None instead of an active or
            // focused view, together with ExplicitClass.
            get { return _captureViewCommand; }
        }

        /// <summary>
        /// Gets the reset mpr command.
        /// </summary>
        public static RoutedHrsCommand ResetMpr
        {
            // One of two commands in this class created with MouseButtonUpClass; the other is
            // Triangulate.
            get { return _resetMprCommand; }
        }

        /// <summary>
        /// Gets the MPR 3D view command.
        /// </summary>
        public static RoutedHrsCommand Validate3DMPRCommand
        {
            // Returns _validate3DMPRCommand, which shares both display strings with
            // Execute3DMPRCommand, so the two can be told apart only by instance or Guid, not by
            // text.
            get { return _validate3DMPRCommand; }
        }

        /// <summary>
        /// Gets the Execute 3D MPR command.
        /// </summary>
        public static RoutedHrsCommand Execute3DMPRCommand
        {
            // Created with the same category, class type, view type and localized strings as
            // Validate3DMPRCommand; only the Guid differs.
            get { return _execute3DMPRCommand; }
        }

        /// <summary>
        /// Gets the display original series command.
        /// </summary>
        public static RoutedHrsCommand DisplayOriginalSeries
        {
            // Returns a KeyDownClass command with FocusOrActiveView as view type, unlike its group
            // variant, which uses ExplicitClass and None.
            get { return _displayOriginalSeriesCommand; }
        }

        /// <summary>
        /// Gets the display original series group command.
        /// </summary>
        public static RoutedHrsCommand DisplayOriginalSeriesGroup
        {
            // Shares its display strings with DisplayOriginalSeries but sits in
            // CommandCategories.Miscellaneous with ExplicitClass and no view type.
            get { return _displayOriginalSeriesGroupCommand; }
        }

        /// <summary>
        /// Gets the Toggle Long Crosshair command.
        /// </summary>
        public static RoutedHrsCommand ToggleCrosshairLength
        {
            // Returns _toggleCrosshairLength, one of the Mpr-category commands that uses
            // FocusOrActiveView rather than ActiveView.
            get { return _toggleCrosshairLength; }
        }

        /// <summary>
        /// Used to cancel an Mpr.
        /// </summary>
        public static RoutedHrsCommand CancelMpr
        {
            // Returns a Miscellaneous, ExplicitClass command with HrsCommandViewType.None.
            get { return _cancelMprCommand; }
        }

        /// <summary>
        /// Gets the show save derived image error command.
        /// </summary>
        public static RoutedHrsCommand ShowSaveDerivedImageError
        {
            // Its display strings are plain literals rather than Localized members, so the same
            // text appears whatever localization is in effect.
            get { return _showSaveDerivedImageErrorCommand; }
        }

        /// <summary>
        /// Gets the save derived series command.
        /// </summary>
        public static RoutedHrsCommand SaveDerivedSeries
        {
            // Returns an IndexViewport, KeyDownClass command whose strings come from
            // Localized._saveDerivedSeriesText and _saveDerivedSeriesName.
            get { return _saveDerivedSeriesCommand; }
        }

        /// <summary>
        /// Resets the settings for the current Mpr Series back to the default for that series.
        /// </summary>
        public static RoutedHrsCommand Default
        {
            // The property name and the field name differ here: Default returns
            // _defaultMprCommand, the only command in this class created with
            // HrsCommandClassTypes.None.
            get { return _defaultMprCommand; }
        }

        /// <summary>
        /// Gets the projection mode mip command.
        /// </summary>
        public static RoutedHrsCommand ProjectionModeMip
        {
            // First of three projection-mode commands, all Mpr-category, KeyDownClass and
            // ActiveView, differing only in Guid and strings.
            get { return _projectionModeMip; }
        }

        /// <summary>
        /// Gets the projection mode average IP command.
        /// </summary>
        public static RoutedHrsCommand ProjectionModeAverageIp
        {
            // Same construction as ProjectionModeMip apart from its Guid and localized strings.
            get { return _projectionModeAverageIp; }
        }

        /// <summary>
        /// Gets the projection mode min IP command.
        /// </summary>
        public static RoutedHrsCommand ProjectionModeMinIp
        {
            // Third projection-mode command; CycleIntensityProjection is a separate command built
            // with the same category, class type and view type.
            get { return _projectionModeMinIp; }
        }

        /// <summary>
        /// Gets the command for changing slab thickness.
        /// </summary>
        public static RoutedHrsCommand ChangeSlabThickness
        {
            // Returns _changeSlabThickness, which is created with DragAndDropClass like AlignMpr,
            // not KeyDownClass like the projection modes.
            get { return _changeSlabThickness; }
        }

        /// <summary>
        /// Align MPR to MPR marker set triangle.
        /// </summary>
        public static RoutedHrsCommand Triangulate 
        {
            // Like ResetMpr, this returns a MouseButtonUpClass command, but its view type is
            // ActiveView rather than FocusOrActiveView.
            get { return _triangulateCommand; }
        }

        /// <summary>
        /// Shows a message box contain the saving processing status, and also waits for
        /// user input to close.
        /// </summary>
        public static RoutedHrsCommand ShowDeriveSeriesProgressWindow
        {
            // Shares the literal text "DerivedSeriesInProgress" with
            // CloseDeriveSeriesProgressWindow, so the open and close commands differ only by
            // instance and Guid.
            get { return _showDeriveSeriesProgressWindowCommand; }
        }

        /// <summary>
        /// Closes the save progress window.
        /// </summary>
        public static RoutedHrsCommand CloseDeriveSeriesProgressWindow
        {
            // Returns a field built with exactly the same arguments as the show-progress command
            // apart from its Guid.
            get { return _closeDeriveSeriesProgressWindowCommand; }
        }

        /// <summary>
        /// Breaks HRS coordination.
        /// </summary>
        public static RoutedHrsCommand BreakHrsCoordination
        {
            // Unlike every other property here, this returns a command whose Guid is produced by
            // Guid.NewGuid() when the static fields are initialized, so its value changes from one
            // process run to the next.
            get { return _breakHrsCoordination; }
        }

        /// <summary>
        /// Gets the show derived series update command.
        /// Shows the status message if derived series is currently saving.
        /// </summary>
        public static RoutedHrsCommand ShowSaveDerivedSeriesStatus
        {
            // The property name differs from the field it returns,
            // _showSaveDerivedSeriesUpdateCommand.
            get { return _showSaveDerivedSeriesUpdateCommand; }
        }

        /// <summary>
        /// Gets the CycleIntensityProjection command.
        /// </summary>
        public static RoutedHrsCommand CycleIntensityProjection
        {
            // Returns an Mpr-category KeyDownClass command kept separate from the three fixed
            // projection-mode commands.
            get { return _cycleIntensityProjection; }
        }

        /// <summary>
        /// Gets the align MPR command.
        /// </summary>
        public static RoutedHrsCommand AlignMpr
        {
            // Returns the first field in the private region; static initializers run in textual
            // order, so it is created before all the others.
            get { return _alignMpr; }
        }

        #region Private Members
        /// <summary>
        /// DragAndDropClass with ActiveView; the Guid literal is fixed, so the identity stays the
        /// same across runs.
        /// </summary>
        private static RoutedHrsCommand _alignMpr = new RoutedHrsCommand(
                                                       new Guid("{A250F45A-9FF3-4ad8-9FD1-8A1B40654860}"),
                                                       CommandCategories.Mpr,
                                                       HrsCommandClassTypes.DragAndDropClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._alignMPRName,
                                                       Localized._alignMPRText);

        /// <summary>
        /// Same category, class type and view type as _alignMpr, so these two form the
        /// drag-and-drop group in this class.
        /// </summary>
        private static RoutedHrsCommand _changeSlabThickness = new RoutedHrsCommand(
                                                       new Guid("{3900A044-4354-4bb4-BE37-0323D44CDC29}"),
                                                       CommandCategories.Mpr,
                                                       HrsCommandClassTypes.DragAndDropClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._changeSlabThicknessText,
                                                       Localized._changeSlabThicknessName);

        /// <summary>
        /// The three projection-mode fields that start here share every argument except the Guid
        /// and the two Localized strings.
        /// </summary>
        private static RoutedHrsCommand _projectionModeMip = new RoutedHrsCommand(
                                                       new Guid("{2589F30C-5A42-4f95-B7EB-8CB1CD702310}"),
                                                       CommandCategories.Mpr,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._projectionModeMipText,
                                                       Localized._projectionModeMipName);

        private static RoutedHrsCommand _projectionModeAverageIp = new RoutedHrsCommand(
                                                       new Guid("{5FC81274-5372-4ea5-9337-15AF755DCBB9}"),
                                                       CommandCategories.Mpr,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._projectionModeAverageIpText,
                                                       Localized._projectionModeAverageIpName);

        /// <summary>
        /// Ends the projection-mode group; the Guid literals use mixed letter case, which Guid
        /// parsing accepts.
        /// </summary>
        private static RoutedHrsCommand _projectionModeMinIp = new RoutedHrsCommand(
                                                       new Guid("{B5C7A968-F734-4edc-8F79-D51D364543B7}"),
                                                       CommandCategories.Mpr,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._projectionModeMinIpText,
                                                       Localized._projectionModeMinIpName);

        /// <summary>
        /// The plane-switch fields use IndexViewport, while the new-group fields further down use
        /// Vr with otherwise identical class and view types.
        /// </summary>
        private static RoutedHrsCommand _axialViewCommand = new RoutedHrsCommand(
                                                       new Guid("{fdbb688a-d25f-4f64-8fed-8da544053272}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._switchtoAxialViewText,
                                                       Localized._switchtoAxialViewName);

        private static RoutedHrsCommand _coronalViewCommand = new RoutedHrsCommand(
                                                       new Guid("{74e8b454-cada-4227-9db1-c172977ebeef}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._switchtoCoronalViewText,
                                                       Localized._switchtoCoronalViewName);

        private static RoutedHrsCommand _sagittalViewCommand = new RoutedHrsCommand(
                                                       new Guid("{7759da9e-fee3-4bc0-9ff6-fde99f4ea766}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._switchtoSagittalViewText,
                                                       Localized._switchtoSagittalViewName);

        /// <summary>
        /// Starts the new-group fields, which differ from the view fields above in category and in
        /// their Localized string members.
        /// </summary>
        private static RoutedHrsCommand _axialNewGroupCommand = new RoutedHrsCommand(
                                                       new Guid("{b9809300-54a7-4abf-95cc-1764531d151e}"),
                                                       CommandCategories.Vr,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._switchtoAxialNewGroupText,
                                                       Localized._switchtoAxialNewGroupName);

        private static RoutedHrsCommand _coronalNewGroupCommand = new RoutedHrsCommand(
                                                       new Guid("{8d90a799-3605-4dc9-b947-2030d5173731}"),
                                                       CommandCategories.Vr,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._switchtoCoronalNewGroupText,
                                                       Localized._switchtoCoronalNewGroupName);

        private static RoutedHrsCommand _sagittalNewGroupCommand = new RoutedHrsCommand(
                                                       new Guid("{25cb8d7e-301c-4e92-b4fd-522b83454a8c}"),
                                                       CommandCategories.Vr,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._switchtoSagittalNewGroupText,
                                                       Localized._switchtoSagittalNewGroupName);

        /// <summary>
        /// Created with ExplicitClass, unlike the start, end and clear range fields that follow,
        /// which use KeyDownClass.
        /// </summary>
        private static RoutedHrsCommand _mprRangeCommand = new RoutedHrsCommand(new Guid("{61DB3425-1174-4195-B59A-0B486DFD0DBF}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized.MprRangeMarkersText,
                                                       Localized.MprRangeMarkersName);

        private static RoutedHrsCommand _startMprRangeCommand = new RoutedHrsCommand(new Guid("{73F0978C-A046-4fcd-A5CE-636414FCD0CF}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized.StartMprRangeText,
                                                       Localized.StartMprRangeName);

        private static RoutedHrsCommand _endMprRangeCommand = new RoutedHrsCommand(new Guid("{79EE7426-E6B9-40b6-B11E-D81ECA79F2AA}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized.EndMprRangeText,
                                                       Localized.EndMprRangeName);

        private static RoutedHrsCommand _clearMprRangeCommand = new RoutedHrsCommand(new Guid("{0FD31AE6-1F7B-4766-8BBE-44BE87046872}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized.ClearMprRangeText,
                                                       Localized.ClearMprRangeName);

        /// <summary>
        /// One of several fields using HrsCommandViewType.None; the others are the 3D MPR pair, the
        /// original-series group field and the Miscellaneous explicit commands.
        /// </summary>
        private static RoutedHrsCommand _captureViewCommand = new RoutedHrsCommand(new Guid("{B3F6AF56-DA65-42db-B70D-78CC9A652D16}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       Localized._captureViewCommandText,
                                                       Localized._captureViewCommandName);

        /// <summary>
        /// Its continuation lines are indented one column further than the other fields, which has
        /// no effect on the code.
        /// </summary>
        private static RoutedHrsCommand _resetMprCommand = new RoutedHrsCommand(new Guid("{A57681DF-A17B-43b4-8A8A-C810B76AE8FE}"),
                                                        CommandCategories.Mpr,
                                                        HrsCommandClassTypes.MouseButtonUpClass,
                                                        HrsCommandViewType.FocusOrActiveView,
                                                        Localized._resetMprCommandText,
                                                        Localized._resetMprCommandName);

        /// <summary>
        /// Declared before _validate3DMPRCommand and created with identical arguments apart from
        /// the Guid, including the _showMPRMenuCommand strings.
        /// </summary>
        private static RoutedHrsCommand _execute3DMPRCommand = new RoutedHrsCommand(new Guid("{D9544909-54B2-4CBC-B8E2-7707F33A3DB2}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       Localized._showMPRMenuCommandText,
                                                       Localized._showMPRMenuCommandName);

        private static RoutedHrsCommand _validate3DMPRCommand = new RoutedHrsCommand(new Guid("{3C76C8BE-AE43-4ECB-A9FF-7790669FDF59}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       Localized._showMPRMenuCommandText,
                                                       Localized._showMPRMenuCommandName);

        /// <summary>
        /// The single-series field uses KeyDownClass and FocusOrActiveView; the group field below
        /// reuses its strings with ExplicitClass and None.
        /// </summary>
        private static RoutedHrsCommand _displayOriginalSeriesCommand = new RoutedHrsCommand(new Guid("{68C247F3-DB8A-4bc6-AE77-EAF5E0828082}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.FocusOrActiveView,
                                                       Localized._displayOriginalSeriesCommandText,
                                                       Localized._displayOriginalSeriesCommandName);

        private static RoutedHrsCommand _displayOriginalSeriesGroupCommand = new RoutedHrsCommand(new Guid("{97970AF9-EB2A-4fe2-90A1-6231FE7F04C2}"),
                                                       CommandCategories.Miscellaneous,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       Localized._displayOriginalSeriesCommandText,
                                                       Localized._displayOriginalSeriesCommandName);

        private static RoutedHrsCommand _toggleCrosshairLength = new RoutedHrsCommand(new Guid("{BC7D2A2A-BF34-43eb-B2A1-423F5BA9C065}"),
                                                       CommandCategories.Mpr,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.FocusOrActiveView,
                                                       Localized._toggleCrosshairLengthCommandText,
                                                       Localized._toggleCrosshairLengthCommandName);

        private static RoutedHrsCommand _cancelMprCommand = new RoutedHrsCommand(new Guid("{07F1B273-5939-4c20-BA5F-84ED3938467C}"),
                                                       CommandCategories.Miscellaneous,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       Localized._cancelMprText,
                                                       Localized._cancelMprName);

        /// <summary>
        /// The only field passing HrsCommandClassTypes.None as class type; its view type is still
        /// ActiveView.
        /// </summary>
        private static RoutedHrsCommand _defaultMprCommand = new RoutedHrsCommand(new Guid("{D3758D15-66E1-42b9-8FDC-2C634834695F}"),
                                                       CommandCategories.Miscellaneous,
                                                       HrsCommandClassTypes.None,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized.DefaultMprCommandText,
                                                       Localized.DefaultMprCommandName);

        /// <summary>
        /// The display strings are identical literals, not Localized lookups, as with the
        /// progress-window and coordination fields.
        /// </summary>
        private static RoutedHrsCommand _showSaveDerivedImageErrorCommand = new RoutedHrsCommand(new Guid("{263F44F2-E8D5-4da4-A09E-23059EFE2B4B}"),
                                                       CommandCategories.Miscellaneous,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       "SaveDerivedImageError",
                                                       "SaveDerivedImageError");

        private static RoutedHrsCommand _saveDerivedSeriesCommand = new RoutedHrsCommand(
                                                       new Guid("{0EAFEA17-5809-40e7-BA45-B4F812DCAED4}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._saveDerivedSeriesText,
                                                       Localized._saveDerivedSeriesName);

        private static RoutedHrsCommand _triangulateCommand = new RoutedHrsCommand(
                                                       new Guid("{0F528EE0-E01C-4be1-BC04-EBA2C7337FF9}"),
                                                       CommandCategories.Mpr,
                                                       HrsCommandClassTypes.MouseButtonUpClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._triangulateText,
                                                       Localized._triangulateName);

        /// <summary>
        /// The show and close progress fields pass the same literal text, so any code that
        /// distinguishes them has to use the instance or Guid.
        /// </summary>
        private static RoutedHrsCommand _showDeriveSeriesProgressWindowCommand = new RoutedHrsCommand(
                                                       new Guid("{E842CF09-D004-4285-8966-463811646141}"),
                                                       CommandCategories.Miscellaneous,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       "DerivedSeriesInProgress",
                                                       "DerivedSeriesInProgress");

        private static RoutedHrsCommand _closeDeriveSeriesProgressWindowCommand = new RoutedHrsCommand(
                                                       new Guid("{CFB593A0-5DDB-4278-BB13-7EC22BBBF974}"),
                                                       CommandCategories.Miscellaneous,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       "DerivedSeriesInProgress",
                                                       "DerivedSeriesInProgress");

        /// <summary>
        /// Guid.NewGuid() runs once, during static initialization, so within one process this
        /// command keeps a single Guid, but a new one is produced on every run.
        /// </summary>
        private static RoutedHrsCommand _breakHrsCoordination = new RoutedHrsCommand(
                                                       Guid.NewGuid(),
                                                       CommandCategories.Miscellaneous,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       "BreakHrsCoordination",
                                                       "BreakHrsCoordination");

        /// <summary>
        /// Backs the ShowSaveDerivedSeriesStatus property despite the different field name.
        /// </summary>
        private static RoutedHrsCommand _showSaveDerivedSeriesUpdateCommand = new RoutedHrsCommand(
                                                       new Guid("{03A26E2C-F988-4816-874E-0D5CEB7BBD1D}"),
                                                       CommandCategories.IndexViewport,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized._showSaveDerivedSeriesStatusText,
                                                       Localized._showSaveDerivedSeriesStatusName);

        /// <summary>
        /// Last field in textual order, so it is the last one constructed when the class's static
        /// fields are initialized.
        /// </summary>
        private static RoutedHrsCommand _cycleIntensityProjection = new RoutedHrsCommand(
                                                       new Guid("{5A01B6C2-FC3D-4fef-AEE2-488886D19679}"),
                                                       CommandCategories.Mpr,
                                                       HrsCommandClassTypes.KeyDownClass,
                                                       HrsCommandViewType.ActiveView,
                                                       Localized.CycleIntensityProjectionModeText,
                                                       Localized.CycleIntensityProjectionModeName);
        #endregion
    }
}
