/*
 * Defines the index viewport's routed commands as shared static instances. Each private static
 * field is built once by a field initializer, which passes a Guid parsed from a string literal, a
 * command category, class-type flags, a view type, and two localized values. A matching public
 * get-only property returns that same instance. Static field initializers run in textual order
 * when the class is first used, so no property can reach an unbuilt field. Most entries are
 * ExplicitClass with view type None; the Mode*, Speed* and PlayStoptoggle entries use KeyDownClass
 * with FocusView, PlayAllStopAlltoggle uses AllViews, and ActivateDisplayProtocolEditor alone is
 * Miscellaneous.
 */
using System; 

namespace Valvaren.Hrs.Input 
{
    /// <summary>
    /// A collection of all commands available in the index viewport
    /// </summary>
    [Unmanaged]
    public static class IndexViewportCommands
    {


        /// <summary>
        /// Returns the object created by the _activateSaveDisplayProtocolAsDialog initializer.
        /// Because the getter only reads the field, every call yields the same reference, so
        /// callers can compare commands by identity.
        /// </summary>
        public static RoutedHrsCommand ActivateSaveDisplayProtocolAsDialog
        {
            get
            {
                // The field is assigned when the class is initialized, before this read can run,
                // so the getter does no lazy creation and needs no null check.
                return _activateSaveDisplayProtocolAsDialog;
            }
        }

        /// <summary>
        /// Returns the shared command for saving for the current stage. Its "silently" counterpart,
        /// SaveDisplayProtocolforcurrentstagesilently, is a separate object with its own Guid and
        /// localized values.
        /// </summary>
        public static RoutedHrsCommand SaveDisplayProtocolforcurrentstage
        {
            get
            {
                return _saveDisplayProtocolforcurrentstage;
            }
        }

        /// <summary>
        /// Returns _cineMode. This command and CineMode1 are two distinct instances with different
        /// Guids and resources, even though their configuration is otherwise the same.
        /// </summary>
        public static RoutedHrsCommand CineMode
        {
            get
            {
                return _cineMode;
            }

        }

        /// <summary>
        /// Returns one of two ActivateDisplayProtocolEditor* variants that share the
        /// ExplicitClass/None configuration. The other,
        /// ActivateDisplayProtocolEditorActivateSeriesPlacement, is a separate instance.
        /// </summary>
        public static RoutedHrsCommand ActivateDisplayProtocolEditorActivateSeriesAppearance
        {
            get
            {
                return _activateDisplayProtocolEditorActivateSeriesAppearance;
            }
        }

        /// <summary>
        /// Returns the brightness-toggle command. Its field reads the Localized members whose names
        /// end in 1Text and 1Name.
        /// </summary>
        public static RoutedHrsCommand Togglebrightnessofallauxiliarymonitors
        {
            get
            {
                return _togglebrightnessofallauxiliarymonitors;
            }
        }

        /// <summary>
        /// Returns _standardMode. Unlike ModeLoop, Modewave and Moderunonce, this one is
        /// ExplicitClass with view type None rather than KeyDownClass with FocusView.
        /// </summary>
        public static RoutedHrsCommand StandardMode
        {
            get
            {
                return _standardMode;
            }

        }

        /// <summary>
        /// Returns the one command in this class whose category is Miscellaneous and whose class
        /// type combines two flags; see its field initializer.
        /// </summary>
        public static RoutedHrsCommand ActivateDisplayProtocolEditor
        {
            get
            {
                return _activateDisplayProtocolEditor;
            }

        }

        /// <summary>
        /// Add, Delete, Edit, ModifyDP, ModifyDPForFillScreen, SelectViewport and UnselectViewport
        /// for the display protocol editor are each separate ExplicitClass instances with view type
        /// None.
        /// </summary>
        public static RoutedHrsCommand DisplayProtocolEditorAdd
        {
            get
            {
                return _displayProtocolEditorAdd;
            }
        }

        /// <summary>
        /// Returns a KeyDownClass command scoped to FocusView. PlayAllStopAlltoggle is the related
        /// command scoped to AllViews.
        /// </summary>
        public static RoutedHrsCommand PlayStoptoggle
        {
            get
            {
                return _playStoptoggle;
            }
        }

        /// <summary>
        /// CloseDisplayProtocolEditor and CloseDisplayProtocolEditorRevert are two separate
        /// commands, each with its own Guid and localized values.
        /// </summary>
        public static RoutedHrsCommand CloseDisplayProtocolEditor
        {
            get
            {
                return _closeDisplayProtocolEditor;
            }
        }

        public static RoutedHrsCommand CloseDisplayProtocolFamilyDialog
        {
            get
            {
                return _closeDisplayProtocolFamilyDialog;
            }
        }

        /// <summary>
        /// Moderunonce, Modewave and ModeLoop all share the KeyDownClass/FocusView configuration
        /// and differ only in Guid and localized values.
        /// </summary>
        public static RoutedHrsCommand Moderunonce
        {
            get
            {
                return _moderunonce;
            }
        }

        public static RoutedHrsCommand DisplayProtocolEditorDelete
        {
            get
            {
                return _displayProtocolEditorDelete;
            }
        }

        /// <summary>
        /// The fill-screen variant is a separate command from DisplayProtocolEditorModifyDP, built
        /// with the same class type and view type.
        /// </summary>
        public static RoutedHrsCommand DisplayProtocolEditorModifyDPForFillScreen
        {
            get
            {
                return _displayProtocolEditorModifyDPForFillScreen;
            }
        }

        /// <summary>
        /// HideDisplayProtocolPreferencePanel and ShowDisplayProtocolPreferencePanel are two
        /// separate instances, not one toggle.
        /// </summary>
        public static RoutedHrsCommand HideDisplayProtocolPreferencePanel
        {
            get
            {
                return _hideDisplayProtocolPreferencePanel;
            }
        }


        /// <summary>
        /// Speedincrease and Speeddecrease, along with the fixed-rate Speedquarter, Speedhalf and
        /// Speedfull, are all KeyDownClass commands scoped to FocusView.
        /// </summary>
        public static RoutedHrsCommand Speedincrease
        {
            get
            {
                return _speedincrease;
            }
        }

        public static RoutedHrsCommand Speedquarter
        {
            get
            {
                return _speedquarter;
            }
        }

        /// <summary>
        /// The all-stages save has a silent counterpart, SaveDisplayProtocolforallstagessilently,
        /// which is built with the same arguments apart from its Guid and localized values.
        /// </summary>
        public static RoutedHrsCommand SaveDisplayProtocolforallstages
        {
            get
            {
                return _saveDisplayProtocolforallstages;
            }
        }

        public static RoutedHrsCommand ActivateDisplayProtocolEditorActivateSeriesPlacement
        {
            get
            {
                return _activateDisplayProtocolEditorActivateSeriesPlacement;
            }
        }

        /// <summary>
        /// Despite the mouse wording in its name, this command is built with ExplicitClass and not
        /// MouseButtonUpClass. Go by the initializer's flags, not the name, when working out which
        /// input class it carries.
        /// </summary>
        public static RoutedHrsCommand LeftMouseClickonSequenceViewport
        {
            get
            {
                return _leftMouseClickonSequenceViewport;
            }
        }

        public static RoutedHrsCommand CancelApplyDisplayProtocol
        {
            get
            {
                return _cancelApplyDisplayProtocol;
            }
        }

        /// <summary>
        /// Returns _manuallySelectDisplayProtocol, an ExplicitClass command with view type None
        /// like most entries here.
        /// </summary>
        public static RoutedHrsCommand ManuallySelectDisplayProtocol
        {
            get
            {
                return _manuallySelectDisplayProtocol;
            }
        }

        /// <summary>
        /// HideAutoDimpreferencepanel and DisplayAutoDimpreferencepanel are separate commands, each
        /// built with ExplicitClass and view type None.
        /// </summary>
        public static RoutedHrsCommand HideAutoDimpreferencepanel
        {
            get
            {
                return _hideAutoDimpreferencepanel;
            }
        }

        public static RoutedHrsCommand DisplayProtocolEditorUnselectViewport
        {
            get
            {
                return _displayProtocolEditorUnselectViewport;
            }
			
        }

        /// <summary>
        /// The general and RefStudies family-dialog activators are two distinct commands.
        /// CloseDisplayProtocolFamilyDialog is a third, separate instance.
        /// </summary>
        public static RoutedHrsCommand ActivateGeneralDisplayProtocolFamilyDialog
        {
            get
            {
                return _activateGeneralDisplayProtocolFamilyDialog;
            }
        }

        public static RoutedHrsCommand RefreshDisplayProtocolafterapplyingaPreset
        {
            get
            {
                return _refreshDisplayProtocolafterapplyingaPreset;
            }
        }

        /// <summary>
        /// Illuminateallauxiliarymonitors, Togglebrightnessofallauxiliarymonitors and
        /// Resetbrightnessstate are three independent instances with the same ExplicitClass/None
        /// configuration.
        /// </summary>
        public static RoutedHrsCommand Illuminateallauxiliarymonitors
        {
            get
            {
                return _illuminateallauxiliarymonitors;
            }
        }

        public static RoutedHrsCommand DisplayAutoDimpreferencepanel
        {
            get
            {
                return _displayAutoDimpreferencepanel;
            }
        }

        public static RoutedHrsCommand DisplayProtocolEditorModifyDP
        {
            get
            {
                return _displayProtocolEditorModifyDP;
            }
        }

        public static RoutedHrsCommand SaveDisplayProtocolAs
        {
            get
            {
                return _saveDisplayProtocolAs;
            }
        }

        public static RoutedHrsCommand UpdateDisplayProtocol
        {
            get
            {
                return _updateDisplayProtocol;
            }
        }

        /// <summary>
        /// Returns _popupDPhaschangeddialog; the getter keeps that field's spelling in its own
        /// name.
        /// </summary>
        public static RoutedHrsCommand PopupDPhaschangeddialog
        {
            get
            {
                return _popupDPhaschangeddialog;
            }
        }

        public static RoutedHrsCommand Modewave
        {
            get
            {
                return _modewave;
            }
        }

        public static RoutedHrsCommand DisplayProtocolEditorSelectViewport
        {
            get
            {
                return _displayProtocolEditorSelectViewport;
            }
        }

        /// <summary>
        /// CineMode1 is a separate object from CineMode, reached through its own field _cineMode1.
        /// </summary>
        public static RoutedHrsCommand CineMode1
        {
            get
            {
                return _cineMode1;
            }

        }

        public static RoutedHrsCommand Speeddecrease
        {
            get
            {
                return _speeddecrease;
            }
        }

        public static RoutedHrsCommand SaveDisplayProtocolFamilyProperties
        {
            get
            {
                return _saveDisplayProtocolFamilyProperties;
            }
        }

        public static RoutedHrsCommand DisplayProtocolEditorEdit
        {
            get
            {
                return _displayProtocolEditorEdit;
            }
        }

        public static RoutedHrsCommand ModeLoop
        {
            get
            {
                return _modeLoop;
            }
        }

        /// <summary>
        /// Returns the only KeyDownClass command here scoped to AllViews; every other KeyDownClass
        /// entry uses FocusView.
        /// </summary>
        public static RoutedHrsCommand PlayAllStopAlltoggle
        {
            get
            {
                return _playAllStopAlltoggle;
            }
        }

        public static RoutedHrsCommand Resetbrightnessstate
        {
            get
            {
                return _resetbrightnessstate;
            }
        }

        public static RoutedHrsCommand ShowDisplayProtocolPreferencePanel
        {
            get
            {
                return _showDisplayProtocolPreferencePanel;
            }
        }

        /// <summary>
        /// Returns _setAutoOpenRefValue, which, like every ExplicitClass entry in this class, is
        /// built with view type None.
        /// </summary>
        public static RoutedHrsCommand SetAutoOpenRefValue
        {
            get
            {
                return _setAutoOpenRefValue;
            }
        }

        /// <summary>
        /// Returns _associateUserAARwithDPF; the getter keeps that field's spelling in its own
        /// name.
        /// </summary>
        public static RoutedHrsCommand AssociateUserAARwithDPF
        {
            get
            {
                return _associateUserAARwithDPF;
            }
        }

        public static RoutedHrsCommand Speedfull
        {
            get
            {
                return _speedfull;
            }
        }

        public static RoutedHrsCommand ActivateRefStudiesDisplayProtocolFamilyDialog
        {
            get
            {
                return _activateRefStudiesDisplayProtocolFamilyDialog;
            }
        }

        /// <summary>
        /// Returns the silent all-stages save, a separate instance from
        /// SaveDisplayProtocolforallstages.
        /// </summary>
        public static RoutedHrsCommand SaveDisplayProtocolforallstagessilently
        {
            get
            {
                return _saveDisplayProtocolforallstagessilently;
            }
        }

        public static RoutedHrsCommand CloseDisplayProtocolEditorRevert
        {
            get
            {
                return _closeDisplayProtocolEditorRevert;
            }
        }

        /// <summary>
        /// Returns the silent current-stage save, a separate instance from
        /// SaveDisplayProtocolforcurrentstage.
        /// </summary>
        public static RoutedHrsCommand SaveDisplayProtocolforcurrentstagesilently
        {
            get
            {
                return _saveDisplayProtocolforcurrentstagesilently;
            }
        }

        /// <summary>
        /// Speedhalf belongs with Speedquarter and Speedfull; all three are KeyDownClass commands
        /// with FocusView.
        /// </summary>
        public static RoutedHrsCommand Speedhalf
        {
            get
            {
                return _speedhalf;
            }
        }

        /// <summary>
        /// new Guid(string) parses the literal while the class is being initialized. A malformed
        /// literal throws FormatException at that point, and the runtime reports it as
        /// TypeInitializationException on first use of any member of this class, not only this one.
        /// </summary>
        private static RoutedHrsCommand _activateSaveDisplayProtocolAsDialog = new RoutedHrsCommand(new Guid("2fdc8000-cae7-4042-af59-733f0224ea9c"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._activateSaveDisplayProtocolAsDialogText, Localized._activateSaveDisplayProtocolAsDialogName);

        /// <summary>
        /// Every initializer passes its arguments in one order: Guid, category, class-type flags,
        /// view type, then the ...Text member before the ...Name member. Keep that order when
        /// adding entries.
        /// </summary>
        private static RoutedHrsCommand _saveDisplayProtocolforcurrentstage = new RoutedHrsCommand(new Guid("01377202-7b65-429a-a2ca-52a8c405255d"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._saveDisplayProtocolforcurrentstageText, Localized._saveDisplayProtocolforcurrentstageName);

        /// <summary>
        /// Built with the same category, class type and view type as _cineMode1 but with its own
        /// Guid and localized values, so the two stay distinct commands.
        /// </summary>
        private static RoutedHrsCommand _cineMode = new RoutedHrsCommand(new Guid("03b6f90c-74dc-4dc6-8a6b-4b1efca33beb"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._cineModeText, Localized._cineModeName);

        /// <summary>
        /// Same configuration as _activateDisplayProtocolEditorActivateSeriesPlacement. Only the
        /// Guid and the localized Text and Name values tell them apart.
        /// </summary>
        private static RoutedHrsCommand _activateDisplayProtocolEditorActivateSeriesAppearance = new RoutedHrsCommand(new Guid("d344df10-11ef-4a5c-ab7c-9dc2caeb5bac"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._activateDisplayProtocolEditorActivateSeriesAppearanceText, Localized._activateDisplayProtocolEditorActivateSeriesAppearanceName);

        /// <summary>
        /// Takes its localized values from _togglebrightnessofallauxiliarymonitors1Text and
        /// _togglebrightnessofallauxiliarymonitors1Name, so a rename of those Localized members
        /// must be matched here.
        /// </summary>
        private static RoutedHrsCommand _togglebrightnessofallauxiliarymonitors = new RoutedHrsCommand(new Guid("053ad312-a877-4c97-84cf-127820fa2b34"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._togglebrightnessofallauxiliarymonitors1Text, Localized._togglebrightnessofallauxiliarymonitors1Name);

        private static RoutedHrsCommand _standardMode = new RoutedHrsCommand(new Guid("51d67a20-7a7c-4f46-b6b4-f6230d49b09b"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._standardModeText, Localized._standardModeName);

        /// <summary>
        /// The only entry filed under CommandCategories.Miscellaneous. Its class-type argument ORs
        /// KeyDownClass with MouseButtonUpClass, so the single value carries both flags, while the
        /// view type stays None.
        /// </summary>
        private static RoutedHrsCommand _activateDisplayProtocolEditor = new RoutedHrsCommand(new Guid("81cba620-5d3e-4d11-b5bf-39ef31efc3e6"),
                       CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass,
                       HrsCommandViewType.None, Localized._activateDisplayProtocolEditorText, Localized._activateDisplayProtocolEditorName);

        private static RoutedHrsCommand _displayProtocolEditorAdd = new RoutedHrsCommand(new Guid("020cbb21-b35f-4927-a476-4a549bf76a91"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._displayProtocolEditorAddText, Localized._displayProtocolEditorAddName);

        /// <summary>
        /// KeyDownClass paired with FocusView. This pairing recurs for the mode and speed entries
        /// below, while _playAllStopAlltoggle pairs KeyDownClass with AllViews.
        /// </summary>
        private static RoutedHrsCommand _playStoptoggle = new RoutedHrsCommand(new Guid("f25e6941-6bb3-4554-8b9f-5f4228b6238e"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                       HrsCommandViewType.FocusView, Localized._playStoptoggleText, Localized._playStoptoggleName);

        private static RoutedHrsCommand _closeDisplayProtocolEditor = new RoutedHrsCommand(new Guid("92d60742-ff86-43e1-aa9d-2d08da86b75c"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._closeDisplayProtocolEditorText, Localized._closeDisplayProtocolEditorName);

        private static RoutedHrsCommand _closeDisplayProtocolFamilyDialog = new RoutedHrsCommand(new Guid("e6daa442-5a79-4e59-9d6d-c5cb4bccf13d"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._closeDisplayProtocolFamilyDialogText, Localized._closeDisplayProtocolFamilyDialogName);

        /// <summary>
        /// Same KeyDownClass/FocusView pairing as _modewave and _modeLoop.
        /// </summary>
        private static RoutedHrsCommand _moderunonce = new RoutedHrsCommand(new Guid("ae684a43-1517-47b6-a571-22e6f067ee17"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                       HrsCommandViewType.FocusView, Localized._moderunonceText, Localized._moderunonceName);

        private static RoutedHrsCommand _displayProtocolEditorDelete = new RoutedHrsCommand(new Guid("36fab846-3603-48a4-8fcd-966f3978e9e5"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._displayProtocolEditorDeleteText, Localized._displayProtocolEditorDeleteName);

        private static RoutedHrsCommand _displayProtocolEditorModifyDPForFillScreen = new RoutedHrsCommand(new Guid("c31c0e4a-48ad-4f95-8c74-b66b8ba699d6"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._displayProtocolEditorModifyDPForFillScreenText, Localized._displayProtocolEditorModifyDPForFillScreenName);

        private static RoutedHrsCommand _hideDisplayProtocolPreferencePanel = new RoutedHrsCommand(new Guid("c6e2b64d-3116-43ed-90d2-1f4e2d92a204"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._hideDisplayProtocolPreferencePanelText, Localized._hideDisplayProtocolPreferencePanelName);


        /// <summary>
        /// First of the speed entries. _speedincrease, _speedquarter, _speeddecrease, _speedfull
        /// and _speedhalf all pass KeyDownClass with FocusView.
        /// </summary>
        private static RoutedHrsCommand _speedincrease = new RoutedHrsCommand(new Guid("d797bb4e-c017-4404-8f64-d2d6e4a8ff82"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                       HrsCommandViewType.FocusView, Localized._speedincreaseText, Localized._speedincreaseName);

        private static RoutedHrsCommand _speedquarter = new RoutedHrsCommand(new Guid("9fffca59-3b68-48a4-b5f5-e10a75bda0fa"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                       HrsCommandViewType.FocusView, Localized._speedquarterText, Localized._speedquarterName);

        /// <summary>
        /// Non-silent all-stages save. _saveDisplayProtocolforallstagessilently is built with
        /// identical category, class type and view type.
        /// </summary>
        private static RoutedHrsCommand _saveDisplayProtocolforallstages = new RoutedHrsCommand(new Guid("0c53dd5a-5f1b-47d7-b782-f886defa5fb8"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._saveDisplayProtocolforallstagesText, Localized._saveDisplayProtocolforallstagesName);

        private static RoutedHrsCommand _activateDisplayProtocolEditorActivateSeriesPlacement = new RoutedHrsCommand(new Guid("225c225c-bda3-4e45-abe4-c28ea008d264"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._activateDisplayProtocolEditorActivateSeriesPlacementText, Localized._activateDisplayProtocolEditorActivateSeriesPlacementName);

        /// <summary>
        /// Passes ExplicitClass and view type None like most entries, even though its name refers
        /// to a mouse click.
        /// </summary>
        private static RoutedHrsCommand _leftMouseClickonSequenceViewport = new RoutedHrsCommand(new Guid("e87daf5c-9223-4d7b-a1bb-076b0110509a"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._leftMouseClickonSequenceViewportText, Localized._leftMouseClickonSequenceViewportName);

        private static RoutedHrsCommand _cancelApplyDisplayProtocol = new RoutedHrsCommand(new Guid("41a97d5f-99f6-4b43-97c9-32961e8f6f28"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._cancelApplyDisplayProtocolText, Localized._cancelApplyDisplayProtocolName);

        private static RoutedHrsCommand _manuallySelectDisplayProtocol = new RoutedHrsCommand(new Guid("28df9862-697a-4a0d-bafb-660f2b53ee1e"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._manuallySelectDisplayProtocolText, Localized._manuallySelectDisplayProtocolName);

        private static RoutedHrsCommand _hideAutoDimpreferencepanel = new RoutedHrsCommand(new Guid("d413616d-21e4-4cea-b4ce-dada689349d7"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._hideAutoDimpreferencepanelText, Localized._hideAutoDimpreferencepanelName);

        private static RoutedHrsCommand _displayProtocolEditorUnselectViewport = new RoutedHrsCommand(new Guid("99e70672-f131-4a31-ac1b-f500d83452b2"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._displayProtocolEditorUnselectViewportText, Localized._displayProtocolEditorUnselectViewportName);

        private static RoutedHrsCommand _activateGeneralDisplayProtocolFamilyDialog = new RoutedHrsCommand(new Guid("456ef87a-47d7-4c4c-beaa-80cdaedcbf06"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._activateGeneralDisplayProtocolFamilyDialogText, Localized._activateGeneralDisplayProtocolFamilyDialogName);


        /// <summary>
        /// Same ExplicitClass/None configuration as its neighbours; only the Guid and the localized
        /// values identify it.
        /// </summary>
        private static RoutedHrsCommand _refreshDisplayProtocolafterapplyingaPreset = new RoutedHrsCommand(new Guid("086c687c-8ddc-4dfc-87f9-d8c15de2e99e"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._refreshDisplayProtocolafterapplyingaPresetText, Localized._refreshDisplayProtocolafterapplyingaPresetName);

        private static RoutedHrsCommand _illuminateallauxiliarymonitors = new RoutedHrsCommand(new Guid("54281a80-a134-4e71-852b-d5dec8d11fd6"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._illuminateallauxiliarymonitorsText, Localized._illuminateallauxiliarymonitorsName);

        private static RoutedHrsCommand _displayAutoDimpreferencepanel = new RoutedHrsCommand(new Guid("25572182-af79-4429-8c4b-d15b43fed97e"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._displayAutoDimpreferencepanelText, Localized._displayAutoDimpreferencepanelName);

        private static RoutedHrsCommand _displayProtocolEditorModifyDP = new RoutedHrsCommand(new Guid("c653fd86-e87f-4762-86a3-a0df8eea20d6"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._displayProtocolEditorModifyDPText, Localized._displayProtocolEditorModifyDPName);

        private static RoutedHrsCommand _saveDisplayProtocolAs = new RoutedHrsCommand(new Guid("d9f6578d-98f9-4c55-8c64-66ebf09b4c29"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._saveDisplayProtocolAsText, Localized._saveDisplayProtocolAsName);

        private static RoutedHrsCommand _updateDisplayProtocol = new RoutedHrsCommand(new Guid("cd86fa94-ad5e-408e-bedc-88cd3eb330fc"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._updateDisplayProtocolText, Localized._updateDisplayProtocolName);

        /// <summary>
        /// Built with ExplicitClass and view type None; its localized members keep the field's own
        /// spelling.
        /// </summary>
        private static RoutedHrsCommand _popupDPhaschangeddialog = new RoutedHrsCommand(new Guid("6213689f-4ffb-4bb3-9c08-f00c068dd951"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._popupDPhaschangeddialogText, Localized._popupDPhaschangeddialogName);

        /// <summary>
        /// KeyDownClass with FocusView, matching _moderunonce and _modeLoop.
        /// </summary>
        private static RoutedHrsCommand _modewave = new RoutedHrsCommand(new Guid("7d525fa4-09e4-410e-bf09-bc805bf4a67c"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                        HrsCommandViewType.FocusView, Localized._modewaveText, Localized._modewaveName);

        private static RoutedHrsCommand _displayProtocolEditorSelectViewport = new RoutedHrsCommand(new Guid("05008aa4-1b00-43a3-89d5-d945c15e2587"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._displayProtocolEditorSelectViewportText, Localized._displayProtocolEditorSelectViewportName);

        /// <summary>
        /// The second cine-mode command. Its Guid and its _cineMode1Text and _cineMode1Name
        /// resources differ from those of _cineMode.
        /// </summary>
        private static RoutedHrsCommand _cineMode1 = new RoutedHrsCommand(new Guid("5f41a6b1-7ed6-4adf-b842-4f450c1450ac"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._cineMode1Text, Localized._cineMode1Name);

        /// <summary>
        /// The counterpart to _speedincrease, also passing KeyDownClass with FocusView.
        /// </summary>
        private static RoutedHrsCommand _speeddecrease = new RoutedHrsCommand(new Guid("6c77d3b1-9927-4276-9556-21601e214c19"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                       HrsCommandViewType.FocusView, Localized._speeddecreaseText, Localized._speeddecreaseName);

        private static RoutedHrsCommand _saveDisplayProtocolFamilyProperties = new RoutedHrsCommand(new Guid("2145eeb2-291b-4d2b-a046-5e9a0ce8b1c9"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._saveDisplayProtocolFamilyPropertiesText, Localized._saveDisplayProtocolFamilyPropertiesName);

        private static RoutedHrsCommand _displayProtocolEditorEdit = new RoutedHrsCommand(new Guid("e65564b4-1c22-43be-a815-4db6b4f7abca"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._displayProtocolEditorEditText, Localized._displayProtocolEditorEditName);

        /// <summary>
        /// Same KeyDownClass/FocusView pairing as the other mode entries.
        /// </summary>
        private static RoutedHrsCommand _modeLoop = new RoutedHrsCommand(new Guid("47ebfaba-09a0-430b-b078-280ff2c1233b"),
                      CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                      HrsCommandViewType.FocusView, Localized._modeLoopText, Localized._modeLoopName);

        /// <summary>
        /// The only KeyDownClass entry whose view type is AllViews instead of FocusView.
        /// </summary>
        private static RoutedHrsCommand _playAllStopAlltoggle = new RoutedHrsCommand(new Guid("7c5fe3c3-ebc3-4f8e-a6c5-9f83f7c98b8c"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                       HrsCommandViewType.AllViews, Localized._playAllStopAlltoggleText, Localized._playAllStopAlltoggleName);

        /// <summary>
        /// ExplicitClass with view type None, like _illuminateallauxiliarymonitors and
        /// _togglebrightnessofallauxiliarymonitors.
        /// </summary>
        private static RoutedHrsCommand _resetbrightnessstate = new RoutedHrsCommand(new Guid("dcff3fc9-d86d-494f-aeb3-5e1cc8576e70"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                       HrsCommandViewType.None, Localized._resetbrightnessstateText, Localized._resetbrightnessstateName);

        private static RoutedHrsCommand _showDisplayProtocolPreferencePanel = new RoutedHrsCommand(new Guid("d9e856db-499b-4620-a62c-b9cbbb03bcc6"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._showDisplayProtocolPreferencePanelText, Localized._showDisplayProtocolPreferencePanelName);

        private static RoutedHrsCommand _setAutoOpenRefValue = new RoutedHrsCommand(new Guid("5fe35fdc-40b6-4e7d-98e0-2c31ef4d2616"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._setAutoOpenRefValueText, Localized._setAutoOpenRefValueName);

        /// <summary>
        /// ExplicitClass with view type None; its localized members keep the field's own spelling.
        /// </summary>
        private static RoutedHrsCommand _associateUserAARwithDPF = new RoutedHrsCommand(new Guid("6a514fe2-a4c0-441c-9a21-a47e83c93357"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._associateUserAARwithDPFText, Localized._associateUserAARwithDPFName);

        /// <summary>
        /// Fixed-rate speed entry sharing KeyDownClass with FocusView with _speedquarter and
        /// _speedhalf.
        /// </summary>
        private static RoutedHrsCommand _speedfull = new RoutedHrsCommand(new Guid("799ab6ec-3eec-40e9-93b6-ff7b5f67b7d6"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                       HrsCommandViewType.FocusView, Localized._speedfullText, Localized._speedfullName);

        private static RoutedHrsCommand _activateRefStudiesDisplayProtocolFamilyDialog = new RoutedHrsCommand(new Guid("e46be9ec-728f-4ab0-8a2c-79edd9729fe4"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._activateRefStudiesDisplayProtocolFamilyDialogText, Localized._activateRefStudiesDisplayProtocolFamilyDialogName);

        /// <summary>
        /// Silent all-stages save. It matches _saveDisplayProtocolforallstages in category, class
        /// type and view type, and differs only in Guid and localized values.
        /// </summary>
        private static RoutedHrsCommand _saveDisplayProtocolforallstagessilently = new RoutedHrsCommand(new Guid("d0dd42f1-c898-4d1e-9994-49103558d062"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._saveDisplayProtocolforallstagessilentlyText, Localized._saveDisplayProtocolforallstagessilentlyName);

        /// <summary>
        /// A separate command from _closeDisplayProtocolEditor, with its own Guid and its own
        /// ...RevertText and ...RevertName resources.
        /// </summary>
        private static RoutedHrsCommand _closeDisplayProtocolEditorRevert = new RoutedHrsCommand(new Guid("7f1a8efa-46a1-4455-8246-ad62378f4ff4"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._closeDisplayProtocolEditorRevertText, Localized._closeDisplayProtocolEditorRevertName);

        /// <summary>
        /// Silent current-stage save, configured the same way as
        /// _saveDisplayProtocolforcurrentstage apart from its Guid and localized values.
        /// </summary>
        private static RoutedHrsCommand _saveDisplayProtocolforcurrentstagesilently = new RoutedHrsCommand(new Guid("7f2272fc-6cff-49b7-8e24-67c3dfbf1f61"),
                        CommandCategories.IndexViewport, HrsCommandClassTypes.ExplicitClass,
                        HrsCommandViewType.None, Localized._saveDisplayProtocolforcurrentstagesilentlyText, Localized._saveDisplayProtocolforcurrentstagesilentlyName);

        /// <summary>
        /// The last speed entry, again KeyDownClass with FocusView. Like every field here it is
        /// initialized in textual order during the same type initialization as the rest.
        /// </summary>
        private static RoutedHrsCommand _speedhalf = new RoutedHrsCommand(new Guid("58c5bffc-c8b2-40b1-9ca9-ed4c95f2f964"),
                       CommandCategories.IndexViewport, HrsCommandClassTypes.KeyDownClass,
                       HrsCommandViewType.FocusView, Localized._speedhalfText, Localized._speedhalfName);
    }
}
