namespace Valvaren.Hrs {
    internal partial class Localized {
        
        internal static string _closeDisplayProtocolFamilyDialogName {
            get {
                return ResourceManager.GetString("_closeDisplayProtocolFamilyDialogName", resourceCulture);
            }
        }
        
        internal static string _closeDisplayProtocolFamilyDialogText {
            get {
                return ResourceManager.GetString("_closeDisplayProtocolFamilyDialogText", resourceCulture);
            }
        }
        
        internal static string _closeMagnifyingGlassName {
            get {
                return ResourceManager.GetString("_closeMagnifyingGlassName", resourceCulture);
            }
        }
        
        internal static string _closeMagnifyingGlassText {
            get {
                return ResourceManager.GetString("_closeMagnifyingGlassText", resourceCulture);
            }
        }
        
        internal static string _closequadrantzoomimagemapName {
            get {
                return ResourceManager.GetString("_closequadrantzoomimagemapName", resourceCulture);
            }
        }
        
        internal static string _closequadrantzoomimagemapText {
            get {
                return ResourceManager.GetString("_closequadrantzoomimagemapText", resourceCulture);
            }
        }
        
        internal static string _closeSelectseriesdialogName {
            get {
                return ResourceManager.GetString("_closeSelectseriesdialogName", resourceCulture);
            }
        }
        
        internal static string _closeSelectseriesdialogText {
            get {
                return ResourceManager.GetString("_closeSelectseriesdialogText", resourceCulture);
            }
        }
        
        internal static string _closeStatStudyDialogName {
            get {
                return ResourceManager.GetString("_closeStatStudyDialogName", resourceCulture);
            }
        }
        
        internal static string _closeStatStudyDialogText {
            get {
                return ResourceManager.GetString("_closeStatStudyDialogText", resourceCulture);
            }
        }
        
        internal static string _closeStudyasDictatedName {
            get {
                return ResourceManager.GetString("_closeStudyasDictatedName", resourceCulture);
            }
        }
        
        internal static string _closeStudyasDictatedText {
            get {
                return ResourceManager.GetString("_closeStudyasDictatedText", resourceCulture);
            }
        }
        
        internal static string _closeStudyasNeedingOverReadName {
            get {
                return ResourceManager.GetString("_closeStudyasNeedingOverReadName", resourceCulture);
            }
        }
        
        internal static string _closeStudyasNeedingOverReadText {
            get {
                return ResourceManager.GetString("_closeStudyasNeedingOverReadText", resourceCulture);
            }
        }
        
        internal static string _closeStudyasReportedName {
            get {
                return ResourceManager.GetString("_closeStudyasReportedName", resourceCulture);
            }
        }
        
        internal static string _closeStudyasReportedText {
            get {
                return ResourceManager.GetString("_closeStudyasReportedText", resourceCulture);
            }
        }
        
        internal static string _closeStudyasReviewedName {
            get {
                return ResourceManager.GetString("_closeStudyasReviewedName", resourceCulture);
            }
        }
        
        internal static string _closeStudyasReviewedText {
            get {
                return ResourceManager.GetString("_closeStudyasReviewedText", resourceCulture);
            }
        }
        
        internal static string _closeStudyByID1Name {
            get {
                return ResourceManager.GetString("_closeStudyByID1Name", resourceCulture);
            }
        }
        
        internal static string _closeStudyByID1Text {
            get {
                return ResourceManager.GetString("_closeStudyByID1Text", resourceCulture);
            }
        }
        
        internal static string _closeStudyByIDName {
            get {
                return ResourceManager.GetString("_closeStudyByIDName", resourceCulture);
            }
        }
        
        internal static string _closeStudyByIDText {
            get {
                return ResourceManager.GetString("_closeStudyByIDText", resourceCulture);
            }
        }
        
        internal static string _closeStudyName {
            get {
                return ResourceManager.GetString("_closeStudyName", resourceCulture);
            }
        }
        
        internal static string _closeStudynotificationsName {
            get {
                return ResourceManager.GetString("_closeStudynotificationsName", resourceCulture);
            }
        }
        
        internal static string _closeStudynotificationsText {
            get {
                return ResourceManager.GetString("_closeStudynotificationsText", resourceCulture);
            }
        }
        
        internal static string _closeStudyText {
            get {
                return ResourceManager.GetString("_closeStudyText", resourceCulture);
            }
        }
        
        internal static string _cobbAngleName {
            get {
                return ResourceManager.GetString("_cobbAngleName", resourceCulture);
            }
        }
        
        internal static string _cobbAngleText {
            get {
                return ResourceManager.GetString("_cobbAngleText", resourceCulture);
            }
        }
        
        internal static string _confirmDeletionName {
            get {
                return ResourceManager.GetString("_confirmDeletionName", resourceCulture);
            }
        }
        
        internal static string _confirmDeletionText {
            get {
                return ResourceManager.GetString("_confirmDeletionText", resourceCulture);
            }
        }
        
        internal static string _continueName {
            get {
                return ResourceManager.GetString("_continueName", resourceCulture);
            }
        }
        
        internal static string _continueText {
            get {
                return ResourceManager.GetString("_continueText", resourceCulture);
            }
        }
        
        internal static string _controlOpenStudiesEventSubscriptionName {
            get {
                return ResourceManager.GetString("_controlOpenStudiesEventSubscriptionName", resourceCulture);
            }
        }
        
        internal static string _controlOpenStudiesEventSubscriptionText {
            get {
                return ResourceManager.GetString("_controlOpenStudiesEventSubscriptionText", resourceCulture);
            }
        }
        
        internal static string _copyStageName {
            get {
                return ResourceManager.GetString("_copyStageName", resourceCulture);
            }
        }
        
        internal static string _copyStageText {
            get {
                return ResourceManager.GetString("_copyStageText", resourceCulture);
            }
        }
        
        internal static string _coverName {
            get {
                return ResourceManager.GetString("_coverName", resourceCulture);
            }
        }
        
        internal static string _coverText {
            get {
                return ResourceManager.GetString("_coverText", resourceCulture);
            }
        }
        
        internal static string _createNewOrthoViewTemplateName {
            get {
                return ResourceManager.GetString("_createNewOrthoViewTemplateName", resourceCulture);
            }
        }
        
        internal static string _createNewOrthoViewTemplateText {
            get {
                return ResourceManager.GetString("_createNewOrthoViewTemplateText", resourceCulture);
            }
        }
        
        internal static string _crossReferenceLinesToggleName {
            get {
                return ResourceManager.GetString("_crossReferenceLinesToggleName", resourceCulture);
            }
        }
        
        internal static string _crossReferenceLinesToggleText {
            get {
                return ResourceManager.GetString("_crossReferenceLinesToggleText", resourceCulture);
            }
        }
        
        internal static string _currentOnAuxScreenName {
            get {
                return ResourceManager.GetString("_currentOnAuxScreenName", resourceCulture);
            }
        }
        
        internal static string _currentOnAuxScreenText {
            get {
                return ResourceManager.GetString("_currentOnAuxScreenText", resourceCulture);
            }
        }
        
        internal static string _cycleallseriesbackwardName {
            get {
                return ResourceManager.GetString("_cycleallseriesbackwardName", resourceCulture);
            }
        }
        
        internal static string _cycleallseriesbackwardText {
            get {
                return ResourceManager.GetString("_cycleallseriesbackwardText", resourceCulture);
            }
        }
        
        internal static string _cycleallseriesforwardName {
            get {
                return ResourceManager.GetString("_cycleallseriesforwardName", resourceCulture);
            }
        }
        
        internal static string _cycleallseriesforwardText {
            get {
                return ResourceManager.GetString("_cycleallseriesforwardText", resourceCulture);
            }
        }
        
        internal static string _cycleseriesbackwardName {
            get {
                return ResourceManager.GetString("_cycleseriesbackwardName", resourceCulture);
            }
        }
        
        internal static string _cycleseriesbackwardText {
            get {
                return ResourceManager.GetString("_cycleseriesbackwardText", resourceCulture);
            }
        }
        
        internal static string _cycleseriesforwardName {
            get {
                return ResourceManager.GetString("_cycleseriesforwardName", resourceCulture);
            }
        }
        
        internal static string _cycleseriesforwardText {
            get {
                return ResourceManager.GetString("_cycleseriesforwardText", resourceCulture);
            }
        }
        
        internal static string _defaultName {
            get {
                return ResourceManager.GetString("_defaultName", resourceCulture);
            }
        }
        
        internal static string _defaultText {
            get {
                return ResourceManager.GetString("_defaultText", resourceCulture);
            }
        }
        
        internal static string _defineFiduciaryPointName {
            get {
                return ResourceManager.GetString("_defineFiduciaryPointName", resourceCulture);
            }
        }
        
        internal static string _defineFiduciaryPointText {
            get {
                return ResourceManager.GetString("_defineFiduciaryPointText", resourceCulture);
            }
        }
        
        internal static string _delete1Name {
            get {
                return ResourceManager.GetString("_delete1Name", resourceCulture);
            }
        }
        
        internal static string _delete1Text {
            get {
                return ResourceManager.GetString("_delete1Text", resourceCulture);
            }
        }
        
        internal static string _delete2Name {
            get {
                return ResourceManager.GetString("_delete2Name", resourceCulture);
            }
        }
        
        internal static string _delete2Text {
            get {
                return ResourceManager.GetString("_delete2Text", resourceCulture);
            }
        }
        
        internal static string _delete3Name {
            get {
                return ResourceManager.GetString("_delete3Name", resourceCulture);
            }
        }
        
        internal static string _delete3Text {
            get {
                return ResourceManager.GetString("_delete3Text", resourceCulture);
            }
        }
        
        internal static string _deleteAllAnnotationsInViewName {
            get {
                return ResourceManager.GetString("_deleteAllAnnotationsInViewName", resourceCulture);
            }
        }
        
        internal static string _deleteAllAnnotationsInViewText {
            get {
                return ResourceManager.GetString("_deleteAllAnnotationsInViewText", resourceCulture);
            }
        }
        
        internal static string _deleteAllAnnotationsInVolumeName {
            get {
                return ResourceManager.GetString("_deleteAllAnnotationsInVolumeName", resourceCulture);
            }
        }
        
        internal static string _deleteAllAnnotationsInVolumeText {
            get {
                return ResourceManager.GetString("_deleteAllAnnotationsInVolumeText", resourceCulture);
            }
        }
        
        internal static string _deleteallName {
            get {
                return ResourceManager.GetString("_deleteallName", resourceCulture);
            }
        }
        
        internal static string _deleteallText {
            get {
                return ResourceManager.GetString("_deleteallText", resourceCulture);
            }
        }
        
        internal static string _deleteImageName {
            get {
                return ResourceManager.GetString("_deleteImageName", resourceCulture);
            }
        }
        
        internal static string _deleteimageorseriesName {
            get {
                return ResourceManager.GetString("_deleteimageorseriesName", resourceCulture);
            }
        }
        
        internal static string _deleteimageorseriesText {
            get {
                return ResourceManager.GetString("_deleteimageorseriesText", resourceCulture);
            }
        }
        
        internal static string _deleteImageText {
            get {
                return ResourceManager.GetString("_deleteImageText", resourceCulture);
            }
        }
        
        internal static string _deleteName {
            get {
                return ResourceManager.GetString("_deleteName", resourceCulture);
            }
        }
        
        internal static string _deleteselectedOrthotemplateName {
            get {
                return ResourceManager.GetString("_deleteselectedOrthotemplateName", resourceCulture);
            }
        }
        
        internal static string _deleteselectedOrthotemplateText {
            get {
                return ResourceManager.GetString("_deleteselectedOrthotemplateText", resourceCulture);
            }
        }
        
        internal static string _deleteSeriesName {
            get {
                return ResourceManager.GetString("_deleteSeriesName", resourceCulture);
            }
        }
        
        internal static string _deleteSeriesText {
            get {
                return ResourceManager.GetString("_deleteSeriesText", resourceCulture);
            }
        }
        
        internal static string _deletestageName {
            get {
                return ResourceManager.GetString("_deletestageName", resourceCulture);
            }
        }
        
        internal static string _deletestageText {
            get {
                return ResourceManager.GetString("_deletestageText", resourceCulture);
            }
        }
        
        internal static string _deleteText {
            get {
                return ResourceManager.GetString("_deleteText", resourceCulture);
            }
        }
        
        internal static string _developerShortcutName {
            get {
                return ResourceManager.GetString("_developerShortcutName", resourceCulture);
            }
        }
        
        internal static string _developerShortcutText {
            get {
                return ResourceManager.GetString("_developerShortcutText", resourceCulture);
            }
        }
        
        internal static string _disablepushName {
            get {
                return ResourceManager.GetString("_disablepushName", resourceCulture);
            }
        }
        
        internal static string _disablepushText {
            get {
                return ResourceManager.GetString("_disablepushText", resourceCulture);
            }
        }
        
        internal static string _discardAnnotationthenLoadBookmarkName {
            get {
                return ResourceManager.GetString("_discardAnnotationthenLoadBookmarkName", resourceCulture);
            }
        }
        
        internal static string _discardAnnotationthenLoadBookmarkText {
            get {
                return ResourceManager.GetString("_discardAnnotationthenLoadBookmarkText", resourceCulture);
            }
        }
        
        internal static string _displayAllFlaggedImagesName {
            get {
                return ResourceManager.GetString("_displayAllFlaggedImagesName", resourceCulture);
            }
        }
        
        internal static string _displayAllFlaggedImagesText {
            get {
                return ResourceManager.GetString("_displayAllFlaggedImagesText", resourceCulture);
            }
        }
        
        internal static string _displayAllImagesName {
            get {
                return ResourceManager.GetString("_displayAllImagesName", resourceCulture);
            }
        }
        
        internal static string _displayAllImagesText {
            get {
                return ResourceManager.GetString("_displayAllImagesText", resourceCulture);
            }
        }
        
        internal static string _displayAllPresetsDialogName {
            get {
                return ResourceManager.GetString("_displayAllPresetsDialogName", resourceCulture);
            }
        }
        
        internal static string _displayAllPresetsDialogText {
            get {
                return ResourceManager.GetString("_displayAllPresetsDialogText", resourceCulture);
            }
        }
        
        internal static string _displayAllSelectedImagesName {
            get {
                return ResourceManager.GetString("_displayAllSelectedImagesName", resourceCulture);
            }
        }
        
        internal static string _displayAllSelectedImagesText {
            get {
                return ResourceManager.GetString("_displayAllSelectedImagesText", resourceCulture);
            }
        }
        
        internal static string _displayApplyToDialogName {
            get {
                return ResourceManager.GetString("_displayApplyToDialogName", resourceCulture);
            }
        }
        
        internal static string _displayApplyToDialogText {
            get {
                return ResourceManager.GetString("_displayApplyToDialogText", resourceCulture);
            }
        }
        
        internal static string _displayAutoDimpreferencepanelName {
            get {
                return ResourceManager.GetString("_displayAutoDimpreferencepanelName", resourceCulture);
            }
        }
        
        internal static string _displayAutoDimpreferencepanelText {
            get {
                return ResourceManager.GetString("_displayAutoDimpreferencepanelText", resourceCulture);
            }
        }
        
        internal static string _displayCalibratemonitorsDialogName {
            get {
                return ResourceManager.GetString("_displayCalibratemonitorsDialogName", resourceCulture);
            }
        }
        
        internal static string _displayCalibratemonitorsDialogText {
            get {
                return ResourceManager.GetString("_displayCalibratemonitorsDialogText", resourceCulture);
            }
        }
        
        internal static string _displayDeletePresetsDialogName {
            get {
                return ResourceManager.GetString("_displayDeletePresetsDialogName", resourceCulture);
            }
        }
        
        internal static string _displayDeletePresetsDialogText {
            get {
                return ResourceManager.GetString("_displayDeletePresetsDialogText", resourceCulture);
            }
        }
        
        internal static string _displayDICOMHeaderName {
            get {
                return ResourceManager.GetString("_displayDICOMHeaderName", resourceCulture);
            }
        }
        
        internal static string _displayDICOMHeaderText {
            get {
                return ResourceManager.GetString("_displayDICOMHeaderText", resourceCulture);
            }
        }
        
        internal static string _displayFlaggingPreferencesName {
            get {
                return ResourceManager.GetString("_displayFlaggingPreferencesName", resourceCulture);
            }
        }
        
        internal static string _displayFlaggingPreferencesText {
            get {
                return ResourceManager.GetString("_displayFlaggingPreferencesText", resourceCulture);
            }
        }
        
        internal static string _displayMenuConfigurationPanel1Name {
            get {
                return ResourceManager.GetString("_displayMenuConfigurationPanel1Name", resourceCulture);
            }
        }
        
        internal static string _displayMenuConfigurationPanel1Text {
            get {
                return ResourceManager.GetString("_displayMenuConfigurationPanel1Text", resourceCulture);
            }
        }
        
        internal static string _displayMenuConfigurationPanelName {
            get {
                return ResourceManager.GetString("_displayMenuConfigurationPanelName", resourceCulture);
            }
        }
        
        internal static string _displayMenuConfigurationPanelText {
            get {
                return ResourceManager.GetString("_displayMenuConfigurationPanelText", resourceCulture);
            }
        }
        
        internal static string _displayOriginalSeriesCommandName {
            get {
                return ResourceManager.GetString("_displayOriginalSeriesCommandName", resourceCulture);
            }
        }
        
        internal static string _displayOriginalSeriesCommandText {
            get {
                return ResourceManager.GetString("_displayOriginalSeriesCommandText", resourceCulture);
            }
        }
        
        internal static string _displayPopupMenuName {
            get {
                return ResourceManager.GetString("_displayPopupMenuName", resourceCulture);
            }
        }
        
        internal static string _displayPopupMenuText {
            get {
                return ResourceManager.GetString("_displayPopupMenuText", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorAddName {
            get {
                return ResourceManager.GetString("_displayProtocolEditorAddName", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorAddText {
            get {
                return ResourceManager.GetString("_displayProtocolEditorAddText", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorDeleteName {
            get {
                return ResourceManager.GetString("_displayProtocolEditorDeleteName", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorDeleteText {
            get {
                return ResourceManager.GetString("_displayProtocolEditorDeleteText", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorEditName {
            get {
                return ResourceManager.GetString("_displayProtocolEditorEditName", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorEditText {
            get {
                return ResourceManager.GetString("_displayProtocolEditorEditText", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorModifyDPForFillScreenName {
            get {
                return ResourceManager.GetString("_displayProtocolEditorModifyDPForFillScreenName", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorModifyDPForFillScreenText {
            get {
                return ResourceManager.GetString("_displayProtocolEditorModifyDPForFillScreenText", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorModifyDPName {
            get {
                return ResourceManager.GetString("_displayProtocolEditorModifyDPName", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorModifyDPText {
            get {
                return ResourceManager.GetString("_displayProtocolEditorModifyDPText", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorSelectViewportName {
            get {
                return ResourceManager.GetString("_displayProtocolEditorSelectViewportName", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorSelectViewportText {
            get {
                return ResourceManager.GetString("_displayProtocolEditorSelectViewportText", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorUnselectViewportName {
            get {
                return ResourceManager.GetString("_displayProtocolEditorUnselectViewportName", resourceCulture);
            }
        }
        
        internal static string _displayProtocolEditorUnselectViewportText {
            get {
                return ResourceManager.GetString("_displayProtocolEditorUnselectViewportText", resourceCulture);
            }
        }
        
        internal static string _displayquadrantzoomimagemapName {
            get {
                return ResourceManager.GetString("_displayquadrantzoomimagemapName", resourceCulture);
            }
        }
        
        internal static string _displayquadrantzoomimagemapText {
            get {
                return ResourceManager.GetString("_displayquadrantzoomimagemapText", resourceCulture);
            }
        }
        
        internal static string _displaySavePresetDialog1Name {
            get {
                return ResourceManager.GetString("_displaySavePresetDialog1Name", resourceCulture);
            }
        }
        
        internal static string _displaySavePresetDialog1Text {
            get {
                return ResourceManager.GetString("_displaySavePresetDialog1Text", resourceCulture);
            }
        }
        
        internal static string _displaySavePresetDialogName {
            get {
                return ResourceManager.GetString("_displaySavePresetDialogName", resourceCulture);
            }
        }
        
        internal static string _displaySavePresetDialogText {
            get {
                return ResourceManager.GetString("_displaySavePresetDialogText", resourceCulture);
            }
        }
        
        internal static string _displaySurveyWindow1Name {
            get {
                return ResourceManager.GetString("_displaySurveyWindow1Name", resourceCulture);
            }
        }
        
        internal static string _displaySurveyWindow1Text {
            get {
                return ResourceManager.GetString("_displaySurveyWindow1Text", resourceCulture);
            }
        }
        
        internal static string _displaySurveyWindowName {
            get {
                return ResourceManager.GetString("_displaySurveyWindowName", resourceCulture);
            }
        }
        
        internal static string _displaySurveyWindowonAuxiliaryScreen1Name {
            get {
                return ResourceManager.GetString("_displaySurveyWindowonAuxiliaryScreen1Name", resourceCulture);
            }
        }
        
        internal static string _displaySurveyWindowonAuxiliaryScreen1Text {
            get {
                return ResourceManager.GetString("_displaySurveyWindowonAuxiliaryScreen1Text", resourceCulture);
            }
        }
        
        internal static string _displaySurveyWindowonAuxiliaryScreenName {
            get {
                return ResourceManager.GetString("_displaySurveyWindowonAuxiliaryScreenName", resourceCulture);
            }
        }
        
        internal static string _displaySurveyWindowonAuxiliaryScreenText {
            get {
                return ResourceManager.GetString("_displaySurveyWindowonAuxiliaryScreenText", resourceCulture);
            }
        }
        
        internal static string _displaySurveyWindowText {
            get {
                return ResourceManager.GetString("_displaySurveyWindowText", resourceCulture);
            }
        }
        
        internal static string _displaytheemeraldstudylistName {
            get {
                return ResourceManager.GetString("_displaytheemeraldstudylistName", resourceCulture);
            }
        }
        
        internal static string _displaytheemeraldstudylistText {
            get {
                return ResourceManager.GetString("_displaytheemeraldstudylistText", resourceCulture);
            }
        }
        
        internal static string _displayUpdatePresetDialogName {
            get {
                return ResourceManager.GetString("_displayUpdatePresetDialogName", resourceCulture);
            }
        }
        
        internal static string _displayUpdatePresetDialogText {
            get {
                return ResourceManager.GetString("_displayUpdatePresetDialogText", resourceCulture);
            }
        }
        
        internal static string _displayWorkingsetName {
            get {
                return ResourceManager.GetString("_displayWorkingsetName", resourceCulture);
            }
        }
        
        internal static string _displayWorkingsetText {
            get {
                return ResourceManager.GetString("_displayWorkingsetText", resourceCulture);
            }
        }
        
        internal static string _displayZoomWindow1Name {
            get {
                return ResourceManager.GetString("_displayZoomWindow1Name", resourceCulture);
            }
        }
        
        internal static string _displayZoomWindow1Text {
            get {
                return ResourceManager.GetString("_displayZoomWindow1Text", resourceCulture);
            }
        }
        
        internal static string _displayZoomWindowName {
            get {
                return ResourceManager.GetString("_displayZoomWindowName", resourceCulture);
            }
        }
        
        internal static string _displayZoomWindowonAuxiliaryScreen1Name {
            get {
                return ResourceManager.GetString("_displayZoomWindowonAuxiliaryScreen1Name", resourceCulture);
            }
        }
        
        internal static string _displayZoomWindowonAuxiliaryScreen1Text {
            get {
                return ResourceManager.GetString("_displayZoomWindowonAuxiliaryScreen1Text", resourceCulture);
            }
        }
        
        internal static string _displayZoomWindowonAuxiliaryScreenName {
            get {
                return ResourceManager.GetString("_displayZoomWindowonAuxiliaryScreenName", resourceCulture);
            }
        }
        
        internal static string _displayZoomWindowonAuxiliaryScreenText {
            get {
                return ResourceManager.GetString("_displayZoomWindowonAuxiliaryScreenText", resourceCulture);
            }
        }
        
        internal static string _displayZoomWindowText {
            get {
                return ResourceManager.GetString("_displayZoomWindowText", resourceCulture);
            }
        }
        
        internal static string _donePreciseRegistrationName {
            get {
                return ResourceManager.GetString("_donePreciseRegistrationName", resourceCulture);
            }
        }
        
        internal static string _donePreciseRegistrationText {
            get {
                return ResourceManager.GetString("_donePreciseRegistrationText", resourceCulture);
            }
        }
        
        internal static string _dragandDropImageViewportsName {
            get {
                return ResourceManager.GetString("_dragandDropImageViewportsName", resourceCulture);
            }
        }
        
        internal static string _dragandDropImageViewportsText {
            get {
                return ResourceManager.GetString("_dragandDropImageViewportsText", resourceCulture);
            }
        }
        
        internal static string _dynamicallyaddatoolbaritemName {
            get {
                return ResourceManager.GetString("_dynamicallyaddatoolbaritemName", resourceCulture);
            }
        }
        
        internal static string _dynamicallyaddatoolbaritemText {
            get {
                return ResourceManager.GetString("_dynamicallyaddatoolbaritemText", resourceCulture);
            }
        }
        
        internal static string _editPatientInformationName {
            get {
                return ResourceManager.GetString("_editPatientInformationName", resourceCulture);
            }
        }
        
        internal static string _editPatientInformationText {
            get {
                return ResourceManager.GetString("_editPatientInformationText", resourceCulture);
            }
        }
        
        internal static string _editStudyInformationName {
            get {
                return ResourceManager.GetString("_editStudyInformationName", resourceCulture);
            }
        }
        
        internal static string _editStudyInformationText {
            get {
                return ResourceManager.GetString("_editStudyInformationText", resourceCulture);
            }
        }
        
        internal static string _ellipseName {
            get {
                return ResourceManager.GetString("_ellipseName", resourceCulture);
            }
        }
        
        internal static string _ellipseText {
            get {
                return ResourceManager.GetString("_ellipseText", resourceCulture);
            }
        }
        
        internal static string _ellipticalROIName {
            get {
                return ResourceManager.GetString("_ellipticalROIName", resourceCulture);
            }
        }
        
        internal static string _ellipticalROIText {
            get {
                return ResourceManager.GetString("_ellipticalROIText", resourceCulture);
            }
        }
        
        internal static string _enablepushName {
            get {
                return ResourceManager.GetString("_enablepushName", resourceCulture);
            }
        }
        
        internal static string _enablepushText {
            get {
                return ResourceManager.GetString("_enablepushText", resourceCulture);
            }
        }
        
        internal static string _eraserName {
            get {
                return ResourceManager.GetString("_eraserName", resourceCulture);
            }
        }
        
        internal static string _eraserText {
            get {
                return ResourceManager.GetString("_eraserText", resourceCulture);
            }
        }
        
        internal static string _estimateName {
            get {
                return ResourceManager.GetString("_estimateName", resourceCulture);
            }
        }
        
        internal static string _estimateText {
            get {
                return ResourceManager.GetString("_estimateText", resourceCulture);
            }
        }
        
        internal static string _executeOAFfunctionalityName {
            get {
                return ResourceManager.GetString("_executeOAFfunctionalityName", resourceCulture);
            }
        }
        
        internal static string _executeOAFfunctionalityText {
            get {
                return ResourceManager.GetString("_executeOAFfunctionalityText", resourceCulture);
            }
        }
        
        internal static string _exitApplication1Name {
            get {
                return ResourceManager.GetString("_exitApplication1Name", resourceCulture);
            }
        }
        
        internal static string _exitApplication1Text {
            get {
                return ResourceManager.GetString("_exitApplication1Text", resourceCulture);
            }
        }
        
        internal static string _exitApplicationName {
            get {
                return ResourceManager.GetString("_exitApplicationName", resourceCulture);
            }
        }
        
        internal static string _exitApplicationOrMinimizeName {
            get {
                return ResourceManager.GetString("_exitApplicationOrMinimizeName", resourceCulture);
            }
        }
        
        internal static string _exitApplicationOrMinimizeText {
            get {
                return ResourceManager.GetString("_exitApplicationOrMinimizeText", resourceCulture);
            }
        }
        
        internal static string _exitApplicationText {
            get {
                return ResourceManager.GetString("_exitApplicationText", resourceCulture);
            }
        }
        
        internal static string _exitQuadrantZoomName {
            get {
                return ResourceManager.GetString("_exitQuadrantZoomName", resourceCulture);
            }
        }
        
        internal static string _exitQuadrantZoomText {
            get {
                return ResourceManager.GetString("_exitQuadrantZoomText", resourceCulture);
            }
        }
        
        internal static string _expandSurveyWindowToAllMonitorsName {
            get {
                return ResourceManager.GetString("_expandSurveyWindowToAllMonitorsName", resourceCulture);
            }
        }
        
        internal static string _expandSurveyWindowToAllMonitorsText {
            get {
                return ResourceManager.GetString("_expandSurveyWindowToAllMonitorsText", resourceCulture);
            }
        }
        
        internal static string _falsePositiveName {
            get {
                return ResourceManager.GetString("_falsePositiveName", resourceCulture);
            }
        }
        
        internal static string _falsePositiveText {
            get {
                return ResourceManager.GetString("_falsePositiveText", resourceCulture);
            }
        }
        
        internal static string _flipHorizontallyName {
            get {
                return ResourceManager.GetString("_flipHorizontallyName", resourceCulture);
            }
        }
        
        internal static string _flipHorizontallyText {
            get {
                return ResourceManager.GetString("_flipHorizontallyText", resourceCulture);
            }
        }
        
        internal static string _flipVerticallyName {
            get {
                return ResourceManager.GetString("_flipVerticallyName", resourceCulture);
            }
        }
        
        internal static string _flipVerticallyText {
            get {
                return ResourceManager.GetString("_flipVerticallyText", resourceCulture);
            }
        }
        
        internal static string _floatWindowClosedName {
            get {
                return ResourceManager.GetString("_floatWindowClosedName", resourceCulture);
            }
        }
        
        internal static string _floatWindowClosedText {
            get {
                return ResourceManager.GetString("_floatWindowClosedText", resourceCulture);
            }
        }
        
        internal static string _forcedtoshutdownApplicationName {
            get {
                return ResourceManager.GetString("_forcedtoshutdownApplicationName", resourceCulture);
            }
        }
        
        internal static string _forcedtoshutdownApplicationText {
            get {
                return ResourceManager.GetString("_forcedtoshutdownApplicationText", resourceCulture);
            }
        }
        
        internal static string _frameOffsetName {
            get {
                return ResourceManager.GetString("_frameOffsetName", resourceCulture);
            }
        }
        
        internal static string _frameOffsetText {
            get {
                return ResourceManager.GetString("_frameOffsetText", resourceCulture);
            }
        }
        
        internal static string _fullTextModeName {
            get {
                return ResourceManager.GetString("_fullTextModeName", resourceCulture);
            }
        }
        
        internal static string _fullTextModeText {
            get {
                return ResourceManager.GetString("_fullTextModeText", resourceCulture);
            }
        }
        
        internal static string _fullTextName {
            get {
                return ResourceManager.GetString("_fullTextName", resourceCulture);
            }
        }
        
        internal static string _fullTextText {
            get {
                return ResourceManager.GetString("_fullTextText", resourceCulture);
            }
        }
        
        internal static string _getcurrentlyopenedcontextsinHRSinXMLformatName {
            get {
                return ResourceManager.GetString("_getcurrentlyopenedcontextsinHRSinXMLformatName", resourceCulture);
            }
        }
        
        internal static string _getcurrentlyopenedcontextsinHRSinXMLformatText {
            get {
                return ResourceManager.GetString("_getcurrentlyopenedcontextsinHRSinXMLformatText", resourceCulture);
            }
        }
        
        internal static string _getthepathtoactiveimageDICOMfileName {
            get {
                return ResourceManager.GetString("_getthepathtoactiveimageDICOMfileName", resourceCulture);
            }
        }
    }
}
