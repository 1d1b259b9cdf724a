/*
 * Defines one shared set of annotation, spine-label and measurement commands, each reached through
 * a get-only static property that returns a private static field. Each field is built by the
 * RoutedHrsCommand constructor from a GUID literal, a CommandCategories value,
 * HrsCommandClassTypes values, an HrsCommandViewType and two Localized strings. The C# rules for
 * static initializers run these constructors once, in the textual order of the Fields region,
 * before any field is first read. Nothing here reassigns a field, so every read of a property
 * yields the same instance from then on. Most tools appear as an Activate and a Show_Hide pair
 * that share their Localized strings but are separate objects with separate GUIDs.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Being static, the class cannot be instantiated or derived from, so the properties of the
    /// Commands region are the only way outside code reaches the instances held in the Fields
    /// region.
    /// </summary>
    [Unmanaged]
    public static class AnnotationsCommands
    {
        #region Commands

        /// <summary>
        /// Returns the instance from the first field initializer. Static initializers complete
        /// before any static field is read, so the getter never observes an unassigned field. If
        /// any RoutedHrsCommand constructor call below threw, the runtime would raise
        /// TypeInitializationException on this and every other property access.
        /// </summary>
        public static RoutedHrsCommand AnnotationToolActivate
        {
            get { return _annotationToolActivate; }
        }

        /// <summary>
        /// The property spells DeActivate, while its field and Localized members spell Deactivate;
        /// a search by either spelling alone misses part of this command.
        /// </summary>
        public static RoutedHrsCommand AnnotationToolDeActivate
        {
            get { return _annotationToolDeactivate; }
        }

        /// <summary>
        /// The only command in this class filed under CommandCategories.LoadSaveSpBk; every other
        /// one uses Annotations, None or Vr.
        /// </summary>
        public static RoutedHrsCommand PerformSaveandthenLoadStudyPresentation
        {
            get { return _performSaveandthenLoadStudyPresentation; }
        }

        /// <summary>
        /// From AnnotationToolActivate through SetLabelDiskInView, every field uses ExplicitClass
        /// with view type None, except the two DeleteAllAnnotationsIn commands.
        /// </summary>
        public static RoutedHrsCommand AnnotationAdded
        {
            get { return _annotationAdded; }
        }

        /// <summary>
        /// A separate object from UpdateAnnotationModeAfterSelection and
        /// SetAnnotationModeDeleteAll, each built with its own GUID and Localized pair.
        /// </summary>
        public static RoutedHrsCommand SetAnnotationMode
        {
            get { return _setAnnotationMode; }
        }

        /// <summary>
        /// Distinct from ActivateDeleteall and from DeleteAllAnnotationsInVolume and
        /// DeleteAllAnnotationsInView; all four have different GUIDs and different Localized
        /// members, so code comparing against one of these properties does not match the others.
        /// </summary>
        public static RoutedHrsCommand SetAnnotationModeDeleteAll
        {
            get { return _setAnnotationModeDeleteAll; }
        }

        /// <summary>
        /// One of four commands whose category is CommandCategories.None, together with
        /// AnnotationToolActivate, AnnotationToolDeActivate and SetAnnotationControllerScope.
        /// </summary>
        public static RoutedHrsCommand ActivateAnnotationController
        {
            get { return _activateAnnotationController; }
        }

        /// <summary>
        /// Shares category None and ExplicitClass with ActivateAnnotationController.
        /// </summary>
        public static RoutedHrsCommand SetAnnotationControllerScope
        {
            get { return _setAnnotationControllerScope; }
        }

        /// <summary>
        /// Not the same command as ActivateSpineLabel or Show_HideSpineLabel: it has its own GUID
        /// and uses _spineLabelAdded strings rather than the shared _spineLabel ones.
        /// </summary>
        public static RoutedHrsCommand SpineLabelAdded
        {
            get { return _spineLabelAdded; }
        }

        /// <summary>
        /// Paired by name with AnnotationUnSelected below; both use the Annotations category,
        /// ExplicitClass and view type None.
        /// </summary>
        public static RoutedHrsCommand AnnotationElementSelected
        {
            get { return _annotationElementSelected; }
        }

        /// <summary>
        /// Field and property both spell UnSelected, unlike AnnotationElementSelected, which
        /// carries the extra word Element.
        /// </summary>
        public static RoutedHrsCommand AnnotationUnSelected
        {
            get { return _annotationUnSelected; }
        }

        /// <summary>
        /// Its field uses the same construction arguments as AnnotationElementSelected apart from
        /// GUID and Localized members.
        /// </summary>
        public static RoutedHrsCommand UpdateAnnotationModeAfterSelection
        {
            get { return _updateAnnotationModeAfterSelection; }
        }

        /// <summary>
        /// Built with ExplicitClass and view type None like the other state commands before
        /// DeleteAllAnnotationsInVolume.
        /// </summary>
        public static RoutedHrsCommand AnnotationPropertyModifiedByUser
        {
            get { return _annotationPropertyModifiedByUser; }
        }

        /// <summary>
        /// A separate command from ShowUnableToModifyStudy; the two differ only in GUID and
        /// Localized members.
        /// </summary>
        public static RoutedHrsCommand AnnotationUnabletolockStudy
        {
            get { return _annotationUnabletolockStudy; }
        }

        public static RoutedHrsCommand ShowUnableToModifyStudy
        {
            get { return _showUnableToModifyStudy; }
        }

        /// <summary>
        /// Field _setFlagImage follows the common pattern of Annotations, ExplicitClass and view
        /// type None.
        /// </summary>
        public static RoutedHrsCommand SetFlagImage
        {
            get { return _setFlagImage; }
        }

        /// <summary>
        /// Unrelated as an object to ActivateCalibrate and Show_HideCalibrate, which share the
        /// _calibrate Localized strings; this one has its own.
        /// </summary>
        public static RoutedHrsCommand CalibrationMeasureUnitischanged
        {
            get { return _calibrationMeasureUnitischanged; }
        }

        /// <summary>
        /// Name kept as spelled; the field uses the same category and class type as its neighbours.
        /// </summary>
        public static RoutedHrsCommand NotifyWSDirty
        {
            get { return _notifyWSDirty; }
        }

        /// <summary>
        /// One of only two commands here given HrsCommandViewType.ActiveView instead of None; the
        /// other is DeleteAllAnnotationsInView.
        /// </summary>
        public static RoutedHrsCommand DeleteAllAnnotationsInVolume
        {
            get { return _deleteAllAnnotationsInVolume; }
        }

        /// <summary>
        /// Built with the same category, class values and view type as
        /// DeleteAllAnnotationsInVolume; only the GUID and Localized members differ.
        /// </summary>
        public static RoutedHrsCommand DeleteAllAnnotationsInView
        {
            get { return _deleteAllAnnotationsInView; }
        }

        /// <summary>
        /// Distinct from ActivateLabelVertebrae and Show_HideLabelVertebrae, which share the
        /// _labelVertebrae strings; this one uses _setLabelVertebraeInView strings.
        /// </summary>
        public static RoutedHrsCommand SetLabelVertebraeInView
        {
            get { return _setLabelVertebraeInView; }
        }

        /// <summary>
        /// Spelled Disk here and in LabelDisk strings, but Disc in ActivateLabelDisc and the Disc
        /// region commands.
        /// </summary>
        public static RoutedHrsCommand SetLabelDiskInView
        {
            get { return _setLabelDiskInView; }
        }

        /// <summary>
        /// First of the tool commands; each Activate property from here to ActivateSculpt reads a
        /// field built separately from its Show_Hide counterpart.
        /// </summary>
        public static RoutedHrsCommand ActivateArrow
        {
            get { return _activateArrow; }
        }

        public static RoutedHrsCommand ActivateEllipse
        {
            get { return _activateEllipse; }
        }

        public static RoutedHrsCommand ActivateText
        {
            get { return _activateText; }
        }

        /// <summary>
        /// Returns a field that, unlike most Activate and Show_Hide pairs, matches its partner in
        /// class type: both SpineLabel fields use ExplicitClass.
        /// </summary>
        public static RoutedHrsCommand ActivateSpineLabel
        {
            get { return _activateSpineLabel; }
        }


        /// <summary>
        /// Shares the _labelVertebrae Localized strings with Show_HideLabelVertebrae; only the GUID
        /// and class values tell the two apart.
        /// </summary>
        public static RoutedHrsCommand ActivateLabelVertebrae
        {
            get { return _activateLabelVertebrae; }
        }

        /// <summary>
        /// Shares the _labelDisk Localized strings with Show_HideLabelDisc.
        /// </summary>
        public static RoutedHrsCommand ActivateLabelDisc
        {
            get { return _activateLabelDisc; }
        }

        /// <summary>
        /// Shares the _cover Localized strings with Show_HideCover.
        /// </summary>
        public static RoutedHrsCommand ActivateCover
        {
            get { return _activateCover; }
        }

        /// <summary>
        /// Its field combines KeyDownClass and MouseButtonUpClass with a bitwise OR, where
        /// ActivateArrow uses ExplicitClass alone.
        /// </summary>
        public static RoutedHrsCommand Show_HideArrow
        {
            get { return _show_HideArrow; }
        }

        public static RoutedHrsCommand Show_HideEllipse
        {
            get { return _show_HideEllipse; }
        }

        public static RoutedHrsCommand Show_HideText
        {
            get { return _show_HideText; }
        }


        /// <summary>
        /// Unlike most Show_Hide commands, its field uses ExplicitClass rather than KeyDownClass
        /// combined with MouseButtonUpClass.
        /// </summary>
        public static RoutedHrsCommand Show_HideSpineLabel
        {
            get { return _show_HideSpineLabel; }
        }

        public static RoutedHrsCommand Show_HideLabelVertebrae
        {
            get { return _show_HideLabelVertebrae; }
        }

        public static RoutedHrsCommand Show_HideLabelDisc
        {
            get { return _show_HideLabelDisc; }
        }

        public static RoutedHrsCommand Show_HideCover
        {
            get { return _show_HideCover; }
        }

        /// <summary>
        /// Of the six vertebra and disc region Show_Hide commands, only the two Cervical ones use
        /// KeyDownClass combined with MouseButtonUpClass; the Thoracic and Lumbar ones use
        /// ExplicitClass.
        /// </summary>
        public static RoutedHrsCommand Show_HideVertebraeCervical
        {
            get { return _show_HideVertebraeCervical; }
        }

        /// <summary>
        /// Its field uses ExplicitClass, unlike Show_HideVertebraeCervical.
        /// </summary>
        public static RoutedHrsCommand Show_HideVertebraeThoracic
        {
            get { return _show_HideVertebraeThoracic; }
        }

        public static RoutedHrsCommand Show_HideVertebraeLumbar
        {
            get { return _show_HideVertebraeLumbar; }
        }

        /// <summary>
        /// Its field uses KeyDownClass combined with MouseButtonUpClass, like
        /// Show_HideVertebraeCervical.
        /// </summary>
        public static RoutedHrsCommand Show_HideDiscCervical
        {
            get { return _show_HideDiscCervical; }
        }

        public static RoutedHrsCommand Show_HideDiscThoracic
        {
            get { return _show_HideDiscThoracic; }
        }

        public static RoutedHrsCommand Show_HideDiscLumbar
        {
            get { return _show_HideDiscLumbar; }
        }

        /// <summary>
        /// Property names say Vertebrae while the fields and Localized members say Vertebra; the
        /// three region getters map Cervical, Thoracic and Lumbar onto _activateVertebra fields.
        /// </summary>
        public static RoutedHrsCommand ActivateVertebraeCervical
        {
            get { return _activateVertebraCervical; }
        }

        public static RoutedHrsCommand ActivateVertebraeThoracic
        {
            get { return _activateVertebraThoracic; }
        }

        public static RoutedHrsCommand ActivateVertebraeLumbar
        {
            get { return _activateVertebraLumbar; }
        }

        /// <summary>
        /// The three Disc region Activate fields use uppercase GUID literals and ExplicitClass with
        /// view type None.
        /// </summary>
        public static RoutedHrsCommand ActivateDiscCervical
        {
            get { return _activateDiscCervical; }
        }

        public static RoutedHrsCommand ActivateDiscThoracic
        {
            get { return _activateDiscThoracic; }
        }

        public static RoutedHrsCommand ActivateDiscLumbar
        {
            get { return _activateDiscLumbar; }
        }

        /// <summary>
        /// The measurement tools from here through ActivateCalibrate each share Localized strings
        /// with the matching Show_Hide command.
        /// </summary>
        public static RoutedHrsCommand ActivateLinearDistance
        {
            get { return _activateLinearDistance; }
        }

        public static RoutedHrsCommand ActivateSimpleAngle
        {
            get { return _activateSimpleAngle; }
        }

        public static RoutedHrsCommand ActivateCobbAngle
        {
            get { return _activateCobbAngle; }
        }

        /// <summary>
        /// Property ends in Roi while its field ends in ROI.
        /// </summary>
        public static RoutedHrsCommand ActivateEllipticalRoi
        {
            get { return _activateEllipticalROI; }
        }

        public static RoutedHrsCommand ActivateIntensityAnalysis
        {
            get { return _activateIntensityAnalysis; }
        }

        /// <summary>
        /// Separate from CalibrationMeasureUnitischanged, which has its own strings and GUID.
        /// </summary>
        public static RoutedHrsCommand ActivateCalibrate
        {
            get { return _activateCalibrate; }
        }

        public static RoutedHrsCommand Show_HideLinearDistance
        {
            get { return _show_HideLinearDistance; }
        }

        public static RoutedHrsCommand Show_HideSimpleAngle
        {
            get { return _show_HideSimpleAngle; }
        }

        public static RoutedHrsCommand Show_HideCobbAngle
        {
            get { return _show_HideCobbAngle; }
        }

        /// <summary>
        /// Returns _show_HideEllipticalROI; same Roi and ROI spelling split as
        /// ActivateEllipticalRoi.
        /// </summary>
        public static RoutedHrsCommand Show_HideEllipticalRoi
        {
            get { return _show_HideEllipticalROI; }
        }

        public static RoutedHrsCommand Show_HideIntensityAnalysis
        {
            get { return _show_HideIntensityAnalysis; }
        }

        public static RoutedHrsCommand Show_HideCalibrate
        {
            get { return _show_HideCalibrate; }
        }

        /// <summary>
        /// Shares the _eraser Localized strings with Show_HideEraser.
        /// </summary>
        public static RoutedHrsCommand ActivateEraser
        {
            get { return _activateEraser; }
        }

        public static RoutedHrsCommand Show_HideEraser
        {
            get { return _show_HideEraser; }
        }

        /// <summary>
        /// Spelled Deleteall; its field uses _deleteall strings, unrelated to
        /// SetAnnotationModeDeleteAll.
        /// </summary>
        public static RoutedHrsCommand ActivateDeleteall
        {
            get { return _activateDeleteall; }
        }

        /// <summary>
        /// Shares the _falsePositive Localized strings with Show_HideFalsePositive.
        /// </summary>
        public static RoutedHrsCommand ActivateFalsePositive
        {
            get { return _activateFalsePositive; }
        }

        public static RoutedHrsCommand Show_HideFalsePositive
        {
            get { return _show_HideFalsePositive; }
        }

        /// <summary>
        /// Returns a field in the Annotations category, while ActivateSculpt returns one in the Vr
        /// category.
        /// </summary>
        public static RoutedHrsCommand Show_HideSculpt
        {
            get { return _show_HideSculpt; }
        }

        /// <summary>
        /// The only command here in CommandCategories.Vr, and the only one built with KeyDownClass
        /// alone.
        /// </summary>
        public static RoutedHrsCommand ActivateSculpt
        {
            get { return _activateSculpt; }
        }

        #endregion Commands

        #region Fields

        /// <summary>
        /// Argument order for every field: GUID, category, class type, view type, then the
        /// Localized Text member followed by the Localized Name member. Guid(string) throws
        /// FormatException on a malformed literal, which would surface as
        /// TypeInitializationException on first use of any property here.
        /// </summary>
        private static RoutedHrsCommand _annotationToolActivate = new RoutedHrsCommand(
            new Guid("6ac34cb1-8ff9-42c2-ad8c-d7e418fc020f"),
            CommandCategories.None,
            HrsCommandClassTypes.ExplicitClass,
            HrsCommandViewType.None,
            Localized._annotationToolActivateText,
            Localized._annotationToolActivateName);

        /// <summary>
        /// Same arguments as _annotationToolActivate apart from GUID and Localized members.
        /// </summary>
        private static RoutedHrsCommand _annotationToolDeactivate = new RoutedHrsCommand(
            new Guid("efb9aade-0ee8-48fa-b197-6bd940fffdf8"),
            CommandCategories.None,
            HrsCommandClassTypes.ExplicitClass,
            HrsCommandViewType.None,
            Localized._annotationToolDeactivateText,
            Localized._annotationToolDeactivateName);

        /// <summary>
        /// Category LoadSaveSpBk sets this command apart from all the others in the class.
        /// </summary>
        private static RoutedHrsCommand _performSaveandthenLoadStudyPresentation = new RoutedHrsCommand(
            new Guid("829c3fa7-4bb8-4d20-aeb4-f4672ce39b6a"), CommandCategories.LoadSaveSpBk, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._performSaveandthenLoadStudyPresentationText,
			Localized._performSaveandthenLoadStudyPresentationName);

        /// <summary>
        /// Begins the run of Annotations-category, ExplicitClass, view-type-None fields that ends
        /// at _setLabelDiskInView, interrupted only by the two delete-all-in fields.
        /// </summary>
        private static RoutedHrsCommand _annotationAdded = new RoutedHrsCommand(
            new Guid("33e7160d-dc4e-4462-a79a-cfe288d48e6c"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._annotationAddedText,
			Localized._annotationAddedName);

        private static RoutedHrsCommand _setAnnotationMode = new RoutedHrsCommand(
            new Guid("89547409-425e-4067-96ef-9f1753c555f8"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._setAnnotationModeText,
			Localized._setAnnotationModeName);

        /// <summary>
        /// Written on two lines instead of several, but with the same argument order as the rest.
        /// </summary>
        private static RoutedHrsCommand _setAnnotationModeDeleteAll = new RoutedHrsCommand(
            new Guid("0fc0b245-c4fd-4c8a-a4de-d00207cfc74d"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._setAnnotationModeDeleteAllText, Localized._setAnnotationModeDeleteAllName);

        /// <summary>
        /// Category None, like the first two fields.
        /// </summary>
        private static RoutedHrsCommand _activateAnnotationController = new RoutedHrsCommand(
            new Guid("2f41347e-1882-447b-b278-2d7d90128ff2"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._activateAnnotationControllerText, Localized._activateAnnotationControllerName);

        private static RoutedHrsCommand _setAnnotationControllerScope = new RoutedHrsCommand(
            new Guid("0acbdc82-c342-4e6a-9017-f9d8b0528120"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._setAnnotationControllerScopeText, Localized._setAnnotationControllerScopeName);

        // Display Preset Vertebrae and disc labels commands
        private static RoutedHrsCommand _spineLabelAdded = new RoutedHrsCommand(
            new Guid("7f646bc9-87d5-415e-8d33-480c6794825c"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._spineLabelAddedText,
			Localized._spineLabelAddedName);

        /// <summary>
        /// Selection pair: this and _annotationUnSelected are built with identical arguments except
        /// GUID and Localized members.
        /// </summary>
        private static RoutedHrsCommand _annotationElementSelected = new RoutedHrsCommand(
            new Guid("9e9fae8f-7ea3-4dd8-a18d-afadfaca806e"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._annotationElementSelectedText, Localized._annotationElementSelectedName);

        private static RoutedHrsCommand _annotationUnSelected = new RoutedHrsCommand(
            new Guid("23b854b2-1dc8-4144-baa2-b51665bbc39a"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._annotationUnSelectedText, Localized._annotationUnSelectedName);

        private static RoutedHrsCommand _updateAnnotationModeAfterSelection = new RoutedHrsCommand(
            new Guid("a84ead2b-4b89-4f40-9af7-f364c7d222bc"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._updateAnnotationModeAfterSelectionText,
			Localized._updateAnnotationModeAfterSelectionName);

        /// <summary>
        /// Fields from here through _notifyWSDirty follow the same pattern, each with its own
        /// Localized Text and Name pair.
        /// </summary>
        private static RoutedHrsCommand _annotationPropertyModifiedByUser = new RoutedHrsCommand(
            new Guid("e646fbaf-ed0a-47d8-baac-5127c9397d94"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._annotationPropertyModifiedByUserText,
			Localized._annotationPropertyModifiedByUserName);

        /// <summary>
        /// Built like _showUnableToModifyStudy; the two differ in GUID and Localized members only.
        /// </summary>
        private static RoutedHrsCommand _annotationUnabletolockStudy = new RoutedHrsCommand(
            new Guid("58a180a1-b7c6-4e4a-9e6e-2f3e72d7f113"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._annotationUnabletolockStudyText,
			Localized._annotationUnabletolockStudyName);

        private static RoutedHrsCommand _showUnableToModifyStudy = new RoutedHrsCommand(
            new Guid("2453ed81-ae97-42cd-afa9-3d61d0c0efdf"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._showUnableToModifyStudyText,
			Localized._showUnableToModifyStudyName);

        /// <summary>
        /// Same argument pattern as its neighbours, under its own GUID.
        /// </summary>
        private static RoutedHrsCommand _setFlagImage = new RoutedHrsCommand(
            new Guid("f7439d97-0ed3-4077-9c09-d747e777f6f7"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._setFlagImageText,
			Localized._setFlagImageName);

        /// <summary>
        /// Has its own Localized pair, separate from the _calibrate strings used by the Calibrate
        /// tool pair.
        /// </summary>
        private static RoutedHrsCommand _calibrationMeasureUnitischanged = new RoutedHrsCommand(
            new Guid("9cf51d87-9eee-42a4-a919-97cb42354b21"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._calibrationMeasureUnitischangedText,
			Localized._calibrationMeasureUnitischangedName);

        /// <summary>
        /// Follows the same argument pattern as its neighbours.
        /// </summary>
        private static RoutedHrsCommand _notifyWSDirty = new RoutedHrsCommand(
            new Guid("9e1a19b7-01bc-4057-91c1-bc8589f636f8"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._notifyWSDirtyText,
			Localized._notifyWSDirtyName);

        /// <summary>
        /// KeyDownClass and MouseButtonUpClass are combined with a bitwise OR into one
        /// HrsCommandClassTypes value, and ActiveView replaces the None view type used almost
        /// everywhere else.
        /// </summary>
        private static RoutedHrsCommand _deleteAllAnnotationsInVolume = new RoutedHrsCommand(
            new Guid("1f73edcc-9b81-4676-af87-50564c7cc568"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView,
            Localized._deleteAllAnnotationsInVolumeText,
			Localized._deleteAllAnnotationsInVolumeName);

        /// <summary>
        /// Mirrors _deleteAllAnnotationsInVolume argument for argument except GUID and Localized
        /// members.
        /// </summary>
        private static RoutedHrsCommand _deleteAllAnnotationsInView = new RoutedHrsCommand(
            new Guid("d9b63c70-6d2e-4cf8-b0b8-5e79542320fe"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView,
            Localized._deleteAllAnnotationsInViewText,
			Localized._deleteAllAnnotationsInViewName);

        /// <summary>
        /// Uses its own strings, not the _labelVertebrae ones of the LabelVertebrae tool pair.
        /// </summary>
        private static RoutedHrsCommand _setLabelVertebraeInView = new RoutedHrsCommand(
            new Guid("d03bdaf6-6dc4-438d-86e2-3c23315b344b"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._setLabelVertebraeInViewText, Localized._setLabelVertebraeInViewName);

        /// <summary>
        /// Spelled Disk, matching _labelDisk strings but not the Disc field names further down.
        /// </summary>
        private static RoutedHrsCommand _setLabelDiskInView = new RoutedHrsCommand(
            new Guid("b1284b0d-febc-444e-b3cd-80a8a48ff291"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._setLabelDiskInViewText, Localized._setLabelDiskInViewName);


        /// <summary>
        /// Tool pairs start here; within a pair the Show_Hide field is usually declared first,
        /// though the properties list Activate first, and only field order decides construction
        /// order.
        /// </summary>
        private static RoutedHrsCommand _show_HideArrow = new RoutedHrsCommand(
            new Guid("9412ad2b-3169-4131-a254-510b31254307"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._arrowText,
			Localized._arrowName);

        /// <summary>
        /// Reuses _arrowText and _arrowName from _show_HideArrow, so display strings alone cannot
        /// tell the two commands apart; the GUID and ExplicitClass do.
        /// </summary>
        private static RoutedHrsCommand _activateArrow = new RoutedHrsCommand(
            new Guid("79141781-3fa7-4e60-b0c3-ba99e9aaf1da"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._arrowText,
			Localized._arrowName);


        /// <summary>
        /// Same pattern as the arrow pair: combined KeyDownClass and MouseButtonUpClass here,
        /// ExplicitClass on the Activate side.
        /// </summary>
        private static RoutedHrsCommand _show_HideEllipse = new RoutedHrsCommand(
            new Guid("323cea1b-b46f-473f-9466-c044bda4cb98"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._ellipseText,
			Localized._ellipseName);

        private static RoutedHrsCommand _activateEllipse = new RoutedHrsCommand(
            new Guid("24c9525f-be31-43ca-95f3-0ea2d89a2cc5"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._ellipseText,
			Localized._ellipseName);


        /// <summary>
        /// Text tool pair, built with the same pattern as the arrow and ellipse pairs.
        /// </summary>
        private static RoutedHrsCommand _show_HideText = new RoutedHrsCommand(
            new Guid("96da3cc8-1322-4bed-8ded-749d6e7ae12e"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._textText,
			Localized._textName);

        private static RoutedHrsCommand _activateText = new RoutedHrsCommand(
            new Guid("0ad50af6-dd3e-49fd-b5e0-0db9fb598bdd"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._textText,
			Localized._textName);

        /// <summary>
        /// LabelVertebrae pair, again sharing one Localized Text and Name between both fields.
        /// </summary>
        private static RoutedHrsCommand _show_HideLabelVertebrae = new RoutedHrsCommand(
            new Guid("b324e559-9228-43d0-bb8d-75df7f2202d3"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._labelVertebraeText,
			Localized._labelVertebraeName);

        private static RoutedHrsCommand _activateLabelVertebrae = new RoutedHrsCommand(
           new Guid("3fda236c-c012-42fe-8799-8dd86f59bf10"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._labelVertebraeText,
			Localized._labelVertebraeName);

        /// <summary>
        /// LabelDisc pair; strings are the _labelDisk members.
        /// </summary>
        private static RoutedHrsCommand _show_HideLabelDisc = new RoutedHrsCommand(
            new Guid("47924b50-8fa8-4ee6-bd46-354c3e459f7c"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._labelDiskText,
			Localized._labelDiskName);

        private static RoutedHrsCommand _activateLabelDisc = new RoutedHrsCommand(
            new Guid("2fc0e4f7-4c5b-4ce0-87bc-3a20a27fea81"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._labelDiskText,
    		Localized._labelDiskName);

        /// <summary>
        /// Unlike other Show_Hide fields, uses ExplicitClass, the same class type as
        /// _activateSpineLabel, so the pair differs only in GUID.
        /// </summary>
        private static RoutedHrsCommand _show_HideSpineLabel = new RoutedHrsCommand(
            new Guid("fda5e190-cee0-44fb-920e-78942d874c3f"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._spineLabelText,
			Localized._spineLabelName);

        private static RoutedHrsCommand _activateSpineLabel = new RoutedHrsCommand(
            new Guid("4d1bb4d5-c466-4fda-95fe-ff36aa55b51e"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._spineLabelText,
			Localized._spineLabelName);

        /// <summary>
        /// Cervical uses combined KeyDownClass and MouseButtonUpClass; the Thoracic and Lumbar
        /// fields that follow use ExplicitClass.
        /// </summary>
        private static RoutedHrsCommand _show_HideVertebraeCervical = new RoutedHrsCommand(
           new Guid("c7ff0bed-3cab-4257-aff6-5419119e7171"),
           CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
           Localized._showHideVertebraCervicalText, Localized._showHideVertebraCervicalName);

        /// <summary>
        /// Uses ExplicitClass, unlike the cervical field above it.
        /// </summary>
        private static RoutedHrsCommand _show_HideVertebraeThoracic = new RoutedHrsCommand(
          new Guid("a94a7d38-7019-40c7-a2e3-519b54ee1096"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._showHideVertebraThoracicText, Localized._showHideVertebraThoracicName);
        
        private static RoutedHrsCommand _show_HideVertebraeLumbar = new RoutedHrsCommand(
          new Guid("ec6ada66-28ff-4830-8547-6e6bff0f3d4b"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._showHideVertebraLumbarText, Localized._showHideVertebraLumbarName);

        /// <summary>
        /// Uppercase GUID literal; Guid(string) parses hex digits regardless of case, so this needs
        /// no normalising.
        /// </summary>
        private static RoutedHrsCommand _show_HideDiscCervical = new RoutedHrsCommand(
          new Guid("1723D8D7-EBE9-4c67-87BB-4CA08A53A723"),
          CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
          Localized._showHideDiscCervicalText, Localized._showHideDiscCervicalName);

        /// <summary>
        /// ExplicitClass, as with the thoracic vertebra field.
        /// </summary>
        private static RoutedHrsCommand _show_HideDiscThoracic = new RoutedHrsCommand(
          new Guid("667DD6DC-6F06-40ff-B1C9-96AD3B64A056"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._showHideDiscThoracicText, Localized._showHideDiscThoracicName);

        private static RoutedHrsCommand _show_HideDiscLumbar = new RoutedHrsCommand(
          new Guid("6D5CFAA5-136E-4b72-878D-0A6AFCEF5739"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._showHideDiscLumbarText, Localized._showHideDiscLumbarName);

        /// <summary>
        /// Region Activate fields carry their own Localized members instead of sharing with their
        /// Show_Hide counterparts.
        /// </summary>
        private static RoutedHrsCommand _activateVertebraCervical = new RoutedHrsCommand(
          new Guid("BEAA6503-6E7A-434b-B311-CDCE774384E9"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._activateVertebraCervicalText, Localized._activateVertebraCervicalName);

        private static RoutedHrsCommand _activateVertebraThoracic = new RoutedHrsCommand(
          new Guid("1E3479D6-109B-4424-8707-FF2F99B95B7D"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._activateVertebraThoracicText, Localized._activateVertebraThoracicName);

        private static RoutedHrsCommand _activateVertebraLumbar = new RoutedHrsCommand(
          new Guid("DD10795A-AA0A-4a88-BB35-E815F276F839"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._activateVertebraLumbarText, Localized._activateVertebraLumbarName);

        /// <summary>
        /// Disc Activate fields follow the same pattern as the vertebra ones above.
        /// </summary>
        private static RoutedHrsCommand _activateDiscCervical = new RoutedHrsCommand(
          new Guid("39B2E235-7748-46fa-97A0-DFC312D25616"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._activateDiscCervicalText,
		  Localized._activateDiscCervicalName);

        private static RoutedHrsCommand _activateDiscThoracic = new RoutedHrsCommand(
          new Guid("16FFD23B-D671-4067-A9B4-0CF723F94744"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._activateDiscThoracicText,
		  Localized._activateDiscThoracicName);

        private static RoutedHrsCommand _activateDiscLumbar = new RoutedHrsCommand(
          new Guid("FAC51FAD-D8AE-4a04-97AD-05C81D0CB555"),
          CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
          Localized._activateDiscLumbarText,
		  Localized._activateDiscLumbarName);



        /// <summary>
        /// Cover pair, sharing _coverText and _coverName between both fields.
        /// </summary>
        private static RoutedHrsCommand _show_HideCover = new RoutedHrsCommand(
            new Guid("628c0eaf-ac91-479e-8932-ed091f96c187"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._coverText,
			Localized._coverName);

        private static RoutedHrsCommand _activateCover = new RoutedHrsCommand(
            new Guid("836fbfb9-b744-4879-a852-84c4d89c19bf"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._coverText,
			Localized._coverName);


        /// <summary>
        /// The measurement tool pairs from here to the calibrate pair share one pattern: combined
        /// KeyDownClass and MouseButtonUpClass for Show_Hide, ExplicitClass for Activate.
        /// </summary>
        private static RoutedHrsCommand _show_HideLinearDistance = new RoutedHrsCommand(
            new Guid("6560ca83-2164-480e-b11d-cd45c61b932e"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._linearDistanceText,
			Localized._linearDistanceName);

        private static RoutedHrsCommand _activateLinearDistance = new RoutedHrsCommand(
            new Guid("09494bf5-45e2-49cc-a60e-5fb05a16980d"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._linearDistanceText,
			Localized._linearDistanceName);


        /// <summary>
        /// Field names end in ROI while the public properties end in Roi.
        /// </summary>
        private static RoutedHrsCommand _show_HideEllipticalROI = new RoutedHrsCommand(
            new Guid("1dafeb64-cd35-442f-b83d-59365b9e4681"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._ellipticalROIText,
			Localized._ellipticalROIName);

        private static RoutedHrsCommand _activateEllipticalROI = new RoutedHrsCommand(
            new Guid("21c139f4-a268-42c9-9829-e337550b2e6c"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._ellipticalROIText,
			Localized._ellipticalROIName);


        /// <summary>
        /// SimpleAngle pair, following the measurement-tool pattern.
        /// </summary>
        private static RoutedHrsCommand _show_HideSimpleAngle = new RoutedHrsCommand(
            new Guid("94e20b43-670c-46d5-a68c-dab3d57bc19b"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._simpleAngleText,
			Localized._simpleAngleName);

        private static RoutedHrsCommand _activateSimpleAngle = new RoutedHrsCommand(
            new Guid("ce421bcf-aefb-4a10-ba91-0496817cf58b"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._simpleAngleText,
			Localized._simpleAngleName);


        /// <summary>
        /// CobbAngle pair, following the same pattern.
        /// </summary>
        private static RoutedHrsCommand _show_HideCobbAngle = new RoutedHrsCommand(
            new Guid("7fa55781-287b-4d73-a424-d788c852d01c"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._cobbAngleText,
			Localized._cobbAngleName);

        private static RoutedHrsCommand _activateCobbAngle = new RoutedHrsCommand(
            new Guid("07135001-da23-4d15-b522-2838b83db92a"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._cobbAngleText,
			Localized._cobbAngleName);


        /// <summary>
        /// IntensityAnalysis pair, following the same pattern.
        /// </summary>
        private static RoutedHrsCommand _show_HideIntensityAnalysis = new RoutedHrsCommand(
            new Guid("dff01e98-b16c-4f3d-8b04-04394b57e3f0"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._intensityAnalysisText,
			Localized._intensityAnalysisName);

        private static RoutedHrsCommand _activateIntensityAnalysis = new RoutedHrsCommand(
            new Guid("0a7cff05-87fe-4278-bb0d-e89a3c943d68"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._intensityAnalysisText,
			Localized._intensityAnalysisName);


        /// <summary>
        /// Calibrate pair; its strings are distinct from those of _calibrationMeasureUnitischanged.
        /// </summary>
        private static RoutedHrsCommand _show_HideCalibrate = new RoutedHrsCommand(
           new Guid("1e99b296-2f18-418e-aaea-06078122196c"),
           CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
           Localized._calibrateText,
		   Localized._calibrateName);

        private static RoutedHrsCommand _activateCalibrate = new RoutedHrsCommand(
            new Guid("5c096c6a-d719-4f99-9eb5-e0481a4a7b27"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._calibrateText,
			Localized._calibrateName);

        /// <summary>
        /// Eraser pair, following the usual Show_Hide and Activate split of class types.
        /// </summary>
        private static RoutedHrsCommand _show_HideEraser = new RoutedHrsCommand(
          new Guid("358ba837-c7ba-41b3-8454-c379ebc410b2"),
          CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
          Localized._eraserText,
		  Localized._eraserName);

        private static RoutedHrsCommand _activateEraser = new RoutedHrsCommand(
          new Guid("4f424842-953c-423b-acaf-25c35443e8c6"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._eraserText,
			Localized._eraserName);

        /// <summary>
        /// Has no Show_Hide partner here; uses its own _deleteall strings.
        /// </summary>
        private static RoutedHrsCommand _activateDeleteall = new RoutedHrsCommand(
            new Guid("def946b4-b51e-439a-abb8-175185f40273"),
            CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._deleteallText,
			Localized._deleteallName);

        /// <summary>
        /// In this pair the Activate field is declared before the Show_Hide field, the reverse of
        /// most pairs; this only changes the order in which the two constructors run.
        /// </summary>
        private static RoutedHrsCommand _activateFalsePositive = new RoutedHrsCommand(
            new Guid("49962971-65be-4cdf-b4de-806ddd02504c"), CommandCategories.Annotations, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None,
            Localized._falsePositiveText,
			Localized._falsePositiveName);

        private static RoutedHrsCommand _show_HideFalsePositive = new RoutedHrsCommand(
            new Guid("6c0bbdb3-9822-4d51-92bf-750bf7929416"),
            CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None,
            Localized._falsePositiveText,
			Localized._falsePositiveName);

        /// <summary>
        /// Category Annotations with combined KeyDownClass and MouseButtonUpClass; leading commas
        /// put each Localized argument on its own line.
        /// </summary>
        private static RoutedHrsCommand _show_HideSculpt = new RoutedHrsCommand(
            new Guid("83F165D4-EC6D-43d2-97BC-1996DD20BB4A"), CommandCategories.Annotations, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None
          , Localized._sculptText
		  , Localized._sculptName
            );

        /// <summary>
        /// Shares the _sculpt strings with _show_HideSculpt but uses CommandCategories.Vr and
        /// KeyDownClass alone.
        /// </summary>
        private static RoutedHrsCommand _activateSculpt = new RoutedHrsCommand(
            new Guid("CE6AFE59-7AF7-4ac5-B5E3-293C2410A94F"), CommandCategories.Vr, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None
          , Localized._sculptText
		  , Localized._sculptName
            );

        #endregion Fields
    }
}
