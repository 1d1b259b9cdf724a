//------------------------------------------------------------------------------
// Strongly typed resource class of 019; its texts are in Localized.resx beside it, embedded as
// Valvaren.Hrs.Common.Localized.resources.
//------------------------------------------------------------------------------

namespace Valvaren.Hrs.Common {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Localized {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Localized() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Valvaren.Hrs.Common.Localized", typeof(Localized).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to cm².
        /// </summary>
        internal static string AreaUnitsCmSquare {
            get {
                return ResourceManager.GetString("AreaUnitsCmSquare", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to mm².
        /// </summary>
        internal static string AreaUnitsMmSquare {
            get {
                return ResourceManager.GetString("AreaUnitsMmSquare", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rotate About Clipped Volume Center.
        /// </summary>
        internal static string ClippedVolumeCenterRotate {
            get {
                return ResourceManager.GetString("ClippedVolumeCenterRotate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to mA.
        /// </summary>
        internal static string CurrentUnits {
            get {
                return ResourceManager.GetString("CurrentUnits", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        internal static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to °.
        /// </summary>
        internal static string DegreeSuperscript {
            get {
                return ResourceManager.GetString("DegreeSuperscript", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C1-C2.
        /// </summary>
        internal static string DiscSpineLabelC1_C2 {
            get {
                return ResourceManager.GetString("DiscSpineLabelC1_C2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C2-C3.
        /// </summary>
        internal static string DiscSpineLabelC2_C3 {
            get {
                return ResourceManager.GetString("DiscSpineLabelC2_C3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C3-C4.
        /// </summary>
        internal static string DiscSpineLabelC3_C4 {
            get {
                return ResourceManager.GetString("DiscSpineLabelC3_C4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C4-C5.
        /// </summary>
        internal static string DiscSpineLabelC4_C5 {
            get {
                return ResourceManager.GetString("DiscSpineLabelC4_C5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C5-C6.
        /// </summary>
        internal static string DiscSpineLabelC5_C6 {
            get {
                return ResourceManager.GetString("DiscSpineLabelC5_C6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C6-C7.
        /// </summary>
        internal static string DiscSpineLabelC6_C7 {
            get {
                return ResourceManager.GetString("DiscSpineLabelC6_C7", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C7-T1.
        /// </summary>
        internal static string DiscSpineLabelC7_T1 {
            get {
                return ResourceManager.GetString("DiscSpineLabelC7_T1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L1-L2.
        /// </summary>
        internal static string DiscSpineLabelL1_L2 {
            get {
                return ResourceManager.GetString("DiscSpineLabelL1_L2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L2-L3.
        /// </summary>
        internal static string DiscSpineLabelL2_L3 {
            get {
                return ResourceManager.GetString("DiscSpineLabelL2_L3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L3-L4.
        /// </summary>
        internal static string DiscSpineLabelL3_L4 {
            get {
                return ResourceManager.GetString("DiscSpineLabelL3_L4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L4-L5.
        /// </summary>
        internal static string DiscSpineLabelL4_L5 {
            get {
                return ResourceManager.GetString("DiscSpineLabelL4_L5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L5-L6.
        /// </summary>
        internal static string DiscSpineLabelL5_L6 {
            get {
                return ResourceManager.GetString("DiscSpineLabelL5_L6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L5-S1.
        /// </summary>
        internal static string DiscSpineLabelL5_S1 {
            get {
                return ResourceManager.GetString("DiscSpineLabelL5_S1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L6-S1.
        /// </summary>
        internal static string DiscSpineLabelL6_S1 {
            get {
                return ResourceManager.GetString("DiscSpineLabelL6_S1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T10-T11.
        /// </summary>
        internal static string DiscSpineLabelT10_T11 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT10_T11", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T11-T12.
        /// </summary>
        internal static string DiscSpineLabelT11_T12 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT11_T12", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T12-L1.
        /// </summary>
        internal static string DiscSpineLabelT12_L1 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT12_L1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T1-T2.
        /// </summary>
        internal static string DiscSpineLabelT1_T2 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT1_T2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T2-T3.
        /// </summary>
        internal static string DiscSpineLabelT2_T3 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT2_T3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T3-T4.
        /// </summary>
        internal static string DiscSpineLabelT3_T4 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT3_T4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T4-T5.
        /// </summary>
        internal static string DiscSpineLabelT4_T5 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT4_T5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T5-T6.
        /// </summary>
        internal static string DiscSpineLabelT5_T6 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT5_T6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T6-T7.
        /// </summary>
        internal static string DiscSpineLabelT6_T7 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT6_T7", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T7-T8.
        /// </summary>
        internal static string DiscSpineLabelT7_T8 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT7_T8", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T8-T9.
        /// </summary>
        internal static string DiscSpineLabelT8_T9 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT8_T9", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T9-T10.
        /// </summary>
        internal static string DiscSpineLabelT9_T10 {
            get {
                return ResourceManager.GetString("DiscSpineLabelT9_T10", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to cm.
        /// </summary>
        internal static string DistanceUnitsCm {
            get {
                return ResourceManager.GetString("DistanceUnitsCm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to mm.
        /// </summary>
        internal static string DistanceUnitsMm {
            get {
                return ResourceManager.GetString("DistanceUnitsMm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TE: {0}.
        /// </summary>
        internal static string EchoTimeForMRFormat {
            get {
                return ResourceManager.GetString("EchoTimeForMRFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Area:.
        /// </summary>
        internal static string EllipseAnnotationArea {
            get {
                return ResourceManager.GetString("EllipseAnnotationArea", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Avg:.
        /// </summary>
        internal static string EllipseAnnotationAvg {
            get {
                return ResourceManager.GetString("EllipseAnnotationAvg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Max:.
        /// </summary>
        internal static string EllipseAnnotationMax {
            get {
                return ResourceManager.GetString("EllipseAnnotationMax", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Min:.
        /// </summary>
        internal static string EllipseAnnotationMin {
            get {
                return ResourceManager.GetString("EllipseAnnotationMin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Perimeter:.
        /// </summary>
        internal static string EllipseAnnotationPerimeter {
            get {
                return ResourceManager.GetString("EllipseAnnotationPerimeter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SD:.
        /// </summary>
        internal static string EllipseAnnotationStDev {
            get {
                return ResourceManager.GetString("EllipseAnnotationStDev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to HU.
        /// </summary>
        internal static string HounsfieldUnitsLabel {
            get {
                return ResourceManager.GetString("HounsfieldUnitsLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ---.
        /// </summary>
        internal static string InvalidAngleAnnotation {
            get {
                return ResourceManager.GetString("InvalidAngleAnnotation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ---.
        /// </summary>
        internal static string InvalidString {
            get {
                return ResourceManager.GetString("InvalidString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} / {1} {2}.
        /// </summary>
        internal static string LocationFormat {
            get {
                return ResourceManager.GetString("LocationFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lossy.
        /// </summary>
        internal static string Lossy {
            get {
                return ResourceManager.GetString("Lossy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lossy {0}:1.
        /// </summary>
        internal static string LossyCompressedFormat {
            get {
                return ResourceManager.GetString("LossyCompressedFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Navigate To Key View.
        /// </summary>
        internal static string NavigateToKeyView {
            get {
                return ResourceManager.GetString("NavigateToKeyView", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to -.
        /// </summary>
        internal static string NotApplicableIndicator {
            get {
                return ResourceManager.GetString("NotApplicableIndicator", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ID: {0}.
        /// </summary>
        internal static string PatientIdFormat {
            get {
                return ResourceManager.GetString("PatientIdFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}.
        /// </summary>
        internal static string PatientPositionFormat {
            get {
                return ResourceManager.GetString("PatientPositionFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TR: {0}.
        /// </summary>
        internal static string RepTimeForMRFormat {
            get {
                return ResourceManager.GetString("RepTimeForMRFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to   .
        /// </summary>
        internal static string SameLineSpacer {
            get {
                return ResourceManager.GetString("SameLineSpacer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scroll Backward Horizontally About Volume Center.
        /// </summary>
        internal static string ScrollBackwardHorizontallyAboutVolumeCenter {
            get {
                return ResourceManager.GetString("ScrollBackwardHorizontallyAboutVolumeCenter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scroll Backward Vertically About Volume Center.
        /// </summary>
        internal static string ScrollBackwardVerticallyAboutVolumeCenter {
            get {
                return ResourceManager.GetString("ScrollBackwardVerticallyAboutVolumeCenter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scroll Forward Horizontally About Volume Center.
        /// </summary>
        internal static string ScrollForwardHorizontallyAboutVolumeCenter {
            get {
                return ResourceManager.GetString("ScrollForwardHorizontallyAboutVolumeCenter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scroll Forward Vertically About Volume Center.
        /// </summary>
        internal static string ScrollForwardVerticallyAboutVolumeCenter {
            get {
                return ResourceManager.GetString("ScrollForwardVerticallyAboutVolumeCenter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Segmentation: {0}.
        /// </summary>
        internal static string SegmentationStatusFormat {
            get {
                return ResourceManager.GetString("SegmentationStatusFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string SegmentationStatusNone {
            get {
                return ResourceManager.GetString("SegmentationStatusNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not Completed.
        /// </summary>
        internal static string SegmentationStatusNotCompleted {
            get {
                return ResourceManager.GetString("SegmentationStatusNotCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thighs.
        /// </summary>
        internal static string SegmentationStatusPeformedThighs {
            get {
                return ResourceManager.GetString("SegmentationStatusPeformedThighs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Abdomen.
        /// </summary>
        internal static string SegmentationStatusPerformedAbdomen {
            get {
                return ResourceManager.GetString("SegmentationStatusPerformedAbdomen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string SegmentationStatusPerformedAll {
            get {
                return ResourceManager.GetString("SegmentationStatusPerformedAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Thorax.
        /// </summary>
        internal static string SegmentationStatusPerformedThorax {
            get {
                return ResourceManager.GetString("SegmentationStatusPerformedThorax", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Started.
        /// </summary>
        internal static string SegmentationStatusStarted {
            get {
                return ResourceManager.GetString("SegmentationStatusStarted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Se: {0}.
        /// </summary>
        internal static string SeriesNumberFormat {
            get {
                return ResourceManager.GetString("SeriesNumberFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}.
        /// </summary>
        internal static string SingleStringFormat {
            get {
                return ResourceManager.GetString("SingleStringFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0:0.00}.
        /// </summary>
        internal static string SliceSpacingFormat {
            get {
                return ResourceManager.GetString("SliceSpacingFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} {1}.
        /// </summary>
        internal static string StringStringConcatenateFormat {
            get {
                return ResourceManager.GetString("StringStringConcatenateFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Survey.
        /// </summary>
        internal static string Survey {
            get {
                return ResourceManager.GetString("Survey", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} {1}.
        /// </summary>
        internal static string TubeCurrentForCTFormat {
            get {
                return ResourceManager.GetString("TubeCurrentForCTFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} {1}.
        /// </summary>
        internal static string TubeVoltageForCTFormat {
            get {
                return ResourceManager.GetString("TubeVoltageForCTFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        internal static string UnspecifiedUnitsLabel {
            get {
                return ResourceManager.GetString("UnspecifiedUnitsLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Var.
        /// </summary>
        internal static string VariableTextTag {
            get {
                return ResourceManager.GetString("VariableTextTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C1.
        /// </summary>
        internal static string VertebraSpineLabel_C1 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_C1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C2.
        /// </summary>
        internal static string VertebraSpineLabel_C2 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_C2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C3.
        /// </summary>
        internal static string VertebraSpineLabel_C3 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_C3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C4.
        /// </summary>
        internal static string VertebraSpineLabel_C4 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_C4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C5.
        /// </summary>
        internal static string VertebraSpineLabel_C5 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_C5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C6.
        /// </summary>
        internal static string VertebraSpineLabel_C6 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_C6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C7.
        /// </summary>
        internal static string VertebraSpineLabel_C7 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_C7", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L1.
        /// </summary>
        internal static string VertebraSpineLabel_L1 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_L1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L2.
        /// </summary>
        internal static string VertebraSpineLabel_L2 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_L2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L3.
        /// </summary>
        internal static string VertebraSpineLabel_L3 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_L3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L4.
        /// </summary>
        internal static string VertebraSpineLabel_L4 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_L4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L5.
        /// </summary>
        internal static string VertebraSpineLabel_L5 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_L5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to L6.
        /// </summary>
        internal static string VertebraSpineLabel_L6 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_L6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to S1.
        /// </summary>
        internal static string VertebraSpineLabel_S1 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_S1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T1.
        /// </summary>
        internal static string VertebraSpineLabel_T1 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T10.
        /// </summary>
        internal static string VertebraSpineLabel_T10 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T10", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T11.
        /// </summary>
        internal static string VertebraSpineLabel_T11 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T11", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T12.
        /// </summary>
        internal static string VertebraSpineLabel_T12 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T12", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T2.
        /// </summary>
        internal static string VertebraSpineLabel_T2 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T3.
        /// </summary>
        internal static string VertebraSpineLabel_T3 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T4.
        /// </summary>
        internal static string VertebraSpineLabel_T4 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T5.
        /// </summary>
        internal static string VertebraSpineLabel_T5 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T6.
        /// </summary>
        internal static string VertebraSpineLabel_T6 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T7.
        /// </summary>
        internal static string VertebraSpineLabel_T7 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T7", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T8.
        /// </summary>
        internal static string VertebraSpineLabel_T8 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T8", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T9.
        /// </summary>
        internal static string VertebraSpineLabel_T9 {
            get {
                return ResourceManager.GetString("VertebraSpineLabel_T9", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to kV.
        /// </summary>
        internal static string VoltageUnits {
            get {
                return ResourceManager.GetString("VoltageUnits", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sp: {0} {1}.
        /// </summary>
        internal static string VoxelDimensionsSliceSpacingFormat {
            get {
                return ResourceManager.GetString("VoxelDimensionsSliceSpacingFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vx: {0:0.00} x {1:0.00}.
        /// </summary>
        internal static string VoxelDimensionsXYFormat {
            get {
                return ResourceManager.GetString("VoxelDimensionsXYFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to W: {0} L: {1}.
        /// </summary>
        internal static string WindowLevelFormat {
            get {
                return ResourceManager.GetString("WindowLevelFormat", resourceCulture);
            }
        }
    }
}
