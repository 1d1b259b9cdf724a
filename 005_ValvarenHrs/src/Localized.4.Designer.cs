namespace Valvaren.Hrs {
    internal partial class Localized {
        
        internal static string _saveSurveyWindowLayoutcinfigText {
            get {
                return ResourceManager.GetString("_saveSurveyWindowLayoutcinfigText", resourceCulture);
            }
        }
        
        internal static string _screenLayout1x1Name {
            get {
                return ResourceManager.GetString("_screenLayout1x1Name", resourceCulture);
            }
        }
        
        internal static string _screenLayout1x1Text {
            get {
                return ResourceManager.GetString("_screenLayout1x1Text", resourceCulture);
            }
        }
        
        internal static string _screenLayout1x2Name {
            get {
                return ResourceManager.GetString("_screenLayout1x2Name", resourceCulture);
            }
        }
        
        internal static string _screenLayout1x2Text {
            get {
                return ResourceManager.GetString("_screenLayout1x2Text", resourceCulture);
            }
        }
        
        internal static string _screenLayout2x1Name {
            get {
                return ResourceManager.GetString("_screenLayout2x1Name", resourceCulture);
            }
        }
        
        internal static string _screenLayout2x1Text {
            get {
                return ResourceManager.GetString("_screenLayout2x1Text", resourceCulture);
            }
        }
        
        internal static string _screenLayout2x2Name {
            get {
                return ResourceManager.GetString("_screenLayout2x2Name", resourceCulture);
            }
        }
        
        internal static string _screenLayout2x2Text {
            get {
                return ResourceManager.GetString("_screenLayout2x2Text", resourceCulture);
            }
        }
        
        internal static string _screenLayout3x3Name {
            get {
                return ResourceManager.GetString("_screenLayout3x3Name", resourceCulture);
            }
        }
        
        internal static string _screenLayout3x3Text {
            get {
                return ResourceManager.GetString("_screenLayout3x3Text", resourceCulture);
            }
        }
        
        internal static string _scrolltoPointName {
            get {
                return ResourceManager.GetString("_scrolltoPointName", resourceCulture);
            }
        }
        
        internal static string _scrolltoPointText {
            get {
                return ResourceManager.GetString("_scrolltoPointText", resourceCulture);
            }
        }
        
        internal static string _sculptName {
            get {
                return ResourceManager.GetString("_sculptName", resourceCulture);
            }
        }
        
        internal static string _sculptText {
            get {
                return ResourceManager.GetString("_sculptText", resourceCulture);
            }
        }
        
        internal static string _searchforStudiesbyPatientNameName {
            get {
                return ResourceManager.GetString("_searchforStudiesbyPatientNameName", resourceCulture);
            }
        }
        
        internal static string _searchforStudiesbyPatientNameText {
            get {
                return ResourceManager.GetString("_searchforStudiesbyPatientNameText", resourceCulture);
            }
        }
        
        internal static string _selectionChangedName {
            get {
                return ResourceManager.GetString("_selectionChangedName", resourceCulture);
            }
        }
        
        internal static string _selectionChangedText {
            get {
                return ResourceManager.GetString("_selectionChangedText", resourceCulture);
            }
        }
        
        internal static string _selectionToolActivate1Name {
            get {
                return ResourceManager.GetString("_selectionToolActivate1Name", resourceCulture);
            }
        }
        
        internal static string _selectionToolActivate1Text {
            get {
                return ResourceManager.GetString("_selectionToolActivate1Text", resourceCulture);
            }
        }
        
        internal static string _selectionToolActivateName {
            get {
                return ResourceManager.GetString("_selectionToolActivateName", resourceCulture);
            }
        }
        
        internal static string _selectionToolActivateText {
            get {
                return ResourceManager.GetString("_selectionToolActivateText", resourceCulture);
            }
        }
        
        internal static string _selectmultipleimagesName {
            get {
                return ResourceManager.GetString("_selectmultipleimagesName", resourceCulture);
            }
        }
        
        internal static string _selectmultipleimagesText {
            get {
                return ResourceManager.GetString("_selectmultipleimagesText", resourceCulture);
            }
        }
        
        internal static string _selectSeriesName {
            get {
                return ResourceManager.GetString("_selectSeriesName", resourceCulture);
            }
        }
        
        internal static string _selectSeriesText {
            get {
                return ResourceManager.GetString("_selectSeriesText", resourceCulture);
            }
        }
        
        internal static string _selectsingleimageName {
            get {
                return ResourceManager.GetString("_selectsingleimageName", resourceCulture);
            }
        }
        
        internal static string _selectsingleimageText {
            get {
                return ResourceManager.GetString("_selectsingleimageText", resourceCulture);
            }
        }
        
        internal static string _setAnnotationControllerScopeName {
            get {
                return ResourceManager.GetString("_setAnnotationControllerScopeName", resourceCulture);
            }
        }
        
        internal static string _setAnnotationControllerScopeText {
            get {
                return ResourceManager.GetString("_setAnnotationControllerScopeText", resourceCulture);
            }
        }
        
        internal static string _setAnnotationModeDeleteAllName {
            get {
                return ResourceManager.GetString("_setAnnotationModeDeleteAllName", resourceCulture);
            }
        }
        
        internal static string _setAnnotationModeDeleteAllText {
            get {
                return ResourceManager.GetString("_setAnnotationModeDeleteAllText", resourceCulture);
            }
        }
        
        internal static string _setAnnotationModeName {
            get {
                return ResourceManager.GetString("_setAnnotationModeName", resourceCulture);
            }
        }
        
        internal static string _setAnnotationModeText {
            get {
                return ResourceManager.GetString("_setAnnotationModeText", resourceCulture);
            }
        }
        
        internal static string _setautoopennextstudyoptionName {
            get {
                return ResourceManager.GetString("_setautoopennextstudyoptionName", resourceCulture);
            }
        }
        
        internal static string _setautoopennextstudyoptionText {
            get {
                return ResourceManager.GetString("_setautoopennextstudyoptionText", resourceCulture);
            }
        }
        
        internal static string _setAutoOpenRefValueName {
            get {
                return ResourceManager.GetString("_setAutoOpenRefValueName", resourceCulture);
            }
        }
        
        internal static string _setAutoOpenRefValueText {
            get {
                return ResourceManager.GetString("_setAutoOpenRefValueText", resourceCulture);
            }
        }
        
        internal static string _setFlagImageName {
            get {
                return ResourceManager.GetString("_setFlagImageName", resourceCulture);
            }
        }
        
        internal static string _setFlagImageText {
            get {
                return ResourceManager.GetString("_setFlagImageText", resourceCulture);
            }
        }
        
        internal static string _setLabelDiskInViewName {
            get {
                return ResourceManager.GetString("_setLabelDiskInViewName", resourceCulture);
            }
        }
        
        internal static string _setLabelDiskInViewText {
            get {
                return ResourceManager.GetString("_setLabelDiskInViewText", resourceCulture);
            }
        }
        
        internal static string _setLabelVertebraeInViewName {
            get {
                return ResourceManager.GetString("_setLabelVertebraeInViewName", resourceCulture);
            }
        }
        
        internal static string _setLabelVertebraeInViewText {
            get {
                return ResourceManager.GetString("_setLabelVertebraeInViewText", resourceCulture);
            }
        }
        
        internal static string _setstagepositionName {
            get {
                return ResourceManager.GetString("_setstagepositionName", resourceCulture);
            }
        }
        
        internal static string _setstagepositionText {
            get {
                return ResourceManager.GetString("_setstagepositionText", resourceCulture);
            }
        }
        
        internal static string _showAllCrossReferenceLinesName {
            get {
                return ResourceManager.GetString("_showAllCrossReferenceLinesName", resourceCulture);
            }
        }
        
        internal static string _showAllCrossReferenceLinesText {
            get {
                return ResourceManager.GetString("_showAllCrossReferenceLinesText", resourceCulture);
            }
        }
        
        internal static string _showallhistoricalimagesinfloatingwindowName {
            get {
                return ResourceManager.GetString("_showallhistoricalimagesinfloatingwindowName", resourceCulture);
            }
        }
        
        internal static string _showallhistoricalimagesinfloatingwindowText {
            get {
                return ResourceManager.GetString("_showallhistoricalimagesinfloatingwindowText", resourceCulture);
            }
        }
        
        internal static string _showAllName {
            get {
                return ResourceManager.GetString("_showAllName", resourceCulture);
            }
        }
        
        internal static string _showAllText {
            get {
                return ResourceManager.GetString("_showAllText", resourceCulture);
            }
        }
        
        internal static string _showAnnotationconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showAnnotationconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showAnnotationconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showAnnotationconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showAppearanceconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showAppearanceconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showAppearanceconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showAppearanceconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showAssignStudyconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showAssignStudyconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showAssignStudyconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showAssignStudyconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showAutoDisplayconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showAutoDisplayconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showAutoDisplayconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showAutoDisplayconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showConfirmationconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showConfirmationconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showConfirmationconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showConfirmationconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showCrossReferenceLineforCurrentFrameName {
            get {
                return ResourceManager.GetString("_showCrossReferenceLineforCurrentFrameName", resourceCulture);
            }
        }
        
        internal static string _showCrossReferenceLineforCurrentFrameText {
            get {
                return ResourceManager.GetString("_showCrossReferenceLineforCurrentFrameText", resourceCulture);
            }
        }
        
        internal static string _showDisplayProtocolPreferencePanelName {
            get {
                return ResourceManager.GetString("_showDisplayProtocolPreferencePanelName", resourceCulture);
            }
        }
        
        internal static string _showDisplayProtocolPreferencePanelText {
            get {
                return ResourceManager.GetString("_showDisplayProtocolPreferencePanelText", resourceCulture);
            }
        }
        
        internal static string _showfirststageName {
            get {
                return ResourceManager.GetString("_showfirststageName", resourceCulture);
            }
        }
        
        internal static string _showfirststageText {
            get {
                return ResourceManager.GetString("_showfirststageText", resourceCulture);
            }
        }
        
        internal static string _showHideAnnotationsName {
            get {
                return ResourceManager.GetString("_showHideAnnotationsName", resourceCulture);
            }
        }
        
        internal static string _showHideAnnotationsText {
            get {
                return ResourceManager.GetString("_showHideAnnotationsText", resourceCulture);
            }
        }
        
        internal static string _showHideDiscCervicalName {
            get {
                return ResourceManager.GetString("_showHideDiscCervicalName", resourceCulture);
            }
        }
        
        internal static string _showHideDiscCervicalText {
            get {
                return ResourceManager.GetString("_showHideDiscCervicalText", resourceCulture);
            }
        }
        
        internal static string _showHideDiscLumbarName {
            get {
                return ResourceManager.GetString("_showHideDiscLumbarName", resourceCulture);
            }
        }
        
        internal static string _showHideDiscLumbarText {
            get {
                return ResourceManager.GetString("_showHideDiscLumbarText", resourceCulture);
            }
        }
        
        internal static string _showHideDiscThoracicName {
            get {
                return ResourceManager.GetString("_showHideDiscThoracicName", resourceCulture);
            }
        }
        
        internal static string _showHideDiscThoracicText {
            get {
                return ResourceManager.GetString("_showHideDiscThoracicText", resourceCulture);
            }
        }
        
        internal static string _showHideVertebraCervicalName {
            get {
                return ResourceManager.GetString("_showHideVertebraCervicalName", resourceCulture);
            }
        }
        
        internal static string _showHideVertebraCervicalText {
            get {
                return ResourceManager.GetString("_showHideVertebraCervicalText", resourceCulture);
            }
        }
        
        internal static string _showHideVertebraLumbarName {
            get {
                return ResourceManager.GetString("_showHideVertebraLumbarName", resourceCulture);
            }
        }
        
        internal static string _showHideVertebraLumbarText {
            get {
                return ResourceManager.GetString("_showHideVertebraLumbarText", resourceCulture);
            }
        }
        
        internal static string _showHideVertebraThoracicName {
            get {
                return ResourceManager.GetString("_showHideVertebraThoracicName", resourceCulture);
            }
        }
        
        internal static string _showHideVertebraThoracicText {
            get {
                return ResourceManager.GetString("_showHideVertebraThoracicText", resourceCulture);
            }
        }
        
        internal static string _showHistoricalSimilarImagesconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showHistoricalSimilarImagesconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showHistoricalSimilarImagesconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showHistoricalSimilarImagesconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showimagesofspecifiedpatientandstudyName {
            get {
                return ResourceManager.GetString("_showimagesofspecifiedpatientandstudyName", resourceCulture);
            }
        }
        
        internal static string _showimagesofspecifiedpatientandstudyText {
            get {
                return ResourceManager.GetString("_showimagesofspecifiedpatientandstudyText", resourceCulture);
            }
        }
        
        internal static string _showlaststageName {
            get {
                return ResourceManager.GetString("_showlaststageName", resourceCulture);
            }
        }
        
        internal static string _showlaststageText {
            get {
                return ResourceManager.GetString("_showlaststageText", resourceCulture);
            }
        }
        
        internal static string _showMGNavigationIndicatorName {
            get {
                return ResourceManager.GetString("_showMGNavigationIndicatorName", resourceCulture);
            }
        }
        
        internal static string _showMGNavigationIndicatorText {
            get {
                return ResourceManager.GetString("_showMGNavigationIndicatorText", resourceCulture);
            }
        }
        
        internal static string _showMPRMenuCommandName {
            get {
                return ResourceManager.GetString("_showMPRMenuCommandName", resourceCulture);
            }
        }
        
        internal static string _showMPRMenuCommandText {
            get {
                return ResourceManager.GetString("_showMPRMenuCommandText", resourceCulture);
            }
        }
        
        internal static string _showNextQuadrantName {
            get {
                return ResourceManager.GetString("_showNextQuadrantName", resourceCulture);
            }
        }
        
        internal static string _showNextQuadrantText {
            get {
                return ResourceManager.GetString("_showNextQuadrantText", resourceCulture);
            }
        }
        
        internal static string _showNextStageName {
            get {
                return ResourceManager.GetString("_showNextStageName", resourceCulture);
            }
        }
        
        internal static string _showNextStageText {
            get {
                return ResourceManager.GetString("_showNextStageText", resourceCulture);
            }
        }
        
        internal static string _showNMViewerconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showNMViewerconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showNMViewerconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showNMViewerconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showNotificationconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showNotificationconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showNotificationconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showNotificationconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showPanPanelforActiveViewportName {
            get {
                return ResourceManager.GetString("_showPanPanelforActiveViewportName", resourceCulture);
            }
        }
        
        internal static string _showPanPanelforActiveViewportText {
            get {
                return ResourceManager.GetString("_showPanPanelforActiveViewportText", resourceCulture);
            }
        }
        
        internal static string _showPanToolName {
            get {
                return ResourceManager.GetString("_showPanToolName", resourceCulture);
            }
        }
        
        internal static string _showPanToolText {
            get {
                return ResourceManager.GetString("_showPanToolText", resourceCulture);
            }
        }
        
        internal static string _showPowerScrollingconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showPowerScrollingconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showPowerScrollingconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showPowerScrollingconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showPreferredLanguagePreferencePanelName {
            get {
                return ResourceManager.GetString("_showPreferredLanguagePreferencePanelName", resourceCulture);
            }
        }
        
        internal static string _showPreferredLanguagePreferencePanelText {
            get {
                return ResourceManager.GetString("_showPreferredLanguagePreferencePanelText", resourceCulture);
            }
        }
        
        internal static string _showPreviousQuadrantName {
            get {
                return ResourceManager.GetString("_showPreviousQuadrantName", resourceCulture);
            }
        }
        
        internal static string _showPreviousQuadrantText {
            get {
                return ResourceManager.GetString("_showPreviousQuadrantText", resourceCulture);
            }
        }
        
        internal static string _showPreviousStageName {
            get {
                return ResourceManager.GetString("_showPreviousStageName", resourceCulture);
            }
        }
        
        internal static string _showPreviousStageText {
            get {
                return ResourceManager.GetString("_showPreviousStageText", resourceCulture);
            }
        }
        
        internal static string _showPriorOrthoViewTemplateName {
            get {
                return ResourceManager.GetString("_showPriorOrthoViewTemplateName", resourceCulture);
            }
        }
        
        internal static string _showPriorOrthoViewTemplateText {
            get {
                return ResourceManager.GetString("_showPriorOrthoViewTemplateText", resourceCulture);
            }
        }
        
        internal static string _showSaveDerivedImageErrorCommandName {
            get {
                return ResourceManager.GetString("_showSaveDerivedImageErrorCommandName", resourceCulture);
            }
        }
        
        internal static string _showSaveDerivedImageErrorCommandText {
            get {
                return ResourceManager.GetString("_showSaveDerivedImageErrorCommandText", resourceCulture);
            }
        }
        
        internal static string _showSaveDerivedSeriesStatusName {
            get {
                return ResourceManager.GetString("_showSaveDerivedSeriesStatusName", resourceCulture);
            }
        }
        
        internal static string _showSaveDerivedSeriesStatusText {
            get {
                return ResourceManager.GetString("_showSaveDerivedSeriesStatusText", resourceCulture);
            }
        }
        
        internal static string _showScaleName {
            get {
                return ResourceManager.GetString("_showScaleName", resourceCulture);
            }
        }
        
        internal static string _showScaleText {
            get {
                return ResourceManager.GetString("_showScaleText", resourceCulture);
            }
        }
        
        internal static string _showstartuplistName {
            get {
                return ResourceManager.GetString("_showstartuplistName", resourceCulture);
            }
        }
        
        internal static string _showstartuplistText {
            get {
                return ResourceManager.GetString("_showstartuplistText", resourceCulture);
            }
        }
        
        internal static string _showStudylistconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showStudylistconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showStudylistconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showStudylistconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showStudyListDictatedName {
            get {
                return ResourceManager.GetString("_showStudyListDictatedName", resourceCulture);
            }
        }
        
        internal static string _showStudyListDictatedText {
            get {
                return ResourceManager.GetString("_showStudyListDictatedText", resourceCulture);
            }
        }
        
        internal static string _showStudyListNeedingOverReadName {
            get {
                return ResourceManager.GetString("_showStudyListNeedingOverReadName", resourceCulture);
            }
        }
        
        internal static string _showStudyListNeedingOverReadText {
            get {
                return ResourceManager.GetString("_showStudyListNeedingOverReadText", resourceCulture);
            }
        }
        
        internal static string _showStudyListRecentlyPerformedName {
            get {
                return ResourceManager.GetString("_showStudyListRecentlyPerformedName", resourceCulture);
            }
        }
        
        internal static string _showStudyListRecentlyPerformedText {
            get {
                return ResourceManager.GetString("_showStudyListRecentlyPerformedText", resourceCulture);
            }
        }
        
        internal static string _showStudyListRecentlyReportedName {
            get {
                return ResourceManager.GetString("_showStudyListRecentlyReportedName", resourceCulture);
            }
        }
        
        internal static string _showStudyListRecentlyReportedText {
            get {
                return ResourceManager.GetString("_showStudyListRecentlyReportedText", resourceCulture);
            }
        }
        
        internal static string _showStudyListScheduledName {
            get {
                return ResourceManager.GetString("_showStudyListScheduledName", resourceCulture);
            }
        }
        
        internal static string _showStudyListScheduledText {
            get {
                return ResourceManager.GetString("_showStudyListScheduledText", resourceCulture);
            }
        }
        
        internal static string _showStudyListTranscribedName {
            get {
                return ResourceManager.GetString("_showStudyListTranscribedName", resourceCulture);
            }
        }
        
        internal static string _showStudyListTranscribedText {
            get {
                return ResourceManager.GetString("_showStudyListTranscribedText", resourceCulture);
            }
        }
        
        internal static string _showtheDefaultStudyListName {
            get {
                return ResourceManager.GetString("_showtheDefaultStudyListName", resourceCulture);
            }
        }
        
        internal static string _showtheDefaultStudyListText {
            get {
                return ResourceManager.GetString("_showtheDefaultStudyListText", resourceCulture);
            }
        }
        
        internal static string _showThumbnailDialogName {
            get {
                return ResourceManager.GetString("_showThumbnailDialogName", resourceCulture);
            }
        }
        
        internal static string _showThumbnailDialogText {
            get {
                return ResourceManager.GetString("_showThumbnailDialogText", resourceCulture);
            }
        }
        
        internal static string _showThumbnailPanelName {
            get {
                return ResourceManager.GetString("_showThumbnailPanelName", resourceCulture);
            }
        }
        
        internal static string _showThumbnailPanelText {
            get {
                return ResourceManager.GetString("_showThumbnailPanelText", resourceCulture);
            }
        }
        
        internal static string _showTooltipsforCADMarksName {
            get {
                return ResourceManager.GetString("_showTooltipsforCADMarksName", resourceCulture);
            }
        }
        
        internal static string _showTooltipsforCADMarksText {
            get {
                return ResourceManager.GetString("_showTooltipsforCADMarksText", resourceCulture);
            }
        }
        
        internal static string _showUnableToModifyStudyName {
            get {
                return ResourceManager.GetString("_showUnableToModifyStudyName", resourceCulture);
            }
        }
        
        internal static string _showUnableToModifyStudyText {
            get {
                return ResourceManager.GetString("_showUnableToModifyStudyText", resourceCulture);
            }
        }
        
        internal static string _showUnreportedStudiesName {
            get {
                return ResourceManager.GetString("_showUnreportedStudiesName", resourceCulture);
            }
        }
        
        internal static string _showUnreportedStudiesText {
            get {
                return ResourceManager.GetString("_showUnreportedStudiesText", resourceCulture);
            }
        }
        
        internal static string _showUserInteractionconfigurationpanel1Name {
            get {
                return ResourceManager.GetString("_showUserInteractionconfigurationpanel1Name", resourceCulture);
            }
        }
        
        internal static string _showUserInteractionconfigurationpanel1Text {
            get {
                return ResourceManager.GetString("_showUserInteractionconfigurationpanel1Text", resourceCulture);
            }
        }
        
        internal static string _showUserInteractionconfigurationpanelName {
            get {
                return ResourceManager.GetString("_showUserInteractionconfigurationpanelName", resourceCulture);
            }
        }
        
        internal static string _showUserInteractionconfigurationpanelText {
            get {
                return ResourceManager.GetString("_showUserInteractionconfigurationpanelText", resourceCulture);
            }
        }
        
        internal static string _showWindowLevelPanelName {
            get {
                return ResourceManager.GetString("_showWindowLevelPanelName", resourceCulture);
            }
        }
        
        internal static string _showWindowLevelPanelText {
            get {
                return ResourceManager.GetString("_showWindowLevelPanelText", resourceCulture);
            }
        }
        
        internal static string _showZoomPanelforActiveViewportName {
            get {
                return ResourceManager.GetString("_showZoomPanelforActiveViewportName", resourceCulture);
            }
        }
        
        internal static string _showZoomPanelforActiveViewportText {
            get {
                return ResourceManager.GetString("_showZoomPanelforActiveViewportText", resourceCulture);
            }
        }
        
        internal static string _showZoomPanelName {
            get {
                return ResourceManager.GetString("_showZoomPanelName", resourceCulture);
            }
        }
        
        internal static string _showZoomPanelText {
            get {
                return ResourceManager.GetString("_showZoomPanelText", resourceCulture);
            }
        }
        
        internal static string _shrinkExpandedSurveyWindowtoOriginalMonitorName {
            get {
                return ResourceManager.GetString("_shrinkExpandedSurveyWindowtoOriginalMonitorName", resourceCulture);
            }
        }
        
        internal static string _shrinkExpandedSurveyWindowtoOriginalMonitorText {
            get {
                return ResourceManager.GetString("_shrinkExpandedSurveyWindowtoOriginalMonitorText", resourceCulture);
            }
        }
        
        internal static string _simpleAngleName {
            get {
                return ResourceManager.GetString("_simpleAngleName", resourceCulture);
            }
        }
        
        internal static string _simpleAngleText {
            get {
                return ResourceManager.GetString("_simpleAngleText", resourceCulture);
            }
        }

        internal static string _singlePlaneReconstructionName {
            get {
                return ResourceManager.GetString("_singlePlaneReconstructionName", resourceCulture);
            }
        }

        internal static string _siteshortcutsDisplayName {
            get {
                return ResourceManager.GetString("_siteshortcutsDisplayName", resourceCulture);
            }
        }

        internal static string _siteshortcutsDisplayText {
            get {
                return ResourceManager.GetString("_siteshortcutsDisplayText", resourceCulture);
            }
        }

        internal static string _siteshortcutsHideName {
            get {
                return ResourceManager.GetString("_siteshortcutsHideName", resourceCulture);
            }
        }

        internal static string _siteshortcutsHideText {
            get {
                return ResourceManager.GetString("_siteshortcutsHideText", resourceCulture);
            }
        }

        internal static string _sourceName {
            get {
                return ResourceManager.GetString("_sourceName", resourceCulture);
            }
        }

        internal static string _sourceText {
            get {
                return ResourceManager.GetString("_sourceText", resourceCulture);
            }
        }

        internal static string _spatialOffsetName {
            get {
                return ResourceManager.GetString("_spatialOffsetName", resourceCulture);
            }
        }

        internal static string _spatialOffsetText {
            get {
                return ResourceManager.GetString("_spatialOffsetText", resourceCulture);
            }
        }

        internal static string _speeddecrease1Name {
            get {
                return ResourceManager.GetString("_speeddecrease1Name", resourceCulture);
            }
        }

        internal static string _speeddecrease1Text {
            get {
                return ResourceManager.GetString("_speeddecrease1Text", resourceCulture);
            }
        }

        internal static string _speeddecreaseName {
            get {
                return ResourceManager.GetString("_speeddecreaseName", resourceCulture);
            }
        }

        internal static string _speeddecreaseText {
            get {
                return ResourceManager.GetString("_speeddecreaseText", resourceCulture);
            }
        }

        internal static string _speedfull1Name {
            get {
                return ResourceManager.GetString("_speedfull1Name", resourceCulture);
            }
        }

        internal static string _speedfull1Text {
            get {
                return ResourceManager.GetString("_speedfull1Text", resourceCulture);
            }
        }

        internal static string _speedfullName {
            get {
                return ResourceManager.GetString("_speedfullName", resourceCulture);
            }
        }

        internal static string _speedfullText {
            get {
                return ResourceManager.GetString("_speedfullText", resourceCulture);
            }
        }

        internal static string _speedhalf1Name {
            get {
                return ResourceManager.GetString("_speedhalf1Name", resourceCulture);
            }
        }

        internal static string _speedhalf1Text {
            get {
                return ResourceManager.GetString("_speedhalf1Text", resourceCulture);
            }
        }

        internal static string _speedhalfName {
            get {
                return ResourceManager.GetString("_speedhalfName", resourceCulture);
            }
        }

        internal static string _speedhalfText {
            get {
                return ResourceManager.GetString("_speedhalfText", resourceCulture);
            }
        }

        internal static string _speedincrease1Name {
            get {
                return ResourceManager.GetString("_speedincrease1Name", resourceCulture);
            }
        }

        internal static string _speedincrease1Text {
            get {
                return ResourceManager.GetString("_speedincrease1Text", resourceCulture);
            }
        }

        internal static string _speedincreaseName {
            get {
                return ResourceManager.GetString("_speedincreaseName", resourceCulture);
            }
        }

        internal static string _speedincreaseText {
            get {
                return ResourceManager.GetString("_speedincreaseText", resourceCulture);
            }
        }

        internal static string _speedquarter1Name {
            get {
                return ResourceManager.GetString("_speedquarter1Name", resourceCulture);
            }
        }

        internal static string _speedquarter1Text {
            get {
                return ResourceManager.GetString("_speedquarter1Text", resourceCulture);
            }
        }

        internal static string _speedquarterName {
            get {
                return ResourceManager.GetString("_speedquarterName", resourceCulture);
            }
        }

        internal static string _speedquarterText {
            get {
                return ResourceManager.GetString("_speedquarterText", resourceCulture);
            }
        }

        internal static string _spineLabelAddedName {
            get {
                return ResourceManager.GetString("_spineLabelAddedName", resourceCulture);
            }
        }

        internal static string _spineLabelAddedText {
            get {
                return ResourceManager.GetString("_spineLabelAddedText", resourceCulture);
            }
        }

        internal static string _spineLabelName {
            get {
                return ResourceManager.GetString("_spineLabelName", resourceCulture);
            }
        }

        internal static string _spineLabelText {
            get {
                return ResourceManager.GetString("_spineLabelText", resourceCulture);
            }
        }

        internal static string _standardModeName {
            get {
                return ResourceManager.GetString("_standardModeName", resourceCulture);
            }
        }

        internal static string _standardModeText {
            get {
                return ResourceManager.GetString("_standardModeText", resourceCulture);
            }
        }

        internal static string _statStudyAlertName {
            get {
                return ResourceManager.GetString("_statStudyAlertName", resourceCulture);
            }
        }

        internal static string _statStudyAlertText {
            get {
                return ResourceManager.GetString("_statStudyAlertText", resourceCulture);
            }
        }

        internal static string _stopAllName {
            get {
                return ResourceManager.GetString("_stopAllName", resourceCulture);
            }
        }

        internal static string _stopallsyncName {
            get {
                return ResourceManager.GetString("_stopallsyncName", resourceCulture);
            }
        }

        internal static string _stopallsyncText {
            get {
                return ResourceManager.GetString("_stopallsyncText", resourceCulture);
            }
        }

        internal static string _stopAllText {
            get {
                return ResourceManager.GetString("_stopAllText", resourceCulture);
            }
        }

        internal static string _stopName {
            get {
                return ResourceManager.GetString("_stopName", resourceCulture);
            }
        }

        internal static string _stopText {
            get {
                return ResourceManager.GetString("_stopText", resourceCulture);
            }
        }

        internal static string _stretchtoNextMonitorName {
            get {
                return ResourceManager.GetString("_stretchtoNextMonitorName", resourceCulture);
            }
        }

        internal static string _stretchtoNextMonitorText {
            get {
                return ResourceManager.GetString("_stretchtoNextMonitorText", resourceCulture);
            }
        }
    }
}
