/*
 * Each pen is built once by a static field initializer calling Create, in declaration order, when
 * HrsPens is first used. Each initializer reads its brush from HrsBrushes at that moment. Create
 * gives every pen the same width. A pen either keeps the solid default or takes the dash style it
 * is given, and then the pen is frozen before it is stored. Callers share these instances and
 * cannot change them, so a different look needs a new field rather than a change to a pen that is
 * already in use.
 */
using System.Windows.Media;

namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// Defines the application-wide pens: one pixel wide, in the colour of the brush of the same name
    /// (HrsBrushes); the temporary, alternate, truncated and snap-to pens are dashed or dotted. Every pen
    /// is frozen, so it can be shared across threads.
    /// </summary>
    public static class HrsPens
    {
        /// <summary>
        /// The pens that pass null keep the Pen's default solid dash style.
        /// </summary>
        public static readonly Pen AnnotationCallout = Create(HrsBrushes.AnnotationCallout, null);
        public static readonly Pen AnnotationHandles = Create(HrsBrushes.AnnotationHandles, null);
        public static readonly Pen CautionBorder = Create(HrsBrushes.CautionBorder, null);
        public static readonly Pen ClippedVolumeBoundsDefault = Create(HrsBrushes.ClippedVolumeBoundsDefault, null);
        public static readonly Pen ClippedVolumeBoundsHighlighted = Create(HrsBrushes.ClippedVolumeBoundsHighlighted, null);
        public static readonly Pen ClippedVolumeBoundsSelected = Create(HrsBrushes.ClippedVolumeBoundsSelected, null);
        public static readonly Pen CrossReferenceLineCurrentPlane = Create(HrsBrushes.CrossReferenceLineCurrentPlane, null);
        public static readonly Pen CrossReferenceLineFirstLastPlane = Create(HrsBrushes.CrossReferenceLineFirstLastPlane, null);
        public static readonly Pen Crosshairs = Create(HrsBrushes.Crosshairs, null);
        public static readonly Pen DefaultText = Create(HrsBrushes.DefaultText, null);
        public static readonly Pen Foreground = Create(HrsBrushes.Foreground, null);
        public static readonly Pen MgNavigationAidAnatomyDiagram = Create(HrsBrushes.MgNavigationAidAnatomyDiagram, null);
        public static readonly Pen MgNavigationAidLocationIndicator = Create(HrsBrushes.MgNavigationAidLocationIndicator, null);
        public static readonly Pen PointerStyleDistanceAnnotation = Create(HrsBrushes.PointerStyleDistanceAnnotation, null);
        public static readonly Pen ProgressIndicatorHighlighted1 = Create(HrsBrushes.ProgressIndicatorHighlighted1, null);
        public static readonly Pen ProgressIndicatorHighlighted2 = Create(HrsBrushes.ProgressIndicatorHighlighted2, null);
        public static readonly Pen ProgressIndicatorHighlighted3 = Create(HrsBrushes.ProgressIndicatorHighlighted3, null);
        public static readonly Pen ProgressIndicatorHighlighted4 = Create(HrsBrushes.ProgressIndicatorHighlighted4, null);
        public static readonly Pen ProgressIndicatorNormal = Create(HrsBrushes.ProgressIndicatorNormal, null);
        public static readonly Pen SculptShapeCompletable = Create(HrsBrushes.SculptShapeCompletable, null);
        public static readonly Pen SculptShapeComplete = Create(HrsBrushes.SculptShapeComplete, null);
        public static readonly Pen SculptShapeDiscarded = Create(HrsBrushes.SculptShapeDiscarded, null);
        public static readonly Pen SculptShapeIncomplete = Create(HrsBrushes.SculptShapeIncomplete, null);
        public static readonly Pen SelectedTextForeground = Create(HrsBrushes.SelectedTextForeground, null);
        /// <summary>
        /// This pen takes the Emphasis brush, not a brush named after the field.
        /// </summary>
        public static readonly Pen AnnotationHandlesEmphasis = Create(HrsBrushes.Emphasis, null);
        /// <summary>
        /// These four reuse the brush of a solid pen and differ from it only in dash style.
        /// </summary>
        public static readonly Pen AnnotationTemporary = Create(HrsBrushes.Foreground, DashStyles.Dash);
        public static readonly Pen MgNavigationAidLocationIndicatorAlternate = Create(HrsBrushes.MgNavigationAidLocationIndicator, DashStyles.Dash);
        public static readonly Pen MgNavigationAidLocationIndicatorTruncated = Create(HrsBrushes.MgNavigationAidLocationIndicator, DashStyles.Dot);
        public static readonly Pen SculptShapeCompletableSnapTo = Create(HrsBrushes.SculptShapeCompletable, DashStyles.Dash);

        /// <summary>
        /// The width is 1.0 in WPF device-independent units, and Create takes no width of its own.
        /// </summary>
        private static Pen Create(Brush brush, DashStyle dashStyle)
        {
            var pen = new Pen(brush, 1.0);
            // The dash style has to be set here, before the pen is frozen: a frozen pen throws
            // InvalidOperationException when a property is set.
            if (dashStyle != null)
            {
                pen.DashStyle = dashStyle;
            }
            // After Freeze, any caller that tries to change a shared pen gets an exception instead
            // of changing it for every other user.
            pen.Freeze();
            return pen;
        }
    }
}
