/*
 * Declares the volume-rendering commands: SVR and MIP creation, fixed orientation views, a
 * presentation reset, volume bounds, visibility toggles, bone dimming, sculpting, and four
 * algorithm commands. Each is a RoutedHrsCommand built once, when the type is initialized, and
 * returned by a property that never creates a new one. Most use a fixed GUID, the Vr category,
 * KeyDownClass and ActiveView. The exceptions are marked on the fields below. The four algorithm
 * commands use Guid.NewGuid and literal strings, so they alone get a new identity each run. The
 * rest take their text and name from Localized, read once at initialization.
 */
using System;
using System.Windows;
using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.Input
{
    public static class VRCommands
    {
        #region CreateResult Properties

        /// <summary>
        /// The getters only hand out the fields declared further down. Their grouping into regions
        /// has no effect on initialization or behaviour.
        /// </summary>
        public static RoutedHrsCommand SVR { get { return _SVR; } }
        public static RoutedHrsCommand MIP { get { return _MIP; } }
        public static RoutedHrsCommand SVRNewGroup { get { return _SVRNewGroup; } }
        public static RoutedHrsCommand MIPNewGroup { get { return _MIPNewGroup; } }

        /// <summary>
        /// The six orientation views and the reset share the Vr category and KeyDownClass. Reset
        /// differs in view type, as noted at its field.
        /// </summary>
        public static RoutedHrsCommand SuperiorView { get { return _superiorViewCommand; } }
        public static RoutedHrsCommand InferiorView { get { return _inferiorViewCommand; } }
        public static RoutedHrsCommand AnteriorView { get { return _anteriorViewCommand; } }
        public static RoutedHrsCommand PosteriorView { get { return _posteriorViewCommand; } }
        public static RoutedHrsCommand LeftView { get { return _leftViewCommand; } }
        public static RoutedHrsCommand RightView { get { return _rightViewCommand; } }
        public static RoutedHrsCommand ResetVRPresentation { get { return _resetVRPresentation; } }

        /// <summary>
        /// The single getter for the bounds command, whose field differs from the other commands
        /// here in both category and class type.
        /// </summary>
        public static RoutedHrsCommand AdjustVolumeBoundsCommand { get { return _adjustVolumeBoundsCommand; } }

        /// <summary>
        /// These three toggles share category, class type and view type with the orientation views.
        /// Only their GUIDs and strings tell them apart. InteractiveBoneDimming, grouped with them,
        /// uses a different class type.
        /// </summary>
        public static RoutedHrsCommand ToggleVolumeBoundsVisibility { get { return _toggleVolumeBoundsVisibility; } }
        public static RoutedHrsCommand ToggleTableVisibility { get { return _toggleTableVisibility; } }
        public static RoutedHrsCommand ToggleBoneVisibility { get { return _toggleBoneVisibility; } }
        public static RoutedHrsCommand InteractiveBoneDimming { get { return _interactiveBoneDimming; } }

        /// <summary>
        /// SculptFreehand and CancelSculpt use the None class type. The other sculpt commands use
        /// KeyDownClass.
        /// </summary>
        public static RoutedHrsCommand SculptFreehand { get { return _sculptFreehand; } }
        public static RoutedHrsCommand CancelSculpt { get { return _cancelSculpt; } }
        public static RoutedHrsCommand SculptInsideShape { get { return _sculptInsideShape; } }
        public static RoutedHrsCommand SculptOutsideShape { get { return _sculptOutsideShape; } }
        public static RoutedHrsCommand SculptRedo { get { return _sculptRedo; } }
        public static RoutedHrsCommand SculptUndo { get { return _sculptUndo; } }
        public static RoutedHrsCommand ClearSculpt { get { return _clearSculpt; } }
        #endregion

        #region CreateResult Commands

        #region SVR & MIP
        /// <summary>
        /// SVR and MIP are in the IndexViewport category, while their NewGroup variants below are
        /// in Vr. Handling filtered by category treats the two pairs differently.
        /// </summary>
        private static RoutedHrsCommand _SVR =
                   new RoutedHrsCommand(new Guid("DF5B69AE-8996-426a-AD79-608C7389ECBD"),
                                           CommandCategories.IndexViewport,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.CreateSVRCommandText,
                                           Localized.CreateSVRCommandName);

        /// <summary>
        /// Same settings as SVR; only the GUID and the Localized strings differ.
        /// </summary>
        private static RoutedHrsCommand _MIP =
                   new RoutedHrsCommand(new Guid("5F77B437-F6B1-423a-B1BC-F54F4C44C913"),
                                           CommandCategories.IndexViewport,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.CreateMIPCommandText,
                                           Localized.CreateMIPCommandName);

        /// <summary>
        /// The NewGroup variants keep KeyDownClass and ActiveView but move to the Vr category.
        /// </summary>
        private static RoutedHrsCommand _SVRNewGroup =
                   new RoutedHrsCommand(new Guid("E33E07C7-0E99-4a7e-91CF-4BD0F0D82C69"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.CreateSVRNewGroupCommandText,
                                           Localized.CreateSVRNewGroupCommandName);

        /// <summary>
        /// This GUID string is wrapped in braces, which the Guid string constructor accepts. It
        /// yields the same value as the bare form, so the format mixes safely with the others.
        /// </summary>
        private static RoutedHrsCommand _MIPNewGroup =
                   new RoutedHrsCommand(new Guid("{1A4563C6-4A42-4c29-BAA0-E236B6BA09B0}"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.CreateMIPNewGroupCommandText,
                                           Localized.CreateMIPNewGroupCommandName);

        #endregion

        #region AdjustVolumeBoundaries


        /// <summary>
        /// The only command in this class pairing the IndexViewport category with the None class
        /// type.
        /// </summary>
        private static RoutedHrsCommand _adjustVolumeBoundsCommand =
                   new RoutedHrsCommand(new Guid("7FD86BFE-B5EE-4987-95F1-E54E96912A88"),
                                           CommandCategories.IndexViewport,
                                           HrsCommandClassTypes.None,
                                           HrsCommandViewType.ActiveView,
                                           Localized.AdjustVolumeBoundsCommandText,
                                           Localized.AdjustVolumeBoundsCommandName);

        #endregion


        #region VRView

        /// <summary>
        /// The GUIDs of the six orientation views are written in lower case. Guid parsing ignores
        /// case, so the values do not depend on how they are written.
        /// </summary>
        private static RoutedHrsCommand _superiorViewCommand =
                   new RoutedHrsCommand(new Guid("9482d17b-d104-4cf9-9d5a-bc98e9f80038"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized._switchtoSuperiorViewText,
                                           Localized._switchtoSuperiorViewName);

        /// <summary>
        /// Identical to the superior view except for the GUID and the Localized strings. The same
        /// holds for the anterior, posterior, left and right views below.
        /// </summary>
        private static RoutedHrsCommand _inferiorViewCommand =
                   new RoutedHrsCommand(new Guid("efaa7330-ed90-4014-b345-9047979382dc"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized._switchtoInferiorViewText,
                                           Localized._switchtoInferiorViewName);

        private static RoutedHrsCommand _anteriorViewCommand =
                   new RoutedHrsCommand(new Guid("e8a62400-e2b1-46ea-be57-d95208581771"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized._switchtoAnteriorViewText,
                                           Localized._switchtoAnteriorViewName);

        private static RoutedHrsCommand _posteriorViewCommand =
                   new RoutedHrsCommand(new Guid("78d70f3e-6655-4182-a6f7-b11301571f82"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized._switchtoPosteriorViewText,
                                           Localized._switchtoPosteriorViewName);

        private static RoutedHrsCommand _leftViewCommand =
                   new RoutedHrsCommand(new Guid("22c9fc20-126b-41f8-8d9e-9277bdcb3e9a"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized._switchtoLeftViewText,
                                           Localized._switchtoLeftViewName);

        private static RoutedHrsCommand _rightViewCommand =
                   new RoutedHrsCommand(new Guid("373f6743-444c-4557-86cd-c06a127e9060"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized._switchtoRightViewText,
                                           Localized._switchtoRightViewName);

        /// <summary>
        /// The only command in this class with the FocusOrActiveView view type; every other command
        /// here uses ActiveView.
        /// </summary>
        private static RoutedHrsCommand _resetVRPresentation =
           new RoutedHrsCommand(new Guid("F83941AC-C2C8-489b-A821-4B72EA0AF17E"),
                                CommandCategories.Vr,
                                HrsCommandClassTypes.KeyDownClass,
                                HrsCommandViewType.FocusOrActiveView,
                                Localized._resetVRPresentationText,
                                Localized._resetVRPresentationName);

        #endregion

        #region Bounding Box and Table

        /// <summary>
        /// Declared under the bounding-box region and returned by ToggleVolumeBoundsVisibility. The
        /// Localized member names use BoundingBox rather than VolumeBounds.
        /// </summary>
        private static RoutedHrsCommand _toggleVolumeBoundsVisibility =
                   new RoutedHrsCommand(new Guid("2B8CFB04-CE60-4c65-9F5E-FB1758F15FA3"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRShowBoundingBoxCommandText,
                                           Localized.VRShowBoundingBoxCommandName);

        /// <summary>
        /// Same category, class type and view type as the bounds and bone toggles.
        /// </summary>
        private static RoutedHrsCommand _toggleTableVisibility =
                   new RoutedHrsCommand(new Guid("EF1C1C60-D0F1-4177-A487-2A098AD9B1C2"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRShowTableCommandText,
                                           Localized.VRShowTableCommandName);

        private static RoutedHrsCommand _toggleBoneVisibility =
                   new RoutedHrsCommand(new Guid("C45FE334-C4EF-4fce-9324-114AC0612921"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRShowBoneCommandText,
                                           Localized.VRShowBoneCommandName);

        /// <summary>
        /// The only command in this class with DragAndDropClass. The rest use KeyDownClass or None.
        /// </summary>
        private static RoutedHrsCommand _interactiveBoneDimming =
                   new RoutedHrsCommand(new Guid("13AD8076-D362-4c67-8387-4CB8B8905524"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.DragAndDropClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRInteractiveBoneDimmingCommandText,
                                           Localized.VRInteractiveBoneDimmingCommandName);
        #endregion

        #region Sculpt

        /// <summary>
        /// Uses the None class type, like CancelSculpt, instead of the KeyDownClass used by the
        /// inside, outside, undo, redo and clear sculpt commands.
        /// </summary>
        private static RoutedHrsCommand _sculptFreehand =
                   new RoutedHrsCommand(new Guid("b973d6a7-c10c-45af-8420-c91e93a93303"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.None,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRSculptFreehandText,
                                           Localized.VRSculptFreehandName);

        /// <summary>
        /// The inside- and outside-shape commands have identical settings apart from GUID and
        /// strings.
        /// </summary>
        private static RoutedHrsCommand _sculptInsideShape =
                   new RoutedHrsCommand(new Guid("400ac0e6-2865-4752-ac22-2289a3844a76"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRSculptInsideShapeText,
                                           Localized.VRSculptInsideShapeName);

        private static RoutedHrsCommand _sculptOutsideShape =
                   new RoutedHrsCommand(new Guid("ea6a3b9c-ae4d-4533-ad8d-92b195a2c30a"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRSculptOutsideShapeText,
                                           Localized.VRSculptOutsideShapeName);

        /// <summary>
        /// Shares the None class type with SculptFreehand.
        /// </summary>
        private static RoutedHrsCommand _cancelSculpt =
                    new RoutedHrsCommand(new Guid("c413c614-17e6-437d-84ca-8441c459d82e"),
                                            CommandCategories.Vr,
                                            HrsCommandClassTypes.None,
                                            HrsCommandViewType.ActiveView,
                                            Localized.VRCancelSculptText,
                                            Localized.VRCancelSculptName);

        /// <summary>
        /// Undo and redo share KeyDownClass and ActiveView with the other keyed sculpt commands.
        /// </summary>
        private static RoutedHrsCommand _sculptUndo =
                   new RoutedHrsCommand(new Guid("dd8d682f-92d8-4ed1-a1e3-6abf768d3666"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRSculptUndoText,
                                           Localized.VRSculptUndoName);

        private static RoutedHrsCommand _sculptRedo =
                   new RoutedHrsCommand(new Guid("9b72d3aa-e6c6-40f9-8c72-6702f4444937"),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.KeyDownClass,
                                           HrsCommandViewType.ActiveView,
                                           Localized.VRSculptRedoText,
                                           Localized.VRSculptRedoName);

        /// <summary>
        /// Returned by ClearSculpt. It has the same settings as undo and redo.
        /// </summary>
        private static RoutedHrsCommand _clearSculpt =
                    new RoutedHrsCommand(new Guid("54f3e364-cd8d-4be8-bb17-00c8a8b245a4"),
                                            CommandCategories.Vr,
                                            HrsCommandClassTypes.KeyDownClass,
                                            HrsCommandViewType.ActiveView,
                                            Localized.VRClearSculptText,
                                            Localized.VRClearSculptName);
        #endregion

        /// <summary>
        /// Unlike the commands above, this one and the three that follow get their GUID from
        /// Guid.NewGuid and use literal strings. Their identity changes every run and their strings
        /// do not come from Localized.
        /// </summary>
        private static RoutedHrsCommand _applyGeneralAlgorithm =
                   new RoutedHrsCommand(Guid.NewGuid(),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.None,
                                           HrsCommandViewType.ActiveView,
                                           "Apply General Algorithm",
                                           "Apply General Algorithm");

        private static RoutedHrsCommand _applyThoraxAlgorithm =
                   new RoutedHrsCommand(Guid.NewGuid(),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.None,
                                           HrsCommandViewType.ActiveView,
                                           "Apply Thorax Algorithm",
                                           "Apply Thorax Algorithm");

        private static RoutedHrsCommand _applyAbdomenAlgorithm =
                   new RoutedHrsCommand(Guid.NewGuid(),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.None,
                                           HrsCommandViewType.ActiveView,
                                           "Apply Abdomen Algorithm",
                                           "Apply Abdomen Algorithm");

        private static RoutedHrsCommand _applyThighAlgorithm =
                   new RoutedHrsCommand(Guid.NewGuid(),
                                           CommandCategories.Vr,
                                           HrsCommandClassTypes.None,
                                           HrsCommandViewType.ActiveView,
                                           "Apply Thigh Algorithm",
                                           "Apply Thigh Algorithm");

        /// <summary>
        /// These getters follow their fields, which matters only for reading order. Both strings of
        /// each command carry its label, for example "Apply Thorax Algorithm".
        /// </summary>
        public static RoutedHrsCommand ApplyGeneralAlgorithm { get { return _applyGeneralAlgorithm; } }
        public static RoutedHrsCommand ApplyThoraxAlgorithm { get { return _applyThoraxAlgorithm; } }
        public static RoutedHrsCommand ApplyAbdomenAlgorithm { get { return _applyAbdomenAlgorithm; } }
        public static RoutedHrsCommand ApplyThighAlgorithm { get { return _applyThighAlgorithm; } }
        #endregion
    }
}
