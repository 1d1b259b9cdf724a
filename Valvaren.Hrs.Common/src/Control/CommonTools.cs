/*
 * Builds a fixed catalogue of shared Tool objects, each made once by pairing an identifier from
 * ToolIds with a ToolType that names the kind of input it answers to, such as a left-button drag,
 * a plain click, the mouse wheel or an imperative event. Callers can read these fields instead of
 * constructing their own Tool for the same identifier. The class keeps no other state, and no
 * field refers to another, so the order of the declarations does not affect their values.
 */
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Common.Dictionary.Control;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Static fields here are set by the runtime's static initialization before the class is first
    /// used, and readonly stops any field from being reassigned afterwards. Adding a tool means
    /// adding its identifier to ToolIds and choosing the ToolType that matches how the user should
    /// trigger it.
    /// </summary>
    public static class CommonTools
    {
        /// <summary>
        /// Uses MouseMove rather than a drag type, so no button is named in its pairing, unlike the
        /// drag tools that follow.
        /// </summary>
        public static readonly Tool AdjustBoneOpacity = new Tool(ToolIds.AdjustBoneOpacity, ToolType.MouseMove);
        /// <summary>
        /// Intersection and Oblique are both paired with MouseLeftButtonDrag, which limits them to
        /// the left button, while ImagePan and SlabThickness below use the plain MouseDrag type
        /// with no button named.
        /// </summary>
        public static readonly Tool Intersection = new Tool(ToolIds.Intersection, ToolType.MouseLeftButtonDrag);
        public static readonly Tool Oblique = new Tool(ToolIds.Oblique, ToolType.MouseLeftButtonDrag);
        public static readonly Tool ImagePan = new Tool(ToolIds.ImagePan, ToolType.MouseDrag);
        public static readonly Tool SlabThickness = new Tool(ToolIds.SlabThickness, ToolType.MouseDrag);
        /// <summary>
        /// Scroll and ScrollSlab take a left-button drag, while ClickScroll and ClickScrollSlab
        /// below pair the same kind of action with MouseLeftButtonClick, so each has a drag form
        /// and a click form that differ only in their ToolType.
        /// </summary>
        public static readonly Tool Scroll = new Tool(ToolIds.Scroll, ToolType.MouseLeftButtonDrag);
        public static readonly Tool ScrollSlab = new Tool(ToolIds.ScrollSlab, ToolType.MouseLeftButtonDrag);
        public static readonly Tool ClickScroll = new Tool(ToolIds.ClickScroll, ToolType.MouseLeftButtonClick);
        public static readonly Tool ClickScrollSlab = new Tool(ToolIds.ClickScrollSlab, ToolType.MouseLeftButtonClick);
        /// <summary>
        /// ScrollToPoint and InteractiveScrollToPoint share the same ToolType and differ only by
        /// identifier, so anything that tells them apart must look at the identifier.
        /// </summary>
        public static readonly Tool ScrollToPoint = new Tool(ToolIds.ScrollToPoint, ToolType.MouseLeftButtonDrag);
        public static readonly Tool InteractiveScrollToPoint = new Tool(ToolIds.InteractiveScrollToPoint, ToolType.MouseLeftButtonDrag);
        /// <summary>
        /// Page, row and jump navigation are imperative (ImperativeEventTool) tools, so they run as one-shot actions with no
        /// pointer input.
        /// </summary>
        public static readonly Tool PageBackward = new Tool(ToolIds.PageBackward, ToolType.ImperativeEventTool);
        /// <summary>
        /// PageForward is the counterpart of PageBackward above and is built with the same
        /// ToolType, as is each row and jump field down to JumpToMiddle.
        /// </summary>
        public static readonly Tool PageForward = new Tool(ToolIds.PageForward, ToolType.ImperativeEventTool);
        public static readonly Tool RowBackward = new Tool(ToolIds.RowBackward, ToolType.ImperativeEventTool);
        public static readonly Tool RowForward = new Tool(ToolIds.RowForward, ToolType.ImperativeEventTool);
        public static readonly Tool JumpToStart = new Tool(ToolIds.JumpToStart, ToolType.ImperativeEventTool);
        public static readonly Tool JumpToEnd = new Tool(ToolIds.JumpToEnd, ToolType.ImperativeEventTool);
        public static readonly Tool JumpToMiddle = new Tool(ToolIds.JumpToMiddle, ToolType.ImperativeEventTool);
        /// <summary>
        /// Zoom is a MouseDrag tool, whereas ZoomToFit just below is imperative, and IncreaseZoom
        /// and DecreaseZoom further down are wheel tools, so zoom can come from a drag, a wheel
        /// step or a direct command depending on which field is used.
        /// </summary>
        public static readonly Tool Zoom = new Tool(ToolIds.Zoom, ToolType.MouseDrag);
        public static readonly Tool ZoomToFit = new Tool(ToolIds.ZoomToFit, ToolType.ImperativeEventTool);
        public static readonly Tool AlignMpr = new Tool(ToolIds.AlignMpr, ToolType.MouseDrag);
        public static readonly Tool RotateAboutPatientPoint = new Tool(ToolIds.RotateAboutPatientPoint, ToolType.MouseDrag);
        /// <summary>
        /// The four scroll-about-a-patient-point fields are imperative, unlike
        /// RotateAboutPatientPoint above, which is a drag.
        /// </summary>
        public static readonly Tool ScrollForwardHorizontallyAboutPatientPoint = new Tool(ToolIds.ScrollForwardHorizontallyAboutPatientPoint, ToolType.ImperativeEventTool);
        public static readonly Tool ScrollBackwardHorizontallyAboutPatientPoint = new Tool(ToolIds.ScrollBackwardHorizontallyAboutPatientPoint, ToolType.ImperativeEventTool);
        public static readonly Tool ScrollForwardVerticallyAboutPatientPoint = new Tool(ToolIds.ScrollForwardVerticallyAboutPatientPoint, ToolType.ImperativeEventTool);
        public static readonly Tool ScrollBackwardVerticallyAboutPatientPoint = new Tool(ToolIds.ScrollBackwardVerticallyAboutPatientPoint, ToolType.ImperativeEventTool);
        public static readonly Tool FlipVertically = new Tool(ToolIds.FlipVertically, ToolType.ImperativeEventTool);
        public static readonly Tool FlipHorizontally = new Tool(ToolIds.FlipHorizontally, ToolType.ImperativeEventTool);
        public static readonly Tool RotateClockwise = new Tool(ToolIds.RotateClockwise, ToolType.ImperativeEventTool);
        public static readonly Tool RotateCounterclockwise = new Tool(ToolIds.RotateCounterclockwise, ToolType.ImperativeEventTool);
        /// <summary>
        /// IncreaseZoom and DecreaseZoom are the only fields in this catalogue paired with
        /// MouseWheel.
        /// </summary>
        public static readonly Tool IncreaseZoom = new Tool(ToolIds.IncreaseZoom, ToolType.MouseWheel);
        public static readonly Tool DecreaseZoom = new Tool(ToolIds.DecreaseZoom, ToolType.MouseWheel);
        /// <summary>
        /// Triangulate is the only field paired with MouseLeftButtonDown, a type for the press
        /// alone rather than a click or drag.
        /// </summary>
        public static readonly Tool Triangulate = new Tool(ToolIds.Triangulate, ToolType.MouseLeftButtonDown);
        public static readonly Tool Survey = new Tool(ToolIds.Survey, ToolType.ImperativeEventTool);
        public static readonly Tool RegisterAll = new Tool(ToolIds.RegisterAll, ToolType.ImperativeEventTool);
        public static readonly Tool RemoveActiveSeriesRegistration = new Tool(ToolIds.RemoveActiveSeriesRegistration, ToolType.ImperativeEventTool);
        public static readonly Tool RemoveAllRegistration = new Tool(ToolIds.RemoveAllRegistration, ToolType.ImperativeEventTool);
        public static readonly Tool ResetOrientation = new Tool(ToolIds.ResetOrientation, ToolType.ImperativeEventTool);
        /// <summary>
        /// DeleteAllAnnotations and DeleteAnnotationsInView are imperative, while DeleteAnnotation
        /// and EraseAnnotations just below are MouseClick tools, so the bulk forms take no pointer
        /// input and the single forms act on a click.
        /// </summary>
        public static readonly Tool DeleteAllAnnotations = new Tool(ToolIds.DeleteAllAnnotations, ToolType.ImperativeEventTool);
        public static readonly Tool DeleteAnnotationsInView = new Tool(ToolIds.DeleteAnnotationsInView, ToolType.ImperativeEventTool);
        public static readonly Tool DeleteAnnotation = new Tool(ToolIds.DeleteAnnotation, ToolType.MouseClick);
        public static readonly Tool EraseAnnotations = new Tool(ToolIds.EraseAnnotations, ToolType.MouseClick);
        public static readonly Tool Copy = new Tool(ToolIds.Copy, ToolType.ImperativeEventTool);
        public static readonly Tool Cut = new Tool(ToolIds.Cut, ToolType.ImperativeEventTool);
        public static readonly Tool Paste = new Tool(ToolIds.Paste, ToolType.ImperativeEventTool);
        public static readonly Tool SwitchToSuperior = new Tool(ToolIds.SwitchToSuperior, ToolType.ImperativeEventTool);
        public static readonly Tool SwitchToInferior = new Tool(ToolIds.SwitchToInferior, ToolType.ImperativeEventTool);
        public static readonly Tool SwitchToAnterior = new Tool(ToolIds.SwitchToAnterior, ToolType.ImperativeEventTool);
        public static readonly Tool SwitchToPosterior = new Tool(ToolIds.SwitchToPosterior, ToolType.ImperativeEventTool);
        public static readonly Tool SwitchToLeft = new Tool(ToolIds.SwitchToLeft, ToolType.ImperativeEventTool);
        public static readonly Tool SwitchToRight = new Tool(ToolIds.SwitchToRight, ToolType.ImperativeEventTool);
        public static readonly Tool ResetVRPresentation = new Tool(ToolIds.ResetVRPresentation, ToolType.ImperativeEventTool);
        /// <summary>
        /// PointOfInterest is a MouseDrag tool, unlike the annotation-editing and creation fields
        /// that follow, each of which is paired with MouseClick.
        /// </summary>
        public static readonly Tool PointOfInterest = new Tool(ToolIds.PointOfInterest, ToolType.MouseDrag);
        public static readonly Tool EditAnnotation = new Tool(ToolIds.EditAnnotation, ToolType.MouseClick);
        public static readonly Tool EditAnnotationSelectAll = new Tool(ToolIds.EditAnnotationSelectAll, ToolType.MouseClick);
        public static readonly Tool CreateAngleAnnotation = new Tool(ToolIds.CreateAngleAnnotation, ToolType.MouseClick);
        public static readonly Tool CreateArrowAnnotation = new Tool(ToolIds.CreateArrowAnnotation, ToolType.MouseClick);
        /// <summary>
        /// The Overlapping variants share ToolType MouseClick with their plain counterparts and
        /// differ only in their identifier.
        /// </summary>
        public static readonly Tool CreateArrowAnnotationOverlapping = new Tool(ToolIds.CreateArrowAnnotationOverlapping, ToolType.MouseClick);
        public static readonly Tool CreateCobbAngleAnnotation = new Tool(ToolIds.CreateCobbAngleAnnotation, ToolType.MouseClick);
        public static readonly Tool CreateDistanceAnnotation = new Tool(ToolIds.CreateDistanceAnnotation, ToolType.MouseClick);
        public static readonly Tool CreateEllipseAnnotation = new Tool(ToolIds.CreateEllipseAnnotation, ToolType.MouseClick);
        public static readonly Tool CreateEllipseAnnotationOverlapping = new Tool(ToolIds.CreateEllipseAnnotationOverlapping, ToolType.MouseClick);
        public static readonly Tool CreateEllipseRoiAnnotation = new Tool(ToolIds.CreateEllipseRoiAnnotation, ToolType.MouseClick);
        public static readonly Tool CreatePointAnnotation = new Tool(ToolIds.CreatePointAnnotation, ToolType.MouseClick);
        public static readonly Tool CreateVertebraSpineLabelAnnotation = new Tool(ToolIds.CreateVertebraSpineLabelAnnotation, ToolType.MouseClick);
        public static readonly Tool CreateDiscSpineLabelAnnotation = new Tool(ToolIds.CreateDiscSpineLabelAnnotation, ToolType.MouseClick);
        public static readonly Tool CreateTextAnnotation = new Tool(ToolIds.CreateTextAnnotation, ToolType.MouseClick);
        /// <summary>
        /// GenericMouseDrag is paired with MouseMove rather than a drag type, the same pairing as
        /// AdjustBoneOpacity.
        /// </summary>
        public static readonly Tool GenericMouseDrag = new Tool(ToolIds.GenericMouseDrag, ToolType.MouseMove);
        /// <summary>
        /// AdjustVolumeBounds takes a left-button drag, while ToggleVolumeBoundsVisibility and the
        /// two domain toggles after it are imperative.
        /// </summary>
        public static readonly Tool AdjustVolumeBounds = new Tool(ToolIds.AdjustVolumeBounds, ToolType.MouseLeftButtonDrag);
        public static readonly Tool ToggleVolumeBoundsVisibility = new Tool(ToolIds.ToggleVolumeBoundsVisibility, ToolType.ImperativeEventTool);
        public static readonly Tool ToggleBodyOnlyDomainVisibility = new Tool(ToolIds.ToggleBodyOnlyDomainVisibility, ToolType.ImperativeEventTool);
        public static readonly Tool ToggleBoneDomainVisibility = new Tool(ToolIds.ToggleBoneDomainVisibility, ToolType.ImperativeEventTool);
        /// <summary>
        /// The three projection-mode fields are each imperative and share one ToolType, so they
        /// differ only by identifier.
        /// </summary>
        public static readonly Tool ProjectionModeMIP = new Tool(ToolIds.ProjectionModeMIP, ToolType.ImperativeEventTool);
        public static readonly Tool ProjectionModeAveIP = new Tool(ToolIds.ProjectionModeAveIP, ToolType.ImperativeEventTool);
        public static readonly Tool ProjectionModeMinIP = new Tool(ToolIds.ProjectionModeMinIP, ToolType.ImperativeEventTool);
        /// <summary>
        /// SculptFreehand is the only sculpt field with a pointer type, a left-button drag;
        /// CancelSculpt, the inside and outside shape fields, undo, redo and ClearSculpt are all
        /// imperative.
        /// </summary>
        public static readonly Tool SculptFreehand = new Tool(ToolIds.SculptFreehand, ToolType.MouseLeftButtonDrag);
        public static readonly Tool CancelSculpt = new Tool(ToolIds.CancelSculpt, ToolType.ImperativeEventTool);
        public static readonly Tool SculptInsideShape = new Tool(ToolIds.SculptInsideShape, ToolType.ImperativeEventTool);
        public static readonly Tool SculptOutsideShape = new Tool(ToolIds.SculptOutsideShape, ToolType.ImperativeEventTool);
        public static readonly Tool SculptUndo = new Tool(ToolIds.SculptUndo, ToolType.ImperativeEventTool);
        public static readonly Tool SculptRedo = new Tool(ToolIds.SculptRedo, ToolType.ImperativeEventTool);
        public static readonly Tool ClearSculpt = new Tool(ToolIds.ClearSculpt, ToolType.ImperativeEventTool);
        /// <summary>
        /// The four Apply...Algorithm fields share the imperative type and are told apart only by
        /// identifier.
        /// </summary>
        public static readonly Tool ApplyGeneralAlgorithm = new Tool(ToolIds.ApplyGeneralAlgorithm, ToolType.ImperativeEventTool);
        public static readonly Tool ApplyThighAlgorithm = new Tool(ToolIds.ApplyThighAlgorithm, ToolType.ImperativeEventTool);
        public static readonly Tool ApplyThoraxAlgorithm = new Tool(ToolIds.ApplyThoraxAlgorithm, ToolType.ImperativeEventTool);
        public static readonly Tool ApplyAbdomenAlgorithm = new Tool(ToolIds.ApplyAbdomenAlgorithm, ToolType.ImperativeEventTool);
        /// <summary>
        /// DefaultCursor is paired with MouseLeftButtonDrag, the same ToolType as Scroll and
        /// Intersection.
        /// </summary>
        public static readonly Tool DefaultCursor = new Tool(ToolIds.DefaultCursor, ToolType.MouseLeftButtonDrag);
    }
    
}
