namespace Valvaren.Hrs {
    internal partial class Localized {
        
        internal static string _getthepathtoactiveimageDICOMfileText {
            get {
                return ResourceManager.GetString("_getthepathtoactiveimageDICOMfileText", resourceCulture);
            }
        }
        
        internal static string _gotoNextAvailableStudyName {
            get {
                return ResourceManager.GetString("_gotoNextAvailableStudyName", resourceCulture);
            }
        }
        
        internal static string _gotoNextAvailableStudyText {
            get {
                return ResourceManager.GetString("_gotoNextAvailableStudyText", resourceCulture);
            }
        }
        
        internal static string _gotoPreviousAvailableStudyName {
            get {
                return ResourceManager.GetString("_gotoPreviousAvailableStudyName", resourceCulture);
            }
        }
        
        internal static string _gotoPreviousAvailableStudyText {
            get {
                return ResourceManager.GetString("_gotoPreviousAvailableStudyText", resourceCulture);
            }
        }
        
        internal static string _handlePushPollingSettingchangedName {
            get {
                return ResourceManager.GetString("_handlePushPollingSettingchangedName", resourceCulture);
            }
        }
        
        internal static string _handlePushPollingSettingchangedText {
            get {
                return ResourceManager.GetString("_handlePushPollingSettingchangedText", resourceCulture);
            }
        }
        
        internal static string _helpName {
            get {
                return ResourceManager.GetString("_helpName", resourceCulture);
            }
        }
        
        internal static string _helpText {
            get {
                return ResourceManager.GetString("_helpText", resourceCulture);
            }
        }
        
        internal static string _hideAllCrossReferenceLinesName {
            get {
                return ResourceManager.GetString("_hideAllCrossReferenceLinesName", resourceCulture);
            }
        }
        
        internal static string _hideAllCrossReferenceLinesText {
            get {
                return ResourceManager.GetString("_hideAllCrossReferenceLinesText", resourceCulture);
            }
        }
        
        internal static string _hideAnnotationconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideAnnotationconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideAnnotationconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideAnnotationconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hideAppearanceconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideAppearanceconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideAppearanceconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideAppearanceconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hideAssignStudyconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideAssignStudyconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideAssignStudyconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideAssignStudyconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hideAutoDimpreferencepanelName {
            get {
                return ResourceManager.GetString("_hideAutoDimpreferencepanelName", resourceCulture);
            }
        }
        
        internal static string _hideAutoDimpreferencepanelText {
            get {
                return ResourceManager.GetString("_hideAutoDimpreferencepanelText", resourceCulture);
            }
        }
        
        internal static string _hideAutoDisplayconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideAutoDisplayconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideAutoDisplayconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideAutoDisplayconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hideConfirmationconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideConfirmationconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideConfirmationconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideConfirmationconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hideDisplayProtocolPreferencePanelName {
            get {
                return ResourceManager.GetString("_hideDisplayProtocolPreferencePanelName", resourceCulture);
            }
        }
        
        internal static string _hideDisplayProtocolPreferencePanelText {
            get {
                return ResourceManager.GetString("_hideDisplayProtocolPreferencePanelText", resourceCulture);
            }
        }
        
        internal static string _hideFlaggingPreferencesName {
            get {
                return ResourceManager.GetString("_hideFlaggingPreferencesName", resourceCulture);
            }
        }
        
        internal static string _hideFlaggingPreferencesText {
            get {
                return ResourceManager.GetString("_hideFlaggingPreferencesText", resourceCulture);
            }
        }
        
        internal static string _hideHistoricalSimilarImagesconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideHistoricalSimilarImagesconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideHistoricalSimilarImagesconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideHistoricalSimilarImagesconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hideMenuConfigurationPanel1Name {
            get {
                return ResourceManager.GetString("_hideMenuConfigurationPanel1Name", resourceCulture);
            }
        }
        
        internal static string _hideMenuConfigurationPanel1Text {
            get {
                return ResourceManager.GetString("_hideMenuConfigurationPanel1Text", resourceCulture);
            }
        }
        
        internal static string _hideMenuConfigurationPanelName {
            get {
                return ResourceManager.GetString("_hideMenuConfigurationPanelName", resourceCulture);
            }
        }
        
        internal static string _hideMenuConfigurationPanelText {
            get {
                return ResourceManager.GetString("_hideMenuConfigurationPanelText", resourceCulture);
            }
        }
        
        internal static string _hideNMViewerconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideNMViewerconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideNMViewerconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideNMViewerconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hideNotificationconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideNotificationconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideNotificationconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideNotificationconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hidePowerScrollingconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hidePowerScrollingconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hidePowerScrollingconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hidePowerScrollingconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hidePreferredLanguagePreferencePanelName {
            get {
                return ResourceManager.GetString("_hidePreferredLanguagePreferencePanelName", resourceCulture);
            }
        }
        
        internal static string _hidePreferredLanguagePreferencePanelText {
            get {
                return ResourceManager.GetString("_hidePreferredLanguagePreferencePanelText", resourceCulture);
            }
        }
        
        internal static string _hidestartuplistName {
            get {
                return ResourceManager.GetString("_hidestartuplistName", resourceCulture);
            }
        }
        
        internal static string _hidestartuplistText {
            get {
                return ResourceManager.GetString("_hidestartuplistText", resourceCulture);
            }
        }
        
        internal static string _hideStudylistconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideStudylistconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideStudylistconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideStudylistconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _hideThumbnailPanelName {
            get {
                return ResourceManager.GetString("_hideThumbnailPanelName", resourceCulture);
            }
        }
        
        internal static string _hideThumbnailPanelText {
            get {
                return ResourceManager.GetString("_hideThumbnailPanelText", resourceCulture);
            }
        }
        
        internal static string _hideUserInteractionconfigurationpanel1Name {
            get {
                return ResourceManager.GetString("_hideUserInteractionconfigurationpanel1Name", resourceCulture);
            }
        }
        
        internal static string _hideUserInteractionconfigurationpanel1Text {
            get {
                return ResourceManager.GetString("_hideUserInteractionconfigurationpanel1Text", resourceCulture);
            }
        }
        
        internal static string _hideUserInteractionconfigurationpanelName {
            get {
                return ResourceManager.GetString("_hideUserInteractionconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _hideUserInteractionconfigurationpanelText {
            get {
                return ResourceManager.GetString("_hideUserInteractionconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _historicalSimilarImagesFloatWindowClosedName {
            get {
                return ResourceManager.GetString("_historicalSimilarImagesFloatWindowClosedName", resourceCulture);
            }
        }
        
        internal static string _historicalSimilarImagesFloatWindowClosedText {
            get {
                return ResourceManager.GetString("_historicalSimilarImagesFloatWindowClosedText", resourceCulture);
            }
        }
        
        internal static string _hounsfeldIntensityUnitLabel {
            get {
                return ResourceManager.GetString("_hounsfeldIntensityUnitLabel", resourceCulture);
            }
        }
        
        internal static string _hoveroverViewportName {
            get {
                return ResourceManager.GetString("_hoveroverViewportName", resourceCulture);
            }
        }
        
        internal static string _hoveroverViewportText {
            get {
                return ResourceManager.GetString("_hoveroverViewportText", resourceCulture);
            }
        }
        
        internal static string _illuminateallauxiliarymonitorsName {
            get {
                return ResourceManager.GetString("_illuminateallauxiliarymonitorsName", resourceCulture);
            }
        }
        
        internal static string _illuminateallauxiliarymonitorsText {
            get {
                return ResourceManager.GetString("_illuminateallauxiliarymonitorsText", resourceCulture);
            }
        }
        
        internal static string _iMAGEVIEWPORTCHANGEDZOOMName {
            get {
                return ResourceManager.GetString("_iMAGEVIEWPORTCHANGEDZOOMName", resourceCulture);
            }
        }
        
        internal static string _iMAGEVIEWPORTCHANGEDZOOMText {
            get {
                return ResourceManager.GetString("_iMAGEVIEWPORTCHANGEDZOOMText", resourceCulture);
            }
        }
        
        internal static string _iMAGEVIEWPORTCREATEDName {
            get {
                return ResourceManager.GetString("_iMAGEVIEWPORTCREATEDName", resourceCulture);
            }
        }
        
        internal static string _iMAGEVIEWPORTCREATEDText {
            get {
                return ResourceManager.GetString("_iMAGEVIEWPORTCREATEDText", resourceCulture);
            }
        }
        
        internal static string _iMAGEVIEWPORTDESTROYEDName {
            get {
                return ResourceManager.GetString("_iMAGEVIEWPORTDESTROYEDName", resourceCulture);
            }
        }
        
        internal static string _iMAGEVIEWPORTDESTROYEDText {
            get {
                return ResourceManager.GetString("_iMAGEVIEWPORTDESTROYEDText", resourceCulture);
            }
        }
        
        internal static string _initApplicationName {
            get {
                return ResourceManager.GetString("_initApplicationName", resourceCulture);
            }
        }
        
        internal static string _initApplicationText {
            get {
                return ResourceManager.GetString("_initApplicationText", resourceCulture);
            }
        }
        
        internal static string _initializetheOAFCSFToolName {
            get {
                return ResourceManager.GetString("_initializetheOAFCSFToolName", resourceCulture);
            }
        }
        
        internal static string _initializetheOAFCSFToolText {
            get {
                return ResourceManager.GetString("_initializetheOAFCSFToolText", resourceCulture);
            }
        }
        
        internal static string _initiateUIrefreshName {
            get {
                return ResourceManager.GetString("_initiateUIrefreshName", resourceCulture);
            }
        }
        
        internal static string _initiateUIrefreshText {
            get {
                return ResourceManager.GetString("_initiateUIrefreshText", resourceCulture);
            }
        }
        
        internal static string _intensityAnalysisName {
            get {
                return ResourceManager.GetString("_intensityAnalysisName", resourceCulture);
            }
        }
        
        internal static string _intensityAnalysisText {
            get {
                return ResourceManager.GetString("_intensityAnalysisText", resourceCulture);
            }
        }
        
        internal static string _interactivePanName {
            get {
                return ResourceManager.GetString("_interactivePanName", resourceCulture);
            }
        }
        
        internal static string _interactivePanText {
            get {
                return ResourceManager.GetString("_interactivePanText", resourceCulture);
            }
        }
        
        internal static string _interactiveScrollToPointName {
            get {
                return ResourceManager.GetString("_interactiveScrollToPointName", resourceCulture);
            }
        }
        
        internal static string _interactiveScrollToPointText {
            get {
                return ResourceManager.GetString("_interactiveScrollToPointText", resourceCulture);
            }
        }
        
        internal static string _interactiveZoomInPlaceName {
            get {
                return ResourceManager.GetString("_interactiveZoomInPlaceName", resourceCulture);
            }
        }
        
        internal static string _interactiveZoomInPlaceText {
            get {
                return ResourceManager.GetString("_interactiveZoomInPlaceText", resourceCulture);
            }
        }
        
        internal static string _interactiveZoomPanName {
            get {
                return ResourceManager.GetString("_interactiveZoomPanName", resourceCulture);
            }
        }
        
        internal static string _interactiveZoomPanText {
            get {
                return ResourceManager.GetString("_interactiveZoomPanText", resourceCulture);
            }
        }
        
        internal static string _invertImageSeriesName {
            get {
                return ResourceManager.GetString("_invertImageSeriesName", resourceCulture);
            }
        }
        
        internal static string _invertImageSeriesText {
            get {
                return ResourceManager.GetString("_invertImageSeriesText", resourceCulture);
            }
        }
        
        internal static string _invokeManageStagesName {
            get {
                return ResourceManager.GetString("_invokeManageStagesName", resourceCulture);
            }
        }
        
        internal static string _invokeManageStagesText {
            get {
                return ResourceManager.GetString("_invokeManageStagesText", resourceCulture);
            }
        }
        
        internal static string _jumptoEndName {
            get {
                return ResourceManager.GetString("_jumptoEndName", resourceCulture);
            }
        }
        
        internal static string _jumptoEndText {
            get {
                return ResourceManager.GetString("_jumptoEndText", resourceCulture);
            }
        }
        
        internal static string _jumptoImageName {
            get {
                return ResourceManager.GetString("_jumptoImageName", resourceCulture);
            }
        }
        
        internal static string _jumptoImageText {
            get {
                return ResourceManager.GetString("_jumptoImageText", resourceCulture);
            }
        }
        
        internal static string _jumpToMiddleName {
            get {
                return ResourceManager.GetString("_jumpToMiddleName", resourceCulture);
            }
        }
        
        internal static string _jumpToMiddleText {
            get {
                return ResourceManager.GetString("_jumpToMiddleText", resourceCulture);
            }
        }
        
        internal static string _jumpToStartName {
            get {
                return ResourceManager.GetString("_jumpToStartName", resourceCulture);
            }
        }
        
        internal static string _jumpToStartText {
            get {
                return ResourceManager.GetString("_jumpToStartText", resourceCulture);
            }
        }
        
        internal static string _labelDiskName {
            get {
                return ResourceManager.GetString("_labelDiskName", resourceCulture);
            }
        }
        
        internal static string _labelDiskText {
            get {
                return ResourceManager.GetString("_labelDiskText", resourceCulture);
            }
        }
        
        internal static string _labelVertebraeName {
            get {
                return ResourceManager.GetString("_labelVertebraeName", resourceCulture);
            }
        }
        
        internal static string _labelVertebraeText {
            get {
                return ResourceManager.GetString("_labelVertebraeText", resourceCulture);
            }
        }
        
        internal static string _launchmagnifyingglass1Name {
            get {
                return ResourceManager.GetString("_launchmagnifyingglass1Name", resourceCulture);
            }
        }
        
        internal static string _launchmagnifyingglass1Text {
            get {
                return ResourceManager.GetString("_launchmagnifyingglass1Text", resourceCulture);
            }
        }
        
        internal static string _launchmagnifyingglassName {
            get {
                return ResourceManager.GetString("_launchmagnifyingglassName", resourceCulture);
            }
        }
        
        internal static string _launchmagnifyingglassText {
            get {
                return ResourceManager.GetString("_launchmagnifyingglassText", resourceCulture);
            }
        }
        
        internal static string _layoutTestProfileName {
            get {
                return ResourceManager.GetString("_layoutTestProfileName", resourceCulture);
            }
        }
        
        internal static string _layoutTestProfileText {
            get {
                return ResourceManager.GetString("_layoutTestProfileText", resourceCulture);
            }
        }
        
        internal static string _leftMouseClickonSequenceViewportName {
            get {
                return ResourceManager.GetString("_leftMouseClickonSequenceViewportName", resourceCulture);
            }
        }
        
        internal static string _leftMouseClickonSequenceViewportText {
            get {
                return ResourceManager.GetString("_leftMouseClickonSequenceViewportText", resourceCulture);
            }
        }
        
        internal static string _lifeSizeName {
            get {
                return ResourceManager.GetString("_lifeSizeName", resourceCulture);
            }
        }
        
        internal static string _lifeSizeText {
            get {
                return ResourceManager.GetString("_lifeSizeText", resourceCulture);
            }
        }
        
        internal static string _linearDistanceName {
            get {
                return ResourceManager.GetString("_linearDistanceName", resourceCulture);
            }
        }
        
        internal static string _linearDistanceText {
            get {
                return ResourceManager.GetString("_linearDistanceText", resourceCulture);
            }
        }
        
        internal static string _linkAllName {
            get {
                return ResourceManager.GetString("_linkAllName", resourceCulture);
            }
        }
        
        internal static string _linkAllText {
            get {
                return ResourceManager.GetString("_linkAllText", resourceCulture);
            }
        }
        
        internal static string _linkSequenceName {
            get {
                return ResourceManager.GetString("_linkSequenceName", resourceCulture);
            }
        }
        
        internal static string _linkSequenceText {
            get {
                return ResourceManager.GetString("_linkSequenceText", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkCancelName {
            get {
                return ResourceManager.GetString("_loadBookmarkCancelName", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkCancelText {
            get {
                return ResourceManager.GetString("_loadBookmarkCancelText", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkLoadName {
            get {
                return ResourceManager.GetString("_loadBookmarkLoadName", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkLoadText {
            get {
                return ResourceManager.GetString("_loadBookmarkLoadText", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkName {
            get {
                return ResourceManager.GetString("_loadBookmarkName", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkNoBookmarkErrorName {
            get {
                return ResourceManager.GetString("_loadBookmarkNoBookmarkErrorName", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkNoBookmarkErrorText {
            get {
                return ResourceManager.GetString("_loadBookmarkNoBookmarkErrorText", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkOkApplyName {
            get {
                return ResourceManager.GetString("_loadBookmarkOkApplyName", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkOkApplyText {
            get {
                return ResourceManager.GetString("_loadBookmarkOkApplyText", resourceCulture);
            }
        }
        
        internal static string _loadBookmarkText {
            get {
                return ResourceManager.GetString("_loadBookmarkText", resourceCulture);
            }
        }
        
        internal static string _loadPresentationName {
            get {
                return ResourceManager.GetString("_loadPresentationName", resourceCulture);
            }
        }
        
        internal static string _loadPresentationText {
            get {
                return ResourceManager.GetString("_loadPresentationText", resourceCulture);
            }
        }
        
        internal static string _loadWorkingAnnotationSetforActiveSeriesName {
            get {
                return ResourceManager.GetString("_loadWorkingAnnotationSetforActiveSeriesName", resourceCulture);
            }
        }
        
        internal static string _loadWorkingAnnotationSetforActiveSeriesText {
            get {
                return ResourceManager.GetString("_loadWorkingAnnotationSetforActiveSeriesText", resourceCulture);
            }
        }
        
        internal static string _loadWorkingAnnotationSetforActiveStudyName {
            get {
                return ResourceManager.GetString("_loadWorkingAnnotationSetforActiveStudyName", resourceCulture);
            }
        }
        
        internal static string _loadWorkingAnnotationSetforActiveStudyText {
            get {
                return ResourceManager.GetString("_loadWorkingAnnotationSetforActiveStudyText", resourceCulture);
            }
        }
        
        internal static string _makeCurrentActiveImageName {
            get {
                return ResourceManager.GetString("_makeCurrentActiveImageName", resourceCulture);
            }
        }
        
        internal static string _makeCurrentActiveImageText {
            get {
                return ResourceManager.GetString("_makeCurrentActiveImageText", resourceCulture);
            }
        }
        
        internal static string _makeCurrentActiveSeriesName {
            get {
                return ResourceManager.GetString("_makeCurrentActiveSeriesName", resourceCulture);
            }
        }
        
        internal static string _makeCurrentActiveSeriesText {
            get {
                return ResourceManager.GetString("_makeCurrentActiveSeriesText", resourceCulture);
            }
        }
        
        internal static string _makecurrentdefaultDPFalternateName {
            get {
                return ResourceManager.GetString("_makecurrentdefaultDPFalternateName", resourceCulture);
            }
        }
        
        internal static string _makecurrentdefaultDPFalternateText {
            get {
                return ResourceManager.GetString("_makecurrentdefaultDPFalternateText", resourceCulture);
            }
        }
        
        internal static string _makecurrentDPFdefaultName {
            get {
                return ResourceManager.GetString("_makecurrentDPFdefaultName", resourceCulture);
            }
        }
        
        internal static string _makecurrentDPFdefaultText {
            get {
                return ResourceManager.GetString("_makecurrentDPFdefaultText", resourceCulture);
            }
        }
        
        internal static string _makeCurrentName {
            get {
                return ResourceManager.GetString("_makeCurrentName", resourceCulture);
            }
        }
        
        internal static string _makeCurrentSelectedImagesinSeriesName {
            get {
                return ResourceManager.GetString("_makeCurrentSelectedImagesinSeriesName", resourceCulture);
            }
        }
        
        internal static string _makeCurrentSelectedImagesinSeriesText {
            get {
                return ResourceManager.GetString("_makeCurrentSelectedImagesinSeriesText", resourceCulture);
            }
        }
        
        internal static string _makeCurrentText {
            get {
                return ResourceManager.GetString("_makeCurrentText", resourceCulture);
            }
        }
        
        internal static string _manageDisplayProtocolsName {
            get {
                return ResourceManager.GetString("_manageDisplayProtocolsName", resourceCulture);
            }
        }
        
        internal static string _manageDisplayProtocolsText {
            get {
                return ResourceManager.GetString("_manageDisplayProtocolsText", resourceCulture);
            }
        }
        
        internal static string _manageprintjobsName {
            get {
                return ResourceManager.GetString("_manageprintjobsName", resourceCulture);
            }
        }
        
        internal static string _manageprintjobsText {
            get {
                return ResourceManager.GetString("_manageprintjobsText", resourceCulture);
            }
        }
        
        internal static string _manuallySelectDisplayProtocolName {
            get {
                return ResourceManager.GetString("_manuallySelectDisplayProtocolName", resourceCulture);
            }
        }
        
        internal static string _manuallySelectDisplayProtocolText {
            get {
                return ResourceManager.GetString("_manuallySelectDisplayProtocolText", resourceCulture);
            }
        }
        
        internal static string _markerPositionChangedName {
            get {
                return ResourceManager.GetString("_markerPositionChangedName", resourceCulture);
            }
        }
        
        internal static string _markerPositionChangedText {
            get {
                return ResourceManager.GetString("_markerPositionChangedText", resourceCulture);
            }
        }
        
        internal static string _markStudyasDictatedName {
            get {
                return ResourceManager.GetString("_markStudyasDictatedName", resourceCulture);
            }
        }
        
        internal static string _markStudyasDictatedText {
            get {
                return ResourceManager.GetString("_markStudyasDictatedText", resourceCulture);
            }
        }
        
        internal static string _markStudyasNeedingOverReadName {
            get {
                return ResourceManager.GetString("_markStudyasNeedingOverReadName", resourceCulture);
            }
        }
        
        internal static string _markStudyasNeedingOverReadText {
            get {
                return ResourceManager.GetString("_markStudyasNeedingOverReadText", resourceCulture);
            }
        }
        
        internal static string _markStudyasPerformedName {
            get {
                return ResourceManager.GetString("_markStudyasPerformedName", resourceCulture);
            }
        }
        
        internal static string _markStudyasPerformedText {
            get {
                return ResourceManager.GetString("_markStudyasPerformedText", resourceCulture);
            }
        }
        
        internal static string _markStudyasReportedName {
            get {
                return ResourceManager.GetString("_markStudyasReportedName", resourceCulture);
            }
        }
        
        internal static string _markStudyasReportedText {
            get {
                return ResourceManager.GetString("_markStudyasReportedText", resourceCulture);
            }
        }
        
        internal static string _markStudyasReviewedName {
            get {
                return ResourceManager.GetString("_markStudyasReviewedName", resourceCulture);
            }
        }
        
        internal static string _markStudyasReviewedText {
            get {
                return ResourceManager.GetString("_markStudyasReviewedText", resourceCulture);
            }
        }
        
        internal static string _markStudyasTranscribedName {
            get {
                return ResourceManager.GetString("_markStudyasTranscribedName", resourceCulture);
            }
        }
        
        internal static string _markStudyasTranscribedText {
            get {
                return ResourceManager.GetString("_markStudyasTranscribedText", resourceCulture);
            }
        }
        
        internal static string _matchMGTissueROISelectedName {
            get {
                return ResourceManager.GetString("_matchMGTissueROISelectedName", resourceCulture);
            }
        }
        
        internal static string _matchMGTissueROISelectedText {
            get {
                return ResourceManager.GetString("_matchMGTissueROISelectedText", resourceCulture);
            }
        }
        
        internal static string _matchMGTissueROIVisibleName {
            get {
                return ResourceManager.GetString("_matchMGTissueROIVisibleName", resourceCulture);
            }
        }
        
        internal static string _matchMGTissueROIVisibleText {
            get {
                return ResourceManager.GetString("_matchMGTissueROIVisibleText", resourceCulture);
            }
        }
        
        internal static string _matchROIName {
            get {
                return ResourceManager.GetString("_matchROIName", resourceCulture);
            }
        }
        
        internal static string _matchROIText {
            get {
                return ResourceManager.GetString("_matchROIText", resourceCulture);
            }
        }
        
        internal static string _mGHistoricalSimilarImagesName {
            get {
                return ResourceManager.GetString("_mGHistoricalSimilarImagesName", resourceCulture);
            }
        }
        
        internal static string _mGHistoricalSimilarImagesText {
            get {
                return ResourceManager.GetString("_mGHistoricalSimilarImagesText", resourceCulture);
            }
        }
        
        internal static string _minimalTextName {
            get {
                return ResourceManager.GetString("_minimalTextName", resourceCulture);
            }
        }
        
        internal static string _minimalTextText {
            get {
                return ResourceManager.GetString("_minimalTextText", resourceCulture);
            }
        }
        
        internal static string _minTextModeName {
            get {
                return ResourceManager.GetString("_minTextModeName", resourceCulture);
            }
        }
        
        internal static string _minTextModeText {
            get {
                return ResourceManager.GetString("_minTextModeText", resourceCulture);
            }
        }
        
        internal static string _modeLoop1Name {
            get {
                return ResourceManager.GetString("_modeLoop1Name", resourceCulture);
            }
        }
        
        internal static string _modeLoop1Text {
            get {
                return ResourceManager.GetString("_modeLoop1Text", resourceCulture);
            }
        }
        
        internal static string _modeLoopName {
            get {
                return ResourceManager.GetString("_modeLoopName", resourceCulture);
            }
        }
        
        internal static string _modeLoopText {
            get {
                return ResourceManager.GetString("_modeLoopText", resourceCulture);
            }
        }
        
        internal static string _moderunonce1Name {
            get {
                return ResourceManager.GetString("_moderunonce1Name", resourceCulture);
            }
        }
        
        internal static string _moderunonce1Text {
            get {
                return ResourceManager.GetString("_moderunonce1Text", resourceCulture);
            }
        }
        
        internal static string _moderunonceName {
            get {
                return ResourceManager.GetString("_moderunonceName", resourceCulture);
            }
        }
        
        internal static string _moderunonceText {
            get {
                return ResourceManager.GetString("_moderunonceText", resourceCulture);
            }
        }
        
        internal static string _modewave1Name {
            get {
                return ResourceManager.GetString("_modewave1Name", resourceCulture);
            }
        }
        
        internal static string _modewave1Text {
            get {
                return ResourceManager.GetString("_modewave1Text", resourceCulture);
            }
        }
        
        internal static string _modewaveName {
            get {
                return ResourceManager.GetString("_modewaveName", resourceCulture);
            }
        }
        
        internal static string _modewaveText {
            get {
                return ResourceManager.GetString("_modewaveText", resourceCulture);
            }
        }
        
        internal static string _moveMagnifyingGlassName {
            get {
                return ResourceManager.GetString("_moveMagnifyingGlassName", resourceCulture);
            }
        }
        
        internal static string _moveMagnifyingGlassText {
            get {
                return ResourceManager.GetString("_moveMagnifyingGlassText", resourceCulture);
            }
        }
        
        internal static string _mprOnAuxScreenName {
            get {
                return ResourceManager.GetString("_mprOnAuxScreenName", resourceCulture);
            }
        }
        
        internal static string _mprOnAuxScreenText {
            get {
                return ResourceManager.GetString("_mprOnAuxScreenText", resourceCulture);
            }
        }
        
        internal static string _newanchorImageName {
            get {
                return ResourceManager.GetString("_newanchorImageName", resourceCulture);
            }
        }
        
        internal static string _newanchorImageText {
            get {
                return ResourceManager.GetString("_newanchorImageText", resourceCulture);
            }
        }
        
        internal static string _newAudioReportName {
            get {
                return ResourceManager.GetString("_newAudioReportName", resourceCulture);
            }
        }
        
        internal static string _newAudioReportText {
            get {
                return ResourceManager.GetString("_newAudioReportText", resourceCulture);
            }
        }
        
        internal static string _newJotDiagramName {
            get {
                return ResourceManager.GetString("_newJotDiagramName", resourceCulture);
            }
        }
        
        internal static string _newJotDiagramText {
            get {
                return ResourceManager.GetString("_newJotDiagramText", resourceCulture);
            }
        }
        
        internal static string _newReportName {
            get {
                return ResourceManager.GetString("_newReportName", resourceCulture);
            }
        }
        
        internal static string _newReportText {
            get {
                return ResourceManager.GetString("_newReportText", resourceCulture);
            }
        }
        
        internal static string _newVoiceClipName {
            get {
                return ResourceManager.GetString("_newVoiceClipName", resourceCulture);
            }
        }
        
        internal static string _newVoiceClipText {
            get {
                return ResourceManager.GetString("_newVoiceClipText", resourceCulture);
            }
        }
        
        internal static string _noName1Name {
            get {
                return ResourceManager.GetString("_noName1Name", resourceCulture);
            }
        }
        
        internal static string _noName1Text {
            get {
                return ResourceManager.GetString("_noName1Text", resourceCulture);
            }
        }
        
        internal static string _noName2Name {
            get {
                return ResourceManager.GetString("_noName2Name", resourceCulture);
            }
        }
        
        internal static string _noName2Text {
            get {
                return ResourceManager.GetString("_noName2Text", resourceCulture);
            }
        }
        
        internal static string _noNameName {
            get {
                return ResourceManager.GetString("_noNameName", resourceCulture);
            }
        }
        
        internal static string _noNameText {
            get {
                return ResourceManager.GetString("_noNameText", resourceCulture);
            }
        }
        
        internal static string _noneName {
            get {
                return ResourceManager.GetString("_noneName", resourceCulture);
            }
        }
    }
}
