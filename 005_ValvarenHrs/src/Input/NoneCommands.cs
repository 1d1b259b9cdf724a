/*
 * Defines a fixed set of application commands as static RoutedHrsCommand instances and exposes
 * each one through a read-only static property. Each private field is built once, during type
 * initialization, from a hard-coded Guid, a command category, a class-type value, a view type and
 * a text/name pair read from Localized. The public property with the matching name returns that
 * instance. Callers never construct these commands themselves: they read a property, which forces
 * the static initializers to run first, and then compare, bind or route the object they get back.
 * Nothing in this class executes a command or responds to one; that behaviour belongs to whatever
 * consumes RoutedHrsCommand.
 */
using System;
using System.Configuration.Assemblies;
using System.Windows;

namespace Valvaren.Hrs.Input
{
#pragma warning disable 0618
	/// <summary>
	/// The warning 0618 suppression opened just above stays in force until the restore that follows
	/// the namespace's closing brace. Any use of a member marked Obsolete anywhere in this class
	/// therefore compiles without that warning. Moving the restore inside the namespace, or ahead
	/// of the field region, would bring those warnings back for every line after it.
	/// </summary>
	[Unmanaged]
	public static class NoneCommands
	{
		/// <summary>
		/// Public members normally follow this shape: an expression-bodied getter with no setter
		/// that returns the private field of the same name, with a leading underscore and a
		/// lowercased first letter. In this class the fields are assigned only by their
		/// initializers, so repeated reads return the same object and callers can compare commands
		/// by reference. All field initializers have run no later than the first read of any of
		/// these properties.
		/// </summary>
		public static RoutedHrsCommand HideAllCrossReferenceLines => _hideAllCrossReferenceLines;
		/// <summary>
		/// CADMarksPresentation and CADMarksPresentation1 are two distinct instances. Their
		/// initializers pass different Guids and different Localized pairs but are otherwise
		/// identical. Anything that matches commands by reference or by Guid treats the two as
		/// unrelated, so code that should react to both has to name both.
		/// </summary>
		public static RoutedHrsCommand CADMarksPresentation => _cADMarksPresentation;
		/// <summary>
		/// SelectionToolActivate has a numbered twin, SelectionToolActivate1, and
		/// SelectionToolClear belongs to the same group. All three carry CommandCategories.None,
		/// HrsCommandClassTypes.ExplicitClass and HrsCommandViewType.None, which is the most common
		/// combination in this class. They differ only in their Guids and in the Localized members
		/// they read.
		/// </summary>
		public static RoutedHrsCommand SelectionToolActivate => _selectionToolActivate;
		/// <summary>
		/// Speeddecrease1, Speedincrease1, Speedquarter1, Speedhalf1 and Speedfull1 are five
		/// separate commands. The trailing 1 is part of each identifier and of its Localized member
		/// names; no speed or step value is passed to the constructor. The only thing that
		/// distinguishes one speed command from another is which property is read and which Guid it
		/// holds.
		/// </summary>
		public static RoutedHrsCommand Speeddecrease1 => _speeddecrease1;
		public static RoutedHrsCommand HideAppearanceconfigurationpanel => _hideAppearanceconfigurationpanel;
		/// <summary>
		/// TemporaryHideThumbnailPanel, its numbered twin TemporaryHideThumbnailPanel1, and
		/// HideThumbnailPanel are three distinct instances. On the show side there are only
		/// ShowThumbnailPanel and TemporaryShowThumbnailPanel, neither with a numbered twin. Code
		/// that maps each hide command to a matching show command cannot assume the pairs line up
		/// one to one.
		/// </summary>
		public static RoutedHrsCommand TemporaryHideThumbnailPanel => _temporaryHideThumbnailPanel;
		public static RoutedHrsCommand HideThumbnailPanel => _hideThumbnailPanel;
		public static RoutedHrsCommand Rejoinclinicalcontext => _rejoinclinicalcontext;
		/// <summary>
		/// Configuration panels come as separate Show and Hide commands rather than a single
		/// toggle. For example, ShowPowerScrollingconfigurationpanel here and
		/// HidePowerScrollingconfigurationpanel further down hold different Guids. A caller that
		/// wants to change a panel's visibility has to choose which of the two to raise, and a
		/// handler written for one of them receives nothing meant for the other.
		/// </summary>
		public static RoutedHrsCommand ShowPowerScrollingconfigurationpanel => _showPowerScrollingconfigurationpanel;
		public static RoutedHrsCommand GetthepathtoactiveimageDICOMfile => _getthepathtoactiveimageDICOMfile;
		public static RoutedHrsCommand HidePreferredLanguagePreferencePanel => _hidePreferredLanguagePreferencePanel;
		public static RoutedHrsCommand Speedquarter1 => _speedquarter1;
		public static RoutedHrsCommand ShowHistoricalSimilarImagesconfigurationpanel => _showHistoricalSimilarImagesconfigurationpanel;
		/// <summary>
		/// CineStartPlay is the only command in this class whose initializer passes
		/// HrsCommandViewType.ActiveView; every other initializer passes HrsCommandViewType.None.
		/// Any behaviour that RoutedHrsCommand ties to the view type therefore applies to this
		/// command alone. Play, which sits nearby in the list, does not share that setting.
		/// </summary>
		public static RoutedHrsCommand CineStartPlay => _cineStartPlay;
		/// <summary>
		/// The study-list views are each their own command: ShowStudyListScheduled,
		/// ShowStudyListRecentlyPerformed, ShowStudyListNeedingOverRead,
		/// ShowStudyListRecentlyReported, ShowStudyListTranscribed, ShowStudyListDictated,
		/// ShowtheDefaultStudyList and Displaytheemeraldstudylist. None takes a list identifier
		/// through the constructor. Adding another list view therefore means adding another field
		/// and property pair with a freshly generated Guid.
		/// </summary>
		public static RoutedHrsCommand ShowStudyListScheduled => _showStudyListScheduled;
		/// <summary>
		/// InitiateUIrefresh and RefreshUI further down are separate instances with different Guids
		/// and different Localized pairs. So are RefreshCloseButton and Refreshthestudylist. A
		/// handler bound to one refresh command is not reached when another is raised, unless the
		/// consuming code links them itself.
		/// </summary>
		public static RoutedHrsCommand InitiateUIrefresh => _initiateUIrefresh;
		public static RoutedHrsCommand Speedfull1 => _speedfull1;
		public static RoutedHrsCommand ShowUserInteractionconfigurationpanel => _showUserInteractionconfigurationpanel;
		public static RoutedHrsCommand ReadConfiguration => _readConfiguration;
		public static RoutedHrsCommand ShowStudyListRecentlyPerformed => _showStudyListRecentlyPerformed;
		/// <summary>
		/// AutoOpenNextStudy and Setautoopennextstudyoption are separate commands. Neither carries
		/// an on/off value in its construction, so any option state has to travel with the command
		/// when it is raised or live outside this class. GotoNextAvailableStudy and
		/// GotoPreviousAvailableStudy are likewise independent of both.
		/// </summary>
		public static RoutedHrsCommand AutoOpenNextStudy => _autoOpenNextStudy;
		public static RoutedHrsCommand SavecurrentDisplayProtocol => _savecurrentDisplayProtocol;
		public static RoutedHrsCommand ShowStudylistconfigurationpanel => _showStudylistconfigurationpanel;
		public static RoutedHrsCommand SiteshortcutsHide => _siteshortcutsHide;
		/// <summary>
		/// Play, Pause, Stop and Continue have all-target counterparts PlayAll, PauseAll and
		/// StopAll, plus the Stopallsync variant. All of them are constructed identically apart
		/// from Guid and strings, and all pass HrsCommandViewType.None, unlike CineStartPlay.
		/// </summary>
		public static RoutedHrsCommand Play => _play;
		public static RoutedHrsCommand Openstudiessync => _openstudiessync;
		public static RoutedHrsCommand RefreshCloseButton => _refreshCloseButton;
		public static RoutedHrsCommand Enablepush => _enablepush;
		public static RoutedHrsCommand StopAll => _stopAll;
		/// <summary>
		/// The user-preference commands are UserPreferencesCancel, UserPreferencesApply,
		/// UserPreferencesOK, UserPreferencesSetFlag, UserPreferencesResetFlag and
		/// UserPreferencesDeactivate. Each has its own Guid. The set and reset commands receive no
		/// flag identifier here, so which flag they act on has to be supplied when the command is
		/// raised.
		/// </summary>
		public static RoutedHrsCommand UserPreferencesCancel => _userPreferencesCancel;
		public static RoutedHrsCommand Continue => _continue;
		/// <summary>
		/// ToggleShowHideCrossReferenceLines sits alongside the explicit ShowAllCrossReferenceLines
		/// and HideAllCrossReferenceLines commands and ShowCrossReferenceLineforCurrentFrame. All
		/// four are independent instances. Raising the toggle is not the same object as raising
		/// either explicit command, so reference comparisons against one never match the others.
		/// </summary>
		public static RoutedHrsCommand ToggleShowHideCrossReferenceLines => _toggleShowHideCrossReferenceLines;
		public static RoutedHrsCommand Moderunonce1 => _moderunonce1;
		public static RoutedHrsCommand HideHistoricalSimilarImagesconfigurationpanel => _hideHistoricalSimilarImagesconfigurationpanel;
		public static RoutedHrsCommand SelectSeries => _selectSeries;
		public static RoutedHrsCommand ShowNotificationconfigurationpanel => _showNotificationconfigurationpanel;
		public static RoutedHrsCommand ShowThumbnailPanel => _showThumbnailPanel;
		public static RoutedHrsCommand Showallhistoricalimagesinfloatingwindow => _showallhistoricalimagesinfloatingwindow;
		/// <summary>
		/// The property name reads "contexts" but the backing field is spelled
		/// _getcurrentlyopenedcontextinHRSinXMLformat, without the s. The Localized members it
		/// reads follow the property's spelling. This is the one place where the usual
		/// property-to-field naming pattern does not hold, so a rename or search by pattern has to
		/// treat this pair by hand.
		/// </summary>
		public static RoutedHrsCommand GetcurrentlyopenedcontextsinHRSinXMLformat => _getcurrentlyopenedcontextinHRSinXMLformat;
		public static RoutedHrsCommand CloseStatStudyDialog => _closeStatStudyDialog;
		public static RoutedHrsCommand SwitchPatientContext => _switchPatientContext;
		/// <summary>
		/// ExitApplication, ExitApplication1, ExitApplicationOrMinimize and
		/// ForcedtoshutdownApplication are four distinct instances with identical construction
		/// apart from Guid and Localized pair. Whatever separates forced from normal exit, or exit
		/// from minimize, is decided by the code that handles each command, not by any argument set
		/// here.
		/// </summary>
		public static RoutedHrsCommand ExitApplication => _exitApplication;
		/// <summary>
		/// ShowUserInteractionconfigurationpanel1 and HideUserInteractionconfigurationpanel1 are
		/// numbered twins of the unnumbered show and hide commands for the same panel. That gives
		/// four separate instances for one panel, each with its own Guid and its own Localized text
		/// and name.
		/// </summary>
		public static RoutedHrsCommand ShowUserInteractionconfigurationpanel1 => _showUserInteractionconfigurationpanel1;
		public static RoutedHrsCommand UsershortcutsHide => _usershortcutsHide;
		public static RoutedHrsCommand RefreshUI => _refreshUI;
		public static RoutedHrsCommand Speedhalf1 => _speedhalf1;
		public static RoutedHrsCommand StatStudyAlert => _statStudyAlert;
		public static RoutedHrsCommand ShowStudyListNeedingOverRead => _showStudyListNeedingOverRead;
		public static RoutedHrsCommand ShowStudyListRecentlyReported => _showStudyListRecentlyReported;
		public static RoutedHrsCommand Showstartuplist => _showstartuplist;
		/// <summary>
		/// CloseStudyByID returns _closeStudyByID, which is declared in the field region after
		/// _closeStudyByID1, even though the properties list them the other way round. Static field
		/// initializers run in declaration order. That order only matters if a RoutedHrsCommand
		/// constructor depends on commands created before it; the properties themselves are
		/// unaffected.
		/// </summary>
		public static RoutedHrsCommand CloseStudyByID => _closeStudyByID;
		public static RoutedHrsCommand HideMenuConfigurationPanel => _hideMenuConfigurationPanel;
		public static RoutedHrsCommand ShowStudyListTranscribed => _showStudyListTranscribed;
		public static RoutedHrsCommand Pause => _pause;
		/// <summary>
		/// ApplyDifferentDisplayProtocolWithoutSavingCurrentOne and SavecurrentDisplayProtocol are
		/// separate commands. Nothing in their construction links the two, so running the save
		/// before switching protocols is up to the caller.
		/// </summary>
		public static RoutedHrsCommand ApplyDifferentDisplayProtocolWithoutSavingCurrentOne => _applyDifferentDisplayProtocolWithoutSavingCurrentOne;
		public static RoutedHrsCommand ForcedtoshutdownApplication => _forcedtoshutdownApplication;
		public static RoutedHrsCommand ShowtheDefaultStudyList => _showtheDefaultStudyList;
		public static RoutedHrsCommand UsershortcutsDisplay => _usershortcutsDisplay;
		public static RoutedHrsCommand HideUserInteractionconfigurationpanel => _hideUserInteractionconfigurationpanel;
		public static RoutedHrsCommand Stop => _stop;
		public static RoutedHrsCommand ShowPreferredLanguagePreferencePanel => _showPreferredLanguagePreferencePanel;
		public static RoutedHrsCommand TemporaryShowThumbnailPanel => _temporaryShowThumbnailPanel;
		public static RoutedHrsCommand ChangescopeonViewport => _changescopeonViewport;
		public static RoutedHrsCommand DisplayPopupMenu => _displayPopupMenu;
		public static RoutedHrsCommand PosteventtoOAFService => _posteventtoOAFService;
		public static RoutedHrsCommand ShowStudyListDictated => _showStudyListDictated;
		public static RoutedHrsCommand CADSRHideConfiguration => _cADSRHideConfiguration;
		public static RoutedHrsCommand UserPreferencesApply => _userPreferencesApply;
		public static RoutedHrsCommand SwitchtheinternalStudyContextasaresultsofaCSFevent => _switchtheinternalStudyContextasaresultsofaCSFevent;
		public static RoutedHrsCommand ShowThumbnailDialog => _showThumbnailDialog;
		/// <summary>
		/// ShowThumbnailDialog2 is built from the same Localized._showThumbnailDialogText and
		/// Localized._showThumbnailDialogName as ShowThumbnailDialog; only the Guid differs. Any UI
		/// that lists commands by text or name shows the two identically, and only the Guid or the
		/// object reference tells them apart.
		/// </summary>
		public static RoutedHrsCommand ShowThumbnailDialog2 => _showThumbnailDialog2;
		public static RoutedHrsCommand GotoPreviousAvailableStudy => _gotoPreviousAvailableStudy;
		public static RoutedHrsCommand Speedincrease1 => _speedincrease1;
		public static RoutedHrsCommand ShowAutoDisplayconfigurationpanel => _showAutoDisplayconfigurationpanel;
		public static RoutedHrsCommand CloseStudyByID1 => _closeStudyByID1;
		/// <summary>
		/// SelectionToolClear reads its text and name from Localized._noName2Text and
		/// Localized._noName2Name rather than from a pair named after the command. Its displayed
		/// text therefore follows those members, and a search for the command's own name among
		/// Localized members finds nothing.
		/// </summary>
		public static RoutedHrsCommand SelectionToolClear => _selectionToolClear;
		public static RoutedHrsCommand CloseSelectseriesdialog => _closeSelectseriesdialog;
		public static RoutedHrsCommand Dynamicallyaddatoolbaritem => _dynamicallyaddatoolbaritem;
		/// <summary>
		/// EditPatientInformation is one of the few commands built with
		/// HrsCommandClassTypes.KeyDownClass instead of ExplicitClass. The others are
		/// EditStudyInformation and Help, with CloseDICOMHeaderViewer using a combined value.
		/// Moving a command between these groups changes only that argument in its initializer.
		/// </summary>
		public static RoutedHrsCommand EditPatientInformation => _editPatientInformation;
		public static RoutedHrsCommand TogglePushStudies => _togglePushStudies;
		public static RoutedHrsCommand TemporaryHideThumbnailPanel1 => _temporaryHideThumbnailPanel1;
		public static RoutedHrsCommand Displaytheemeraldstudylist => _displaytheemeraldstudylist;
		public static RoutedHrsCommand HideNotificationconfigurationpanel => _hideNotificationconfigurationpanel;
		public static RoutedHrsCommand StudyDearchivedFailed => _studyDearchivedFailed;
		public static RoutedHrsCommand HidePowerScrollingconfigurationpanel => _hidePowerScrollingconfigurationpanel;
		public static RoutedHrsCommand CADSRDisplayConfiguration => _cADSRDisplayConfiguration;
		public static RoutedHrsCommand ChangeAnchorImage => _changeAnchorImage;
		public static RoutedHrsCommand ChangeStage => _changeStage;
		public static RoutedHrsCommand UserPreferencesOK => _userPreferencesOK;
		public static RoutedHrsCommand HideStudylistconfigurationpanel => _hideStudylistconfigurationpanel;
		public static RoutedHrsCommand ShowAnnotationconfigurationpanel => _showAnnotationconfigurationpanel;
		public static RoutedHrsCommand Closeastudy => _closeastudy;
		public static RoutedHrsCommand Updatestudylistalertoption => _updatestudylistalertoption;
		public static RoutedHrsCommand ShowAllCrossReferenceLines => _showAllCrossReferenceLines;
		public static RoutedHrsCommand ShowAppearanceconfigurationpanel => _showAppearanceconfigurationpanel;
		/// <summary>
		/// ExitApplicationOrMinimize is its own instance, separate from ExitApplication. Both use
		/// ExplicitClass and view type None, so nothing in the construction distinguishes the two
		/// beyond the Guid and the Localized pair.
		/// </summary>
		public static RoutedHrsCommand ExitApplicationOrMinimize => _exitApplicationOrMinimize;
		public static RoutedHrsCommand Refreshthestudylist => _refreshthestudylist;
		public static RoutedHrsCommand ShowAssignStudyconfigurationpanel => _showAssignStudyconfigurationpanel;
		public static RoutedHrsCommand ShowConfirmationconfigurationpanel => _showConfirmationconfigurationpanel;
		public static RoutedHrsCommand GotoNextAvailableStudy => _gotoNextAvailableStudy;
		public static RoutedHrsCommand PlayAll => _playAll;
		/// <summary>
		/// ControlOpenStudiesEventSubscription sits among several study-opening commands:
		/// Openstudies, Openstudiessync, Openstudiesincontext, OpenStudy, OpenReferenceStudy and
		/// Openpushstudies. All of them are independent instances, and none carries study
		/// identifiers in its construction.
		/// </summary>
		public static RoutedHrsCommand ControlOpenStudiesEventSubscription => _controlOpenStudiesEventSubscription;
		public static RoutedHrsCommand HideConfirmationconfigurationpanel => _hideConfirmationconfigurationpanel;
		public static RoutedHrsCommand OpenReferenceStudy => _openReferenceStudy;
		public static RoutedHrsCommand HideMenuConfigurationPanel1 => _hideMenuConfigurationPanel1;
		public static RoutedHrsCommand ExitApplication1 => _exitApplication1;
		public static RoutedHrsCommand PauseAll => _pauseAll;
		public static RoutedHrsCommand UserPreferencesSetFlag => _userPreferencesSetFlag;
		public static RoutedHrsCommand Openpushstudies => _openpushstudies;
		/// <summary>
		/// CloseDICOMHeaderViewer is the only command whose class-type argument combines two values
		/// with a bitwise OR: KeyDownClass | MouseButtonUpClass. The result holds both bits at
		/// once, so a consumer testing for either flag sees it set. A consumer comparing for
		/// equality with one flag alone does not match.
		/// </summary>
		public static RoutedHrsCommand CloseDICOMHeaderViewer => _closeDICOMHeaderViewer;
		public static RoutedHrsCommand HideAnnotationconfigurationpanel => _hideAnnotationconfigurationpanel;
		public static RoutedHrsCommand EditStudyInformation => _editStudyInformation;
		/// <summary>
		/// ApplicationHelp uses ExplicitClass, while Help further down uses KeyDownClass. The two
		/// are separate instances with their own Guids and strings, so changes meant for both help
		/// commands must be made in both initializers.
		/// </summary>
		public static RoutedHrsCommand ApplicationHelp => _applicationHelp;
		public static RoutedHrsCommand UserPreferencesResetFlag => _userPreferencesResetFlag;
		public static RoutedHrsCommand Showimagesofspecifiedpatientandstudy => _showimagesofspecifiedpatientandstudy;
		public static RoutedHrsCommand ShowCrossReferenceLineforCurrentFrame => _showCrossReferenceLineforCurrentFrame;
		public static RoutedHrsCommand MarkerPositionChanged => _markerPositionChanged;
		public static RoutedHrsCommand HoveroverViewport => _hoveroverViewport;
		public static RoutedHrsCommand ExecuteOAFfunctionality => _executeOAFfunctionality;
		public static RoutedHrsCommand Stopallsync => _stopallsync;
		/// <summary>
		/// QuadrantZoomAutoLeaveAll, QuadrantZoomAutoLeaveThis and QuadrantZoomSizeOrMove, together
		/// with ZoomPanDisplay, are independent commands. The all-versus-this distinction lies only
		/// in which property is read; no scope value is passed to the constructor.
		/// </summary>
		public static RoutedHrsCommand QuadrantZoomAutoLeaveAll => _quadrantZoomAutoLeaveAll;
		public static RoutedHrsCommand DisplayMenuConfigurationPanel => _displayMenuConfigurationPanel;
		public static RoutedHrsCommand CADMarksPresentation1 => _cADMarksPresentation1;
		public static RoutedHrsCommand Hidestartuplist => _hidestartuplist;
		public static RoutedHrsCommand HideAssignStudyconfigurationpanel => _hideAssignStudyconfigurationpanel;
		public static RoutedHrsCommand Setautoopennextstudyoption => _setautoopennextstudyoption;
		public static RoutedHrsCommand HideNMViewerconfigurationpanel => _hideNMViewerconfigurationpanel;
		/// <summary>
		/// The push-related commands are Enablepush, Disablepush, Restartpush, TogglePushStudies,
		/// HandlePushPollingSettingchanged and Openpushstudies. They are built identically except
		/// for Guid and strings. Any state they change, such as whether push is on, is held by
		/// their handlers, not by these objects.
		/// </summary>
		public static RoutedHrsCommand HandlePushPollingSettingchanged => _handlePushPollingSettingchanged;
		public static RoutedHrsCommand QuadrantZoomAutoLeaveThis => _quadrantZoomAutoLeaveThis;
		/// <summary>
		/// Modewave1, ModeLoop1 and Moderunonce1 are three separate mode commands whose names end
		/// in 1. As with the speed commands, no mode value is passed to the constructor; the chosen
		/// property alone selects the mode.
		/// </summary>
		public static RoutedHrsCommand Modewave1 => _modewave1;
		public static RoutedHrsCommand Openstudies => _openstudies;
		public static RoutedHrsCommand Restartpush => _restartpush;
		/// <summary>
		/// DisplayMenuConfigurationPanel1 and HideMenuConfigurationPanel1 are numbered twins of
		/// DisplayMenuConfigurationPanel and HideMenuConfigurationPanel. That makes four instances
		/// for the menu configuration panel, each with its own Guid and Localized pair.
		/// </summary>
		public static RoutedHrsCommand DisplayMenuConfigurationPanel1 => _displayMenuConfigurationPanel1;
		public static RoutedHrsCommand ModeLoop1 => _modeLoop1;
		public static RoutedHrsCommand QuadrantZoomSizeOrMove => _quadrantZoomSizeOrMove;
		public static RoutedHrsCommand HideAutoDisplayconfigurationpanel => _hideAutoDisplayconfigurationpanel;
		public static RoutedHrsCommand SelectionToolActivate1 => _selectionToolActivate1;
		public static RoutedHrsCommand OpenStudy => _openStudy;
		/// <summary>
		/// Help is constructed with HrsCommandClassTypes.KeyDownClass, unlike ApplicationHelp,
		/// which uses ExplicitClass. The two commands are independent.
		/// </summary>
		public static RoutedHrsCommand Help => _help;
		public static RoutedHrsCommand ShowNMViewerconfigurationpanel => _showNMViewerconfigurationpanel;
		public static RoutedHrsCommand ZoomPanDisplay => _zoomPanDisplay;
		public static RoutedHrsCommand Openstudiesincontext => _openstudiesincontext;
		public static RoutedHrsCommand InitApplication => _initApplication;
		public static RoutedHrsCommand UserPreferencesDeactivate => _userPreferencesDeactivate;
		public static RoutedHrsCommand HideUserInteractionconfigurationpanel1 => _hideUserInteractionconfigurationpanel1;
		public static RoutedHrsCommand SiteshortcutsDisplay => _siteshortcutsDisplay;
		/// <summary>
		/// Disablepush is the last public accessor. A new command needs both a property here and a
		/// field in the region below, with the property returning that field. Without the field the
		/// property does not compile, and without the property the field stays unreachable from
		/// outside the class.
		/// </summary>
		public static RoutedHrsCommand Disablepush => _disablepush;

		#region Private members
		/// <summary>
		/// Every initializer passes arguments in the same order: a Guid parsed from a string,
		/// CommandCategories.None, a class-type value, a view type, then the Localized text
		/// followed by the Localized name. The Guid string constructor accepts the hyphenated
		/// 32-digit form in either letter case and throws FormatException otherwise. Because this
		/// runs as a static initializer, such an exception surfaces as a
		/// TypeInitializationException on first use of any property, leaving every command in the
		/// class unusable.
		/// </summary>
		private static RoutedHrsCommand _hideAllCrossReferenceLines = new RoutedHrsCommand(new Guid("d5815601-d06e-4aa2-8f62-fb731de83c65"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideAllCrossReferenceLinesText, Localized._hideAllCrossReferenceLinesName);
		private static RoutedHrsCommand _cADMarksPresentation = new RoutedHrsCommand(new Guid("6e7dd902-f393-4ad3-894f-7c523606cf50"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._cADMarksPresentationText, Localized._cADMarksPresentationName);
		private static RoutedHrsCommand _selectionToolActivate = new RoutedHrsCommand(new Guid("044d8e03-890d-4a2a-8f8f-cf5e6db7e72e"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._selectionToolActivateText, Localized._selectionToolActivateName);
		/// <summary>
		/// The numbered speed commands use the same construction as their neighbours. Each Guid
		/// here is a distinct literal, but nothing in this class checks that Guids are unique, so a
		/// new entry must get a freshly generated value rather than a copy of an existing line.
		/// </summary>
		private static RoutedHrsCommand _speeddecrease1 = new RoutedHrsCommand(new Guid("532c9403-e481-4a0a-90b8-cef82cbc1367"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._speeddecrease1Text, Localized._speeddecrease1Name);
		private static RoutedHrsCommand _hideAppearanceconfigurationpanel = new RoutedHrsCommand(new Guid("3d59f404-a4d1-4c15-ad14-3fe79cc505af"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideAppearanceconfigurationpanelText, Localized._hideAppearanceconfigurationpanelName);
		private static RoutedHrsCommand _temporaryHideThumbnailPanel = new RoutedHrsCommand(new Guid("d58c8805-7dee-440a-b479-db8a1db79fce"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._temporaryHideThumbnailPanelText, Localized._temporaryHideThumbnailPanelName);
		private static RoutedHrsCommand _hideThumbnailPanel = new RoutedHrsCommand(new Guid("c93b7809-7d17-48d3-9867-4a8ee647980b"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideThumbnailPanelText, Localized._hideThumbnailPanelName);
		private static RoutedHrsCommand _rejoinclinicalcontext = new RoutedHrsCommand(new Guid("8a82f20c-91a4-43c2-a591-aec60acb3e88"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._rejoinclinicalcontextText, Localized._rejoinclinicalcontextName);
		private static RoutedHrsCommand _showPowerScrollingconfigurationpanel = new RoutedHrsCommand(new Guid("7ccc9e0e-b02c-4a2a-8b4a-360c6912008f"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showPowerScrollingconfigurationpanelText, Localized._showPowerScrollingconfigurationpanelName);
		private static RoutedHrsCommand _getthepathtoactiveimageDICOMfile = new RoutedHrsCommand(new Guid("39b29d0f-f80c-4ce7-ab42-4bc774329ba2"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._getthepathtoactiveimageDICOMfileText, Localized._getthepathtoactiveimageDICOMfileName);
		private static RoutedHrsCommand _hidePreferredLanguagePreferencePanel = new RoutedHrsCommand(new Guid("ef273b13-4af6-44c5-a241-9652f2b8be06"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hidePreferredLanguagePreferencePanelText, Localized._hidePreferredLanguagePreferencePanelName);
		private static RoutedHrsCommand _speedquarter1 = new RoutedHrsCommand(new Guid("2c42bd13-b49c-49e5-943d-dbaaf9dfbeba"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._speedquarter1Text, Localized._speedquarter1Name);
		private static RoutedHrsCommand _showHistoricalSimilarImagesconfigurationpanel = new RoutedHrsCommand(new Guid("41255114-6ab2-4e9f-8ec9-c2b5d7cfc891"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showHistoricalSimilarImagesconfigurationpanelText, Localized._showHistoricalSimilarImagesconfigurationpanelName);
		/// <summary>
		/// This is the ActiveView initializer for CineStartPlay, the only field in the region that
		/// does not pass HrsCommandViewType.None. Changing it to None would make this command
		/// construct exactly like Play apart from Guid and strings.
		/// </summary>
		private static RoutedHrsCommand _cineStartPlay = new RoutedHrsCommand(new Guid("a75e4815-0b82-4037-a608-cdfe352663c1"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.ActiveView, Localized._cineStartPlayText, Localized._cineStartPlayName);
		private static RoutedHrsCommand _showStudyListScheduled = new RoutedHrsCommand(new Guid("3f8fac17-5707-4578-8d06-4d8ce5626572"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showStudyListScheduledText, Localized._showStudyListScheduledName);
		private static RoutedHrsCommand _initiateUIrefresh = new RoutedHrsCommand(new Guid("88111919-cd53-42a4-88b2-f7976e30e46e"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._initiateUIrefreshText, Localized._initiateUIrefreshName);
		private static RoutedHrsCommand _speedfull1 = new RoutedHrsCommand(new Guid("0145381b-5d64-4621-995f-b162327549ac"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._speedfull1Text, Localized._speedfull1Name);
		private static RoutedHrsCommand _showUserInteractionconfigurationpanel = new RoutedHrsCommand(new Guid("95f6661b-1ea9-43e4-8ab1-f10e6ac1f20f"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showUserInteractionconfigurationpanelText, Localized._showUserInteractionconfigurationpanelName);
		private static RoutedHrsCommand _readConfiguration = new RoutedHrsCommand(new Guid("3aaadb1c-5b50-4444-ba54-f1676d87ffc6"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._readConfigurationText, Localized._readConfigurationName);
		private static RoutedHrsCommand _showStudyListRecentlyPerformed = new RoutedHrsCommand(new Guid("c0d3691f-a424-446b-bfac-2e5621a434a4"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showStudyListRecentlyPerformedText, Localized._showStudyListRecentlyPerformedName);
		private static RoutedHrsCommand _autoOpenNextStudy = new RoutedHrsCommand(new Guid("aa212820-1243-4503-96a3-29550fdb67d7"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._autoOpenNextStudyText, Localized._autoOpenNextStudyName);
		private static RoutedHrsCommand _savecurrentDisplayProtocol = new RoutedHrsCommand(new Guid("6e71d123-21bd-44fd-8d9d-22e368a58d58"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._savecurrentDisplayProtocolText, Localized._savecurrentDisplayProtocolName);
		private static RoutedHrsCommand _showStudylistconfigurationpanel = new RoutedHrsCommand(new Guid("0c209627-464b-42df-8bac-d97bd917f42f"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showStudylistconfigurationpanelText, Localized._showStudylistconfigurationpanelName);
		private static RoutedHrsCommand _siteshortcutsHide = new RoutedHrsCommand(new Guid("5744e52a-f0b4-415c-b250-ac388feffa71"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._siteshortcutsHideText, Localized._siteshortcutsHideName);
		private static RoutedHrsCommand _play = new RoutedHrsCommand(new Guid("c156102b-a069-4a53-8f6b-52786f8d1f7d"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._playText, Localized._playName);
		private static RoutedHrsCommand _openstudiessync = new RoutedHrsCommand(new Guid("1bcda22b-c7dc-4794-89a8-1f33df69d75d"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._openstudiessyncText, Localized._openstudiessyncName);
		private static RoutedHrsCommand _refreshCloseButton = new RoutedHrsCommand(new Guid("03a6b62b-b637-4645-92a6-a63f8d1b94a4"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._refreshCloseButtonText, Localized._refreshCloseButtonName);
		private static RoutedHrsCommand _enablepush = new RoutedHrsCommand(new Guid("ec0d4e2c-b5e5-4c0d-a287-81dec5d9db78"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._enablepushText, Localized._enablepushName);
		private static RoutedHrsCommand _stopAll = new RoutedHrsCommand(new Guid("a879942e-9135-470d-855f-d2749e7a36d0"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._stopAllText, Localized._stopAllName);
		private static RoutedHrsCommand _userPreferencesCancel = new RoutedHrsCommand(new Guid("26368436-45ac-4d6c-9a04-95d6a3142b21"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._userPreferencesCancelText, Localized._userPreferencesCancelName);
		private static RoutedHrsCommand _continue = new RoutedHrsCommand(new Guid("7b48a636-78ab-4f04-aea9-c20d15d56fe8"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._continueText, Localized._continueName);
		private static RoutedHrsCommand _toggleShowHideCrossReferenceLines = new RoutedHrsCommand(new Guid("ae543037-06b2-4729-aa23-003d56b6182a"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._toggleShowHideCrossReferenceLinesText, Localized._toggleShowHideCrossReferenceLinesName);
		private static RoutedHrsCommand _moderunonce1 = new RoutedHrsCommand(new Guid("cc894b37-5296-4b26-8aa2-039eff694f6b"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._moderunonce1Text, Localized._moderunonce1Name);
		private static RoutedHrsCommand _hideHistoricalSimilarImagesconfigurationpanel = new RoutedHrsCommand(new Guid("6fa9ad38-0cb8-4eb0-b97f-8860203f6d6c"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideHistoricalSimilarImagesconfigurationpanelText, Localized._hideHistoricalSimilarImagesconfigurationpanelName);
		private static RoutedHrsCommand _selectSeries = new RoutedHrsCommand(new Guid("86b3e338-9e09-4904-b395-f6d7623525fd"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._selectSeriesText, Localized._selectSeriesName);
		private static RoutedHrsCommand _showNotificationconfigurationpanel = new RoutedHrsCommand(new Guid("154de939-7cec-4735-b762-548733582a3d"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showNotificationconfigurationpanelText, Localized._showNotificationconfigurationpanelName);
		private static RoutedHrsCommand _showThumbnailPanel = new RoutedHrsCommand(new Guid("71b5283a-2efb-4210-ae15-bb336ee39119"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showThumbnailPanelText, Localized._showThumbnailPanelName);
		private static RoutedHrsCommand _showallhistoricalimagesinfloatingwindow = new RoutedHrsCommand(new Guid("afe8113b-32a6-4f7c-b9fe-5c5982d473ed"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showallhistoricalimagesinfloatingwindowText, Localized._showallhistoricalimagesinfloatingwindowName);
		/// <summary>
		/// The field name lacks the s that the property name and both Localized member names
		/// contain. Renaming the field requires updating the property's expression body at its one
		/// use; renaming the Localized members requires matching the property's spelling, not the
		/// field's.
		/// </summary>
		private static RoutedHrsCommand _getcurrentlyopenedcontextinHRSinXMLformat = new RoutedHrsCommand(new Guid("7e3f863b-e855-47c5-a12a-c65e019d9077"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._getcurrentlyopenedcontextsinHRSinXMLformatText, Localized._getcurrentlyopenedcontextsinHRSinXMLformatName);
		private static RoutedHrsCommand _closeStatStudyDialog = new RoutedHrsCommand(new Guid("25d0883b-33a1-4d4d-906c-1cb4fe0e4f41"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._closeStatStudyDialogText, Localized._closeStatStudyDialogName);
		private static RoutedHrsCommand _switchPatientContext = new RoutedHrsCommand(new Guid("0b7b8d3c-a5d5-4e2c-8343-a23b86beae91"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._switchPatientContextText, Localized._switchPatientContextName);
		private static RoutedHrsCommand _exitApplication = new RoutedHrsCommand(new Guid("baeec53c-3326-43bc-8d38-19401f298ed3"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._exitApplicationText, Localized._exitApplicationName);
		private static RoutedHrsCommand _showUserInteractionconfigurationpanel1 = new RoutedHrsCommand(new Guid("5f7f4c3d-b1a6-4814-b28d-9b2fdd33f2ef"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showUserInteractionconfigurationpanel1Text, Localized._showUserInteractionconfigurationpanel1Name);
		private static RoutedHrsCommand _usershortcutsHide = new RoutedHrsCommand(new Guid("2b0d483e-9169-453a-8c80-ced4def63c0f"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._usershortcutsHideText, Localized._usershortcutsHideName);
		private static RoutedHrsCommand _refreshUI = new RoutedHrsCommand(new Guid("36d76c40-da65-436c-b156-34f75a362d35"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._refreshUIText, Localized._refreshUIName);
		private static RoutedHrsCommand _speedhalf1 = new RoutedHrsCommand(new Guid("1b98f042-79d0-4975-9c53-b156165b6957"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._speedhalf1Text, Localized._speedhalf1Name);
		private static RoutedHrsCommand _statStudyAlert = new RoutedHrsCommand(new Guid("855b4649-c6db-494d-8923-b64b1aec21b9"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._statStudyAlertText, Localized._statStudyAlertName);
		private static RoutedHrsCommand _showStudyListNeedingOverRead = new RoutedHrsCommand(new Guid("3d995149-371c-42e2-b53f-f4e1dba7d1bb"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showStudyListNeedingOverReadText, Localized._showStudyListNeedingOverReadName);
		private static RoutedHrsCommand _showStudyListRecentlyReported = new RoutedHrsCommand(new Guid("f3680150-691f-4a29-b08d-a1d9ce94e12c"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showStudyListRecentlyReportedText, Localized._showStudyListRecentlyReportedName);
		private static RoutedHrsCommand _showstartuplist = new RoutedHrsCommand(new Guid("cdcf4850-7117-4258-aab2-4bcd459376e6"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showstartuplistText, Localized._showstartuplistName);
		/// <summary>
		/// _closeStudyByID1 is declared here, ahead of _closeStudyByID further down. Static
		/// initializers run top to bottom, so this instance is created first even though its
		/// property appears later in the property list.
		/// </summary>
		private static RoutedHrsCommand _closeStudyByID1 = new RoutedHrsCommand(new Guid("7beed250-c7ce-4d3f-ae1d-3766dd24ac59"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._closeStudyByID1Text, Localized._closeStudyByID1Name);
		private static RoutedHrsCommand _hideMenuConfigurationPanel = new RoutedHrsCommand(new Guid("e5f4d250-b99d-4547-a571-cbb21008910c"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideMenuConfigurationPanelText, Localized._hideMenuConfigurationPanelName);
		private static RoutedHrsCommand _showStudyListTranscribed = new RoutedHrsCommand(new Guid("07887f58-87fe-4143-a256-e59f3bfba098"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showStudyListTranscribedText, Localized._showStudyListTranscribedName);
		private static RoutedHrsCommand _pause = new RoutedHrsCommand(new Guid("d686ff59-172b-457e-a362-248bafb605ab"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._pauseText, Localized._pauseName);
		private static RoutedHrsCommand _applyDifferentDisplayProtocolWithoutSavingCurrentOne = new RoutedHrsCommand(new Guid("6360e45c-0e11-4e75-85fc-d3fe8b41d343"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applyDifferentDisplayProtocolWithoutSavingCurrentOneText, Localized._applyDifferentDisplayProtocolWithoutSavingCurrentOneName);
		private static RoutedHrsCommand _forcedtoshutdownApplication = new RoutedHrsCommand(new Guid("6408755e-aa1d-45b4-b1ca-0d2139b9a191"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._forcedtoshutdownApplicationText, Localized._forcedtoshutdownApplicationName);
		private static RoutedHrsCommand _showtheDefaultStudyList = new RoutedHrsCommand(new Guid("935c6d5f-8740-4e99-8c07-dbafdb1b2530"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showtheDefaultStudyListText, Localized._showtheDefaultStudyListName);
		private static RoutedHrsCommand _usershortcutsDisplay = new RoutedHrsCommand(new Guid("6feb0d61-5d44-4308-a829-d7e0c798c74a"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._usershortcutsDisplayText, Localized._usershortcutsDisplayName);
		private static RoutedHrsCommand _hideUserInteractionconfigurationpanel = new RoutedHrsCommand(new Guid("8faab062-8541-4498-a31a-23ae1b907b3e"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideUserInteractionconfigurationpanelText, Localized._hideUserInteractionconfigurationpanelName);
		private static RoutedHrsCommand _stop = new RoutedHrsCommand(new Guid("1d8edc62-2e9c-46c4-acff-eaab1362e9b6"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._stopText, Localized._stopName);
		private static RoutedHrsCommand _showPreferredLanguagePreferencePanel = new RoutedHrsCommand(new Guid("523fac66-d68e-4737-b664-eb242833a80a"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showPreferredLanguagePreferencePanelText, Localized._showPreferredLanguagePreferencePanelName);
		private static RoutedHrsCommand _temporaryShowThumbnailPanel = new RoutedHrsCommand(new Guid("7255cb66-6de4-4e95-9aad-d5813a9d4bd3"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._temporaryShowThumbnailPanelText, Localized._temporaryShowThumbnailPanelName);
		private static RoutedHrsCommand _changescopeonViewport = new RoutedHrsCommand(new Guid("8665ed66-8f1e-499d-8f35-87366b580b43"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changescopeonViewportText, Localized._changescopeonViewportName);
		private static RoutedHrsCommand _displayPopupMenu = new RoutedHrsCommand(new Guid("e8095467-f394-42b6-802b-911d77819b9c"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displayPopupMenuText, Localized._displayPopupMenuName);
		private static RoutedHrsCommand _posteventtoOAFService = new RoutedHrsCommand(new Guid("91cecd6f-33c8-4da5-9116-fca8ed28ca69"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._posteventtoOAFServiceText, Localized._posteventtoOAFServiceName);
		private static RoutedHrsCommand _showStudyListDictated = new RoutedHrsCommand(new Guid("82f0a670-69e2-4f11-b491-862cfac3b12f"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showStudyListDictatedText, Localized._showStudyListDictatedName);
		private static RoutedHrsCommand _cADSRHideConfiguration = new RoutedHrsCommand(new Guid("e4ddf572-a4eb-4f42-a6c3-bf883648886b"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._cADSRHideConfigurationText, Localized._cADSRHideConfigurationName);
		private static RoutedHrsCommand _userPreferencesApply = new RoutedHrsCommand(new Guid("3a1f7b73-2dca-45eb-b5f1-795c38d28e34"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._userPreferencesApplyText, Localized._userPreferencesApplyName);
		private static RoutedHrsCommand _switchtheinternalStudyContextasaresultsofaCSFevent = new RoutedHrsCommand(new Guid("4f628c73-28d3-446d-a403-b8d52bbdfa47"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._switchtheinternalStudyContextasaresultsofaCSFeventText, Localized._switchtheinternalStudyContextasaresultsofaCSFeventName);
		private static RoutedHrsCommand _showThumbnailDialog = new RoutedHrsCommand(new Guid("7926de78-d882-4859-8b83-7f28ab1d0b24"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showThumbnailDialogText, Localized._showThumbnailDialogName);
        /// <summary>
        /// The Guid literal here is written in upper-case hex. The Guid string constructor parses
        /// it the same way as the lower-case literals around it. The Localized arguments are the
        /// same two members used by _showThumbnailDialog, so both dialog commands display identical
        /// text and name.
        /// </summary>
        private static RoutedHrsCommand _showThumbnailDialog2 = new RoutedHrsCommand(new Guid("67399FBA-B50F-4a10-A63E-6A9403F04EFB"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showThumbnailDialogText, Localized._showThumbnailDialogName);
        private static RoutedHrsCommand _gotoPreviousAvailableStudy = new RoutedHrsCommand(new Guid("2f06187a-ab1b-4755-9bb7-80cc590063fe"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._gotoPreviousAvailableStudyText, Localized._gotoPreviousAvailableStudyName);
		private static RoutedHrsCommand _speedincrease1 = new RoutedHrsCommand(new Guid("32fbc07a-c016-40df-afb3-c8d01e6e450d"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._speedincrease1Text, Localized._speedincrease1Name);
		private static RoutedHrsCommand _showAutoDisplayconfigurationpanel = new RoutedHrsCommand(new Guid("9cfa467d-081a-4f7b-98bf-92f048e6e8a2"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showAutoDisplayconfigurationpanelText, Localized._showAutoDisplayconfigurationpanelName);
		/// <summary>
		/// _closeStudyByID is created after _closeStudyByID1 despite being listed first among the
		/// properties. A RoutedHrsCommand constructor that looked up other commands would see
		/// _closeStudyByID1 already set at this point.
		/// </summary>
		private static RoutedHrsCommand _closeStudyByID = new RoutedHrsCommand(new Guid("f7f9e67e-e30f-43a7-8fce-4c4e3a480e09"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._closeStudyByIDText, Localized._closeStudyByIDName);
		/// <summary>
		/// The Localized pair read here is _noName2Text and _noName2Name. Changing the text shown
		/// for SelectionToolClear means editing those members, or pointing this initializer at a
		/// differently named pair.
		/// </summary>
		private static RoutedHrsCommand _selectionToolClear = new RoutedHrsCommand(new Guid("5c612180-7607-4add-ad44-09ee4a2b0828"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._noName2Text, Localized._noName2Name);
		private static RoutedHrsCommand _closeSelectseriesdialog = new RoutedHrsCommand(new Guid("3046dc82-1b40-472e-878e-c30b51d449f7"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._closeSelectseriesdialogText, Localized._closeSelectseriesdialogName);
		private static RoutedHrsCommand _dynamicallyaddatoolbaritem = new RoutedHrsCommand(new Guid("ffdb1786-3985-4c19-bee0-a24ab5c9498b"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._dynamicallyaddatoolbaritemText, Localized._dynamicallyaddatoolbaritemName);
		/// <summary>
		/// KeyDownClass replaces the usual ExplicitClass for this command. It is one of three
		/// initializers using KeyDownClass alone, together with _editStudyInformation and _help.
		/// </summary>
		private static RoutedHrsCommand _editPatientInformation = new RoutedHrsCommand(new Guid("c5934f87-8b17-48c5-968d-ee9930f0e156"), CommandCategories.None, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._editPatientInformationText, Localized._editPatientInformationName);
		private static RoutedHrsCommand _togglePushStudies = new RoutedHrsCommand(new Guid("8d15c087-d2ae-4919-888f-c5879c05cf69"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._togglePushStudiesText, Localized._togglePushStudiesName);
		private static RoutedHrsCommand _temporaryHideThumbnailPanel1 = new RoutedHrsCommand(new Guid("84085e8a-7fcc-4546-bfdc-7d10ee3ef92b"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._temporaryHideThumbnailPanel1Text, Localized._temporaryHideThumbnailPanel1Name);
		private static RoutedHrsCommand _displaytheemeraldstudylist = new RoutedHrsCommand(new Guid("f801be8a-64e2-4d8a-841c-c8ca1068d6e6"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displaytheemeraldstudylistText, Localized._displaytheemeraldstudylistName);
		private static RoutedHrsCommand _hideNotificationconfigurationpanel = new RoutedHrsCommand(new Guid("d6b49e8b-8285-40b4-ae38-d54e64d1551b"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideNotificationconfigurationpanelText, Localized._hideNotificationconfigurationpanelName);
		private static RoutedHrsCommand _studyDearchivedFailed = new RoutedHrsCommand(new Guid("07de0b92-6bd8-4ccf-863d-a776bcdab3fc"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._studyDearchivedFailedText, Localized._studyDearchivedFailedName);
		private static RoutedHrsCommand _hidePowerScrollingconfigurationpanel = new RoutedHrsCommand(new Guid("e5115092-e7b1-4e64-b0bf-be5462f1af67"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hidePowerScrollingconfigurationpanelText, Localized._hidePowerScrollingconfigurationpanelName);
		private static RoutedHrsCommand _cADSRDisplayConfiguration = new RoutedHrsCommand(new Guid("4e6aff95-8de2-4f2f-88dd-649959b2dff4"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._cADSRDisplayConfigurationText, Localized._cADSRDisplayConfigurationName);
		private static RoutedHrsCommand _changeAnchorImage = new RoutedHrsCommand(new Guid("f0faad96-59e7-4355-bf33-bbf450f3afaf"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changeAnchorImageText, Localized._changeAnchorImageName);
		private static RoutedHrsCommand _changeStage = new RoutedHrsCommand(new Guid("47a20b97-4775-454b-a185-c70b76ed1255"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changeStageText, Localized._changeStageName);
		private static RoutedHrsCommand _userPreferencesOK = new RoutedHrsCommand(new Guid("95ff9299-d61d-46a6-a25f-4bcf2ab25992"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._userPreferencesOKText, Localized._userPreferencesOKName);
		private static RoutedHrsCommand _hideStudylistconfigurationpanel = new RoutedHrsCommand(new Guid("31b1389e-a002-4270-8605-478e203270f8"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideStudylistconfigurationpanelText, Localized._hideStudylistconfigurationpanelName);
		private static RoutedHrsCommand _showAnnotationconfigurationpanel = new RoutedHrsCommand(new Guid("fc7844a0-c702-416c-8b1e-71fbc8b15a19"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showAnnotationconfigurationpanelText, Localized._showAnnotationconfigurationpanelName);
		private static RoutedHrsCommand _closeastudy = new RoutedHrsCommand(new Guid("1a5e01a2-532c-4533-8039-e64287028e01"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._closeastudyText, Localized._closeastudyName);
		private static RoutedHrsCommand _updatestudylistalertoption = new RoutedHrsCommand(new Guid("e9012ea2-e8da-4563-97f8-78fe5cb6dfce"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._updatestudylistalertoptionText, Localized._updatestudylistalertoptionName);
		private static RoutedHrsCommand _showAllCrossReferenceLines = new RoutedHrsCommand(new Guid("951b2aa4-864e-4a61-b08a-20aa1417aaa9"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showAllCrossReferenceLinesText, Localized._showAllCrossReferenceLinesName);
		private static RoutedHrsCommand _showAppearanceconfigurationpanel = new RoutedHrsCommand(new Guid("327feca4-e34e-4fae-b77b-50aedf9b75fc"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showAppearanceconfigurationpanelText, Localized._showAppearanceconfigurationpanelName);
		private static RoutedHrsCommand _exitApplicationOrMinimize = new RoutedHrsCommand(new Guid("e871c3a7-deb9-4bcf-b972-4ce9b3edbb56"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._exitApplicationOrMinimizeText, Localized._exitApplicationOrMinimizeName);
		private static RoutedHrsCommand _refreshthestudylist = new RoutedHrsCommand(new Guid("cd4341aa-9dad-404b-a486-80debacf22d3"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._refreshthestudylistText, Localized._refreshthestudylistName);
		private static RoutedHrsCommand _showAssignStudyconfigurationpanel = new RoutedHrsCommand(new Guid("2e240bab-ce78-4671-a049-b68053ca1180"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showAssignStudyconfigurationpanelText, Localized._showAssignStudyconfigurationpanelName);
		private static RoutedHrsCommand _showConfirmationconfigurationpanel = new RoutedHrsCommand(new Guid("a52f24ab-5e28-40ad-84ed-4e8bb5b93ff0"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showConfirmationconfigurationpanelText, Localized._showConfirmationconfigurationpanelName);
		private static RoutedHrsCommand _gotoNextAvailableStudy = new RoutedHrsCommand(new Guid("b01ab3ab-28ff-45af-89c1-7fbe3bc5d472"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._gotoNextAvailableStudyText, Localized._gotoNextAvailableStudyName);
		private static RoutedHrsCommand _playAll = new RoutedHrsCommand(new Guid("533bf7ad-a0c2-4b54-9880-45e79c5904d0"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._playAllText, Localized._playAllName);
		private static RoutedHrsCommand _controlOpenStudiesEventSubscription = new RoutedHrsCommand(new Guid("3e98deae-dbef-498b-ab68-3000be22ffb1"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._controlOpenStudiesEventSubscriptionText, Localized._controlOpenStudiesEventSubscriptionName);
		private static RoutedHrsCommand _hideConfirmationconfigurationpanel = new RoutedHrsCommand(new Guid("67b978af-3298-4535-ac8e-9c0db8089ecc"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideConfirmationconfigurationpanelText, Localized._hideConfirmationconfigurationpanelName);
		private static RoutedHrsCommand _openReferenceStudy = new RoutedHrsCommand(new Guid("aac37eb4-b7e3-4f65-9e68-19088aed17d6"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._openReferenceStudyText, Localized._openReferenceStudyName);
		private static RoutedHrsCommand _hideMenuConfigurationPanel1 = new RoutedHrsCommand(new Guid("e289c7b4-ea27-44d3-94cd-7e98495780ff"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideMenuConfigurationPanel1Text, Localized._hideMenuConfigurationPanel1Name);
		private static RoutedHrsCommand _exitApplication1 = new RoutedHrsCommand(new Guid("207cfab8-9210-4a7d-8dfd-13b2be4d1adb"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._exitApplication1Text, Localized._exitApplication1Name);
		private static RoutedHrsCommand _pauseAll = new RoutedHrsCommand(new Guid("113129c0-72f9-4905-9f75-d4ad44ea299b"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._pauseAllText, Localized._pauseAllName);
		private static RoutedHrsCommand _userPreferencesSetFlag = new RoutedHrsCommand(new Guid("5a3655c0-945f-4b9a-ba66-2d4f6872c685"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._userPreferencesSetFlagText, Localized._userPreferencesSetFlagName);
		private static RoutedHrsCommand _openpushstudies = new RoutedHrsCommand(new Guid("2acd14c2-1fa0-43ae-b06c-9eecf67b87c9"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._openpushstudiesText, Localized._openpushstudiesName);
		/// <summary>
		/// The class-type argument combines KeyDownClass and MouseButtonUpClass with a bitwise OR.
		/// This treats HrsCommandClassTypes as a set of bit flags, and it is the only initializer
		/// in this class that sets more than one.
		/// </summary>
		private static RoutedHrsCommand _closeDICOMHeaderViewer = new RoutedHrsCommand(new Guid("8acd5dc2-9f80-44dd-88c5-828c6b71851b"), CommandCategories.None, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None, Localized._closeDICOMHeaderViewerText, Localized._closeDICOMHeaderViewerName);
		private static RoutedHrsCommand _hideAnnotationconfigurationpanel = new RoutedHrsCommand(new Guid("11973ec4-8d63-4855-aca5-be53de345eb9"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideAnnotationconfigurationpanelText, Localized._hideAnnotationconfigurationpanelName);
		/// <summary>
		/// _editStudyInformation, like _editPatientInformation, uses KeyDownClass alone. Any change
		/// to how edit commands are classified has to be made in both initializers.
		/// </summary>
		private static RoutedHrsCommand _editStudyInformation = new RoutedHrsCommand(new Guid("6384d4c4-de92-4e6c-821f-679eede493b3"), CommandCategories.None, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._editStudyInformationText, Localized._editStudyInformationName);
		private static RoutedHrsCommand _applicationHelp = new RoutedHrsCommand(new Guid("25a712c5-9b74-4f4a-b679-b6b392f00c60"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._applicationHelpText, Localized._applicationHelpName);
		private static RoutedHrsCommand _userPreferencesResetFlag = new RoutedHrsCommand(new Guid("0e28afc5-46ab-480f-87c2-b7286e170783"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._userPreferencesResetFlagText, Localized._userPreferencesResetFlagName);
		private static RoutedHrsCommand _showimagesofspecifiedpatientandstudy = new RoutedHrsCommand(new Guid("a6ab70c6-362c-48b5-99cf-50aeda5df19c"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showimagesofspecifiedpatientandstudyText, Localized._showimagesofspecifiedpatientandstudyName);
		private static RoutedHrsCommand _showCrossReferenceLineforCurrentFrame = new RoutedHrsCommand(new Guid("002a37c9-ad01-4bf9-bdc3-8102bb1b147c"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showCrossReferenceLineforCurrentFrameText, Localized._showCrossReferenceLineforCurrentFrameName);
		private static RoutedHrsCommand _markerPositionChanged = new RoutedHrsCommand(new Guid("f673a9c9-3d6d-441c-bfcb-9fb9483bdd8a"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._markerPositionChangedText, Localized._markerPositionChangedName);
		private static RoutedHrsCommand _hoveroverViewport = new RoutedHrsCommand(new Guid("ddaeefc9-293c-4810-bb3d-d20c14997d38"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hoveroverViewportText, Localized._hoveroverViewportName);
		private static RoutedHrsCommand _executeOAFfunctionality = new RoutedHrsCommand(new Guid("2b0755ca-d48c-4254-987e-5c8ef7e22698"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._executeOAFfunctionalityText, Localized._executeOAFfunctionalityName);
		private static RoutedHrsCommand _stopallsync = new RoutedHrsCommand(new Guid("af73ecca-e940-48bb-96eb-ee91bfb1d422"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._stopallsyncText, Localized._stopallsyncName);
		private static RoutedHrsCommand _quadrantZoomAutoLeaveAll = new RoutedHrsCommand(new Guid("48a2f3ca-9c7d-451b-91a2-a88935446df0"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._quadrantZoomAutoLeaveAllText, Localized._quadrantZoomAutoLeaveAllName);
		private static RoutedHrsCommand _displayMenuConfigurationPanel = new RoutedHrsCommand(new Guid("dcb505ce-cc2f-47d3-af2e-fa788c070de7"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displayMenuConfigurationPanelText, Localized._displayMenuConfigurationPanelName);
		private static RoutedHrsCommand _cADMarksPresentation1 = new RoutedHrsCommand(new Guid("0fdd3ccf-db36-416c-bae1-87bbe9a44099"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._cADMarksPresentation1Text, Localized._cADMarksPresentation1Name);
		private static RoutedHrsCommand _hidestartuplist = new RoutedHrsCommand(new Guid("4732abd1-3e26-4a2c-a161-da5e5f011e1f"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hidestartuplistText, Localized._hidestartuplistName);
		private static RoutedHrsCommand _hideAssignStudyconfigurationpanel = new RoutedHrsCommand(new Guid("ff1ab9d5-246a-4c55-8397-7fb3a2728581"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideAssignStudyconfigurationpanelText, Localized._hideAssignStudyconfigurationpanelName);
		private static RoutedHrsCommand _setautoopennextstudyoption = new RoutedHrsCommand(new Guid("7162f7d5-b1bb-457a-9653-46104496a79d"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._setautoopennextstudyoptionText, Localized._setautoopennextstudyoptionName);
		private static RoutedHrsCommand _hideNMViewerconfigurationpanel = new RoutedHrsCommand(new Guid("ed1a86d6-01ad-4547-ba93-27f829917597"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideNMViewerconfigurationpanelText, Localized._hideNMViewerconfigurationpanelName);
		private static RoutedHrsCommand _handlePushPollingSettingchanged = new RoutedHrsCommand(new Guid("1babf8d8-3735-45fc-aa46-4c4b30dbc264"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._handlePushPollingSettingchangedText, Localized._handlePushPollingSettingchangedName);
		private static RoutedHrsCommand _quadrantZoomAutoLeaveThis = new RoutedHrsCommand(new Guid("a29d27da-c59c-4209-b57d-bb048c1af3a7"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._quadrantZoomAutoLeaveThisText, Localized._quadrantZoomAutoLeaveThisName);
		private static RoutedHrsCommand _modewave1 = new RoutedHrsCommand(new Guid("3013a0dd-247e-410d-8ae2-138983f450b8"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._modewave1Text, Localized._modewave1Name);
		private static RoutedHrsCommand _openstudies = new RoutedHrsCommand(new Guid("b701e7dd-569a-4220-a452-ce435b0e3764"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._openstudiesText, Localized._openstudiesName);
		private static RoutedHrsCommand _restartpush = new RoutedHrsCommand(new Guid("bdee65de-dba7-4005-9c79-6d2484c66edd"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._restartpushText, Localized._restartpushName);
		private static RoutedHrsCommand _displayMenuConfigurationPanel1 = new RoutedHrsCommand(new Guid("a78b85e1-16dd-43c8-b486-13e476687e50"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._displayMenuConfigurationPanel1Text, Localized._displayMenuConfigurationPanel1Name);
		private static RoutedHrsCommand _modeLoop1 = new RoutedHrsCommand(new Guid("85a7f8e6-0616-40de-8162-914e911c90ea"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._modeLoop1Text, Localized._modeLoop1Name);
		private static RoutedHrsCommand _quadrantZoomSizeOrMove = new RoutedHrsCommand(new Guid("8d04a9e7-39d6-4832-bc21-bd0433a2bb01"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._quadrantZoomSizeOrMoveText, Localized._quadrantZoomSizeOrMoveName);
		private static RoutedHrsCommand _hideAutoDisplayconfigurationpanel = new RoutedHrsCommand(new Guid("5044e3e8-64c6-49a9-acb8-8b9f78264a35"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideAutoDisplayconfigurationpanelText, Localized._hideAutoDisplayconfigurationpanelName);
		private static RoutedHrsCommand _selectionToolActivate1 = new RoutedHrsCommand(new Guid("f5a6ebe8-c23f-4732-b9a1-0c25b6f89496"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._selectionToolActivate1Text, Localized._selectionToolActivate1Name);
		private static RoutedHrsCommand _openStudy = new RoutedHrsCommand(new Guid("7d2e32ee-8d75-47a7-944c-091374127aad"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._openStudyText, Localized._openStudyName);
		/// <summary>
		/// _help uses KeyDownClass, whereas _applicationHelp earlier in the region uses
		/// ExplicitClass. The two help commands are classified differently by their construction
		/// alone.
		/// </summary>
		private static RoutedHrsCommand _help = new RoutedHrsCommand(new Guid("a0d201ef-b80e-431d-bd75-f04392f8f8ab"), CommandCategories.None, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._helpText, Localized._helpName);
		private static RoutedHrsCommand _showNMViewerconfigurationpanel = new RoutedHrsCommand(new Guid("c861b8f0-a4be-4f72-a9c2-d0f5941f622a"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showNMViewerconfigurationpanelText, Localized._showNMViewerconfigurationpanelName);
		private static RoutedHrsCommand _zoomPanDisplay = new RoutedHrsCommand(new Guid("d3887ff1-59b6-43f8-b4ce-3162be44105c"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._zoomPanDisplayText, Localized._zoomPanDisplayName);
		private static RoutedHrsCommand _openstudiesincontext = new RoutedHrsCommand(new Guid("c86f8cf4-f1c6-4b50-9edf-47e73e34bd37"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._openstudiesincontextText, Localized._openstudiesincontextName);
		private static RoutedHrsCommand _initApplication = new RoutedHrsCommand(new Guid("3fd06df5-3a80-4f11-a4a3-0640b1ac22ab"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._initApplicationText, Localized._initApplicationName);
		private static RoutedHrsCommand _userPreferencesDeactivate = new RoutedHrsCommand(new Guid("8163bcf6-cae6-400c-985e-9e5a6e0e9c1b"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._userPreferencesDeactivateText, Localized._userPreferencesDeactivateName);
		private static RoutedHrsCommand _hideUserInteractionconfigurationpanel1 = new RoutedHrsCommand(new Guid("efc2fdf7-df37-4fee-b812-ff4cc21403a1"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._hideUserInteractionconfigurationpanel1Text, Localized._hideUserInteractionconfigurationpanel1Name);
		private static RoutedHrsCommand _siteshortcutsDisplay = new RoutedHrsCommand(new Guid("97295ef8-39bc-4afc-a4ac-7d63aa630ed2"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._siteshortcutsDisplayText, Localized._siteshortcutsDisplayName);
		/// <summary>
		/// _disablepush is the final initializer in the region. Appending new fields here makes
		/// them initialize after every existing command. Field order has no effect on which
		/// instance each property returns, only on creation order during type initialization.
		/// </summary>
		private static RoutedHrsCommand _disablepush = new RoutedHrsCommand(new Guid("689cf1fa-ee27-4f2a-86d3-7a0a2f380a67"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._disablepushText, Localized._disablepushName);
		#endregion
	}
}
#pragma warning restore 0618
