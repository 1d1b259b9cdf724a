/*
 * Holds the fixed WPF colors for the viewer's text, overlays, annotations, progress indicator,
 * clipped volume bounds and sculpt shapes as static read-only properties. A static constructor
 * fills every property once, before the class is first used, and the private setters stop code
 * outside this class from changing those values. Color is a struct, so each read gives the caller
 * its own copy, and changing a returned value never changes the shared palette.
 */
using System.Windows.Media;

namespace Valvaren.Hrs.Framework.Presentation
{
    public static class HrsColors
    {
        /// <summary>
        /// Runs once per application domain, on first access to any member, and every property gets
        /// its value here and nowhere else. FromArgb takes alpha, red, green, blue in that order,
        /// and an alpha of 0xFF means fully opaque.
        /// </summary>
        static HrsColors()
        {
            DefaultText = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
            Background = Color.FromArgb(0xFF, 0x00, 0x00, 0x00);
            Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF, 0x00);
            Crosshairs = Color.FromArgb(0xFF, 0x99, 0x99, 0x00);
            CautionText = Color.FromArgb(0xFF, 0xFF, 0x00, 0x00);
            CautionBackground = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
            CautionBorder = Color.FromArgb(0xFF, 0x00, 0x00, 0x00);
            Emphasis = Color.FromArgb(0xFF, 0x00, 0x00, 0x00);

            AnnotationHandles = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
            AnnotationCallout = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
            PointerStyleDistanceAnnotation = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);

            SelectedTextForeground = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
            SelectedTextBackground = Color.FromArgb(0xFF, 0x00, 0x00, 0xFF);

            CrossReferenceLineCurrentPlane = Color.FromArgb(0xFF, 0xFF, 0xFF, 0x00);
            CrossReferenceLineCurrentPlaneText = Color.FromArgb(0xFF, 0x00, 0x00, 0x00);
            CrossReferenceLineFirstLastPlane = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);

            // FromRgb sets alpha to 255, so these grays are opaque; the highlight shades step down
            // from 251 in Highlighted1 to 172 in Highlighted4.
            ProgressIndicatorNormal = Color.FromRgb(142, 142, 142);
            ProgressIndicatorHighlighted1 = Color.FromRgb(251, 251, 251);
            ProgressIndicatorHighlighted2 = Color.FromRgb(235, 235, 235);
            ProgressIndicatorHighlighted3 = Color.FromRgb(220, 220, 220);
            ProgressIndicatorHighlighted4 = Color.FromRgb(172, 172, 172);

            // Bounds grow more opaque as their state rises: default alpha 0x33 is 51 of 255, about
            // 20 percent; highlighted 0x80 is 128, about 50 percent; selected is opaque yellow.
            ClippedVolumeBoundsDefault = Color.FromArgb(0x33, 0xFF, 0xFF, 0xFF);
            ClippedVolumeBoundsHighlighted = Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF);
            ClippedVolumeBoundsSelected = Color.FromArgb(0xFF, 0xFF, 0xFF, 0x00);

            // Completable and Complete share one red, and Incomplete and Discarded share one
            // yellow, so color alone cannot tell the two states in either pair apart.
            SculptShapeIncomplete = Color.FromRgb(255, 255, 0);
            SculptShapeCompletable = Color.FromRgb(210, 035, 042);
            SculptShapeComplete = Color.FromRgb(210, 035, 042);
            SculptShapeDiscarded = Color.FromRgb(255, 255, 0);

            MgNavigationAidAnatomyDiagram = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
            MgNavigationAidLocationIndicator = Color.FromArgb(0xFF, 0xFF, 0xFF, 0x00);
        }

        /// <summary>
        /// Assigned only by the static constructor; the private setter blocks writes from other
        /// types.
        /// </summary>
        public static Color DefaultText { get; private set; }

        public static Color Background { get; private set; }

        public static Color Foreground { get; private set; }

        public static Color Crosshairs { get; private set; }

        public static Color CautionText { get; private set; }

        public static Color CautionBackground { get; private set; }

        public static Color CautionBorder { get; private set; }

        public static Color Emphasis { get; private set; }

        public static Color AnnotationHandles { get; private set; }

        public static Color AnnotationCallout { get; private set; }

        public static Color PointerStyleDistanceAnnotation { get; private set; }

        public static Color SelectedTextForeground { get; private set; }

        public static Color SelectedTextBackground { get; private set; }

        public static Color CrossReferenceLineCurrentPlane { get; private set; }

        public static Color CrossReferenceLineCurrentPlaneText { get; private set; }

        public static Color CrossReferenceLineFirstLastPlane { get; private set; }

        public static Color ProgressIndicatorNormal { get; private set; }

        public static Color ProgressIndicatorHighlighted1 { get; private set; }

        public static Color ProgressIndicatorHighlighted2 { get; private set; }

        public static Color ProgressIndicatorHighlighted3 { get; private set; }

        public static Color ProgressIndicatorHighlighted4 { get; private set; }

        public static Color ClippedVolumeBoundsDefault { get; private set; }

        public static Color ClippedVolumeBoundsSelected { get; private set; }

        public static Color ClippedVolumeBoundsHighlighted { get; private set; }

        public static Color SculptShapeIncomplete { get; private set; }

        public static Color SculptShapeComplete { get; private set; }

        public static Color SculptShapeCompletable { get; private set; }

        public static Color SculptShapeDiscarded { get; private set; }

        public static Color MgNavigationAidAnatomyDiagram { get; private set; }

        public static Color MgNavigationAidLocationIndicator { get; private set; }
    }
}
