/*
 * Holds the keys for tools as shared static ToolId instances, each created once when the class is
 * first used and named by a dotted string. Most keys start with "Tool.", and some group related
 * tools under a further segment such as Annotation, Sculpt or Segmentation.
 */
using Valvaren.Hrs.Framework.Control;

namespace Valvaren.Hrs.Common.Dictionary.Control
{
    /// <summary>
    /// Has only static readonly fields, so none of them can be reassigned after type
    /// initialization.
    /// </summary>
    public static class ToolIds
    {
        /// <summary>
        /// The ToolId carries the quoted string, not the field name, so renaming a field leaves its
        /// key unchanged, while editing a string produces a different key.
        /// </summary>
        public static readonly ToolId AdjustBoneOpacity = new ToolId("Tool.AdjustBoneOpacity");
        public static readonly ToolId ImagePan = new ToolId("Tool.ImagePan");
        /// <summary>
        /// The keys for Zoom, ZoomToFit, IncreaseZoom and DecreaseZoom are flat under "Tool." with
        /// no extra segment.
        /// </summary>
        public static readonly ToolId Zoom = new ToolId("Tool.Zoom");
        public static readonly ToolId ZoomToFit = new ToolId("Tool.ZoomToFit");
        public static readonly ToolId IncreaseZoom = new ToolId("Tool.IncreaseZoom");
        public static readonly ToolId DecreaseZoom = new ToolId("Tool.DecreaseZoom");
        public static readonly ToolId SlabThickness = new ToolId("Tool.SlabThickness");
        public static readonly ToolId Intersection = new ToolId("Tool.Intersection");
        public static readonly ToolId Oblique = new ToolId("Tool.Oblique");
        /// <summary>
        /// Scroll keys come in pairs, a plain one and a Slab one, for both the drag form and the
        /// click form.
        /// </summary>
        public static readonly ToolId Scroll = new ToolId("Tool.Scroll");
        public static readonly ToolId ScrollSlab = new ToolId("Tool.ScrollSlab");
        public static readonly ToolId ClickScroll = new ToolId("Tool.ClickScroll");
        public static readonly ToolId ClickScrollSlab = new ToolId("Tool.ClickScrollSlab");
        /// <summary>
        /// Its key string spells "to" in lowercase, unlike the field name; copy the string as
        /// written here rather than building it from the field name.
        /// </summary>
        public static readonly ToolId ScrollToPoint = new ToolId("Tool.ScrolltoPoint");
        public static readonly ToolId InteractiveScrollToPoint = new ToolId("Tool.InteractiveScrollToPoint");
        /// <summary>
        /// Page, row and jump moves each get a separate id per direction or target rather than one
        /// id with an argument.
        /// </summary>
        public static readonly ToolId PageBackward = new ToolId("Tool.PageBackward");
        public static readonly ToolId PageForward = new ToolId("Tool.PageForward");
        public static readonly ToolId RowBackward = new ToolId("Tool.RowBackward");
        public static readonly ToolId RowForward = new ToolId("Tool.RowForward");
        public static readonly ToolId JumpToStart = new ToolId("Tool.JumpToStart");
        public static readonly ToolId JumpToEnd = new ToolId("Tool.JumpToEnd");
        public static readonly ToolId JumpToMiddle = new ToolId("Tool.JumpToMiddle");
        /// <summary>
        /// The volume bounds key comes first, followed by the visibility toggles, with one toggle
        /// key per domain.
        /// </summary>
        public static readonly ToolId AdjustVolumeBounds = new ToolId("Tool.AdjustVolumeBounds");
        public static readonly ToolId ToggleVolumeBoundsVisibility = new ToolId("Tool.ToggleVolumeBoundsVisibility");
        public static readonly ToolId ToggleBodyOnlyDomainVisibility = new ToolId("Tool.ToggleBodyOnlyDomainVisibility");
        public static readonly ToolId ToggleBoneDomainVisibility = new ToolId("Tool.ToggleBoneDomainVisibility");
        /// <summary>
        /// Scrolling about a patient point is split into four ids: forward and backward on the
        /// horizontal axis, and forward and backward on the vertical axis.
        /// </summary>
        public static readonly ToolId RotateAboutPatientPoint = new ToolId("Tool.RotateAboutPatientPoint");
        public static readonly ToolId ScrollForwardHorizontallyAboutPatientPoint = new ToolId("Tool.ScrollForwardHorizontallyAboutPatientPoint");
        public static readonly ToolId ScrollBackwardHorizontallyAboutPatientPoint = new ToolId("Tool.ScrollBackwardHorizontallyAboutPatientPoint");
        public static readonly ToolId ScrollForwardVerticallyAboutPatientPoint = new ToolId("Tool.ScrollForwardVerticallyAboutPatientPoint");
        public static readonly ToolId ScrollBackwardVerticallyAboutPatientPoint = new ToolId("Tool.ScrollBackwardVerticallyAboutPatientPoint");
        /// <summary>
        /// Its key string writes "Clockwise" with a capital C, unlike the field name; copy the
        /// string as written here.
        /// </summary>
        public static readonly ToolId RotateCounterclockwise = new ToolId("Tool.RotateCounterClockwise");
        public static readonly ToolId RotateClockwise = new ToolId("Tool.RotateClockwise");
        public static readonly ToolId FlipHorizontally = new ToolId("Tool.FlipHorizontally");
        public static readonly ToolId FlipVertically = new ToolId("Tool.FlipVertically");
        public static readonly ToolId Triangulate = new ToolId("Tool.Triangulate");
        public static readonly ToolId Survey = new ToolId("Tool.Survey");
        /// <summary>
        /// RemoveActiveSeriesRegistration and RemoveAllRegistration are distinct ids, one for the
        /// active series and one for all series.
        /// </summary>
        public static readonly ToolId RegisterAll = new ToolId("Tool.RegisterAll");
        public static readonly ToolId RemoveActiveSeriesRegistration = new ToolId("Tool.RemoveActiveSeriesRegistration");
        public static readonly ToolId RemoveAllRegistration = new ToolId("Tool.RemoveAllRegistration");
        public static readonly ToolId ResetMpr = new ToolId("Tool.ResetMpr");
        public static readonly ToolId ResetOrientation = new ToolId("Tool.ResetOrientation");
        /// <summary>
        /// Annotation keys use the nested form Tool.Annotation.&lt;Kind&gt;.&lt;Action&gt;, while
        /// the edit, erase and delete keys leave out the kind segment.
        /// </summary>
        public static readonly ToolId EditAnnotation = new ToolId("Tool.Annotation.Edit");
        public static readonly ToolId EditAnnotationSelectAll = new ToolId("Tool.Annotation.EditSelectAll");
        public static readonly ToolId CreateDistanceAnnotation = new ToolId("Tool.Annotation.Distance.Create");
        public static readonly ToolId CreateEllipseAnnotation = new ToolId("Tool.Annotation.Ellipse.Create");
        /// <summary>
        /// The overlapping variants of ellipse and arrow creation get their own keys alongside the
        /// plain Create keys.
        /// </summary>
        public static readonly ToolId CreateEllipseAnnotationOverlapping = new ToolId("Tool.Annotation.Ellipse.CreateOverlapping");
        /// <summary>
        /// Unlike its neighbours, this key is flat under "Tool." rather than nested under
        /// Tool.Annotation, so a prefix match on Tool.Annotation does not include it.
        /// </summary>
        public static readonly ToolId CreateEllipseRoiAnnotation = new ToolId("Tool.CreateEllipseRoiAnnotation");
        public static readonly ToolId CreateArrowAnnotation = new ToolId("Tool.Annotation.Arrow.Create");
        public static readonly ToolId CreateArrowAnnotationOverlapping = new ToolId("Tool.Annotation.Arrow.CreateOverlapping");
        public static readonly ToolId CreateTextAnnotation = new ToolId("Tool.Annotation.Text.Create");
        public static readonly ToolId CreateAngleAnnotation = new ToolId("Tool.Annotation.Angle.Create");
        public static readonly ToolId CreateCobbAngleAnnotation = new ToolId("Tool.Annotation.CobbAngle.Create");
        public static readonly ToolId CreatePointAnnotation = new ToolId("Tool.Annotation.Point.Create");
        public static readonly ToolId CreateVertebraSpineLabelAnnotation = new ToolId("Tool.Annotation.VertebraSpineLabel.Create");
        public static readonly ToolId CreateDiscSpineLabelAnnotation = new ToolId("Tool.Annotation.DiscSpineLabel.Create");
        /// <summary>
        /// The delete keys cover three scopes: all annotations, those in the view, and a single
        /// annotation.
        /// </summary>
        public static readonly ToolId DeleteAllAnnotations = new ToolId("Tool.Annotation.DeleteAll");
        public static readonly ToolId DeleteAnnotationsInView = new ToolId("Tool.Annotation.DeleteInView");
        public static readonly ToolId DeleteAnnotation = new ToolId("Tool.Annotation.Delete");
        public static readonly ToolId EraseAnnotations = new ToolId("Tool.Annotation.Erase");
        /// <summary>
        /// The clipboard keys Copy, Cut and Paste are flat "Tool." names.
        /// </summary>
        public static readonly ToolId Copy = new ToolId("Tool.Copy");
        public static readonly ToolId Cut = new ToolId("Tool.Cut");
        public static readonly ToolId Paste = new ToolId("Tool.Paste");
        public static readonly ToolId AlignMpr = new ToolId("Tool.AlignMpr");
        /// <summary>
        /// Six switch keys, one each for superior, inferior, anterior, posterior, left and right.
        /// </summary>
        public static readonly ToolId SwitchToSuperior = new ToolId("Tool.SwitchToSuperior");
        public static readonly ToolId SwitchToInferior = new ToolId("Tool.SwitchToInferior");
        public static readonly ToolId SwitchToAnterior = new ToolId("Tool.SwitchToAnterior");
        public static readonly ToolId SwitchToPosterior = new ToolId("Tool.SwitchToPosterior");
        public static readonly ToolId SwitchToLeft = new ToolId("Tool.SwitchToLeft");
        public static readonly ToolId SwitchToRight = new ToolId("Tool.SwitchToRight");
        public static readonly ToolId ResetVRPresentation = new ToolId("Tool.ResetVRPresentation");
        public static readonly ToolId PointOfInterest = new ToolId("Tool.PointOfInterest");
        public static readonly ToolId CaptureView = new ToolId("Tool.CaptureView");
        /// <summary>
        /// This is the only key here whose string does not start with "Tool."; it uses a "Generic."
        /// prefix.
        /// </summary>
        public static readonly ToolId GenericMouseDrag = new ToolId("Generic.MouseDrag");
        public static readonly ToolId SaveSeries = new ToolId("Tool.SaveSeries");
        /// <summary>
        /// Three projection mode keys, one each for MIP, AveIP and MinIP.
        /// </summary>
        public static readonly ToolId ProjectionModeMIP = new ToolId("Tool.ProjectionModeMIP");
        public static readonly ToolId ProjectionModeAveIP = new ToolId("Tool.ProjectionModeAveIP");
        public static readonly ToolId ProjectionModeMinIP = new ToolId("Tool.ProjectionModeMinIP");
        /// <summary>
        /// The sculpt keys share a Tool.Sculpt prefix and cover freehand, the two shape modes,
        /// cancel, undo, redo and clear.
        /// </summary>
        public static readonly ToolId SculptFreehand = new ToolId("Tool.Sculpt.Freehand");
        public static readonly ToolId CancelSculpt = new ToolId("Tool.Sculpt.Cancel");
        public static readonly ToolId SculptInsideShape = new ToolId("Tool.Sculpt.InsideShape");
        public static readonly ToolId SculptOutsideShape = new ToolId("Tool.Sculpt.OutsideShape");
        public static readonly ToolId SculptUndo = new ToolId("Tool.Sculpt.Undo");
        public static readonly ToolId SculptRedo = new ToolId("Tool.Sculpt.Redo");
        public static readonly ToolId ClearSculpt = new ToolId("Tool.Sculpt.Clear");
        /// <summary>
        /// The segmentation keys share a Tool.Segmentation prefix, with one key for each algorithm
        /// named in the field.
        /// </summary>
        public static readonly ToolId ApplyGeneralAlgorithm = new ToolId("Tool.Segmentation.ApplyGeneralAlgorithm");
        public static readonly ToolId ApplyThoraxAlgorithm = new ToolId("Tool.Segmentation.ApplyThoraxAlgorithm");
        public static readonly ToolId ApplyAbdomenAlgorithm = new ToolId("Tool.Segmentation.ApplyAbdomenAlgorithm");
        public static readonly ToolId ApplyThighAlgorithm = new ToolId("Tool.Segmentation.ApplyThighAlgorithm");
        public static readonly ToolId DefaultCursor = new ToolId("Tool.DefaultCursor");
    }
}
