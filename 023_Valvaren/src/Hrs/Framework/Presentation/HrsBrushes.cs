namespace Valvaren.Hrs.Framework.Presentation
{
    using Dictionary;

    using System.Windows.Media;

    /// <summary>
    /// Defines the application-wide brushes.
    /// </summary>
    public static class HrsBrushes
    {
        #region Constructors

        /// <summary>
        /// Static class constructor.
        /// </summary>
        static HrsBrushes()
        {
            // Each brush is frozen right after creation. Frozen brushes can be shared across
            // threads and skip change tracking, and any attempt to modify one throws
            // InvalidOperationException.
            DefaultText = new SolidColorBrush(HrsColors.DefaultText);
            DefaultText.Freeze();

            CautionText = new SolidColorBrush(HrsColors.CautionText);
            CautionText.Freeze();

            SelectedTextForeground = new SolidColorBrush(HrsColors.SelectedTextForeground);
            SelectedTextForeground.Freeze();

            SelectedTextBackground = new SolidColorBrush(HrsColors.SelectedTextBackground);
            SelectedTextBackground.Freeze();

            Foreground = new SolidColorBrush(HrsColors.Foreground);
            Foreground.Freeze();

            Background = new SolidColorBrush(HrsColors.Background);
            Background.Freeze();

            Crosshairs = new SolidColorBrush(HrsColors.Crosshairs);
            Crosshairs.Freeze();

            CautionBackground = new SolidColorBrush(HrsColors.CautionBackground);
            CautionBackground.Freeze();

            CautionBorder = new SolidColorBrush(HrsColors.CautionBorder);
            CautionBorder.Freeze();

            Emphasis = new SolidColorBrush(HrsColors.Emphasis);
            Emphasis.Freeze();

            AnnotationCallout = new SolidColorBrush(HrsColors.AnnotationCallout);
            AnnotationCallout.Freeze();

            PointerStyleDistanceAnnotation = new SolidColorBrush(HrsColors.PointerStyleDistanceAnnotation);
            PointerStyleDistanceAnnotation.Freeze();

            AnnotationHandles = new SolidColorBrush(HrsColors.AnnotationHandles);
            AnnotationHandles.Freeze();

            CrossReferenceLineCurrentPlaneText = new SolidColorBrush(HrsColors.CrossReferenceLineCurrentPlaneText);
            CrossReferenceLineCurrentPlaneText.Freeze();

            CrossReferenceLineCurrentPlane = new SolidColorBrush(HrsColors.CrossReferenceLineCurrentPlane);
            CrossReferenceLineCurrentPlane.Freeze();

            CrossReferenceLineFirstLastPlane = new SolidColorBrush(HrsColors.CrossReferenceLineFirstLastPlane);
            CrossReferenceLineFirstLastPlane.Freeze();

            ProgressIndicatorNormal = new SolidColorBrush(HrsColors.ProgressIndicatorNormal);
            ProgressIndicatorNormal.Freeze();

            ProgressIndicatorHighlighted1 = new SolidColorBrush(HrsColors.ProgressIndicatorHighlighted1);
            ProgressIndicatorHighlighted1.Freeze();

            ProgressIndicatorHighlighted2 = new SolidColorBrush(HrsColors.ProgressIndicatorHighlighted2);
            ProgressIndicatorHighlighted2.Freeze();

            ProgressIndicatorHighlighted3 = new SolidColorBrush(HrsColors.ProgressIndicatorHighlighted3);
            ProgressIndicatorHighlighted3.Freeze();

            ProgressIndicatorHighlighted4 = new SolidColorBrush(HrsColors.ProgressIndicatorHighlighted4);
            ProgressIndicatorHighlighted4.Freeze();

            ClippedVolumeBoundsDefault = new SolidColorBrush(HrsColors.ClippedVolumeBoundsDefault);
            ClippedVolumeBoundsDefault.Freeze();

            ClippedVolumeBoundsHighlighted = new SolidColorBrush(HrsColors.ClippedVolumeBoundsHighlighted);
            ClippedVolumeBoundsHighlighted.Freeze();

            ClippedVolumeBoundsSelected = new SolidColorBrush(HrsColors.ClippedVolumeBoundsSelected);
            ClippedVolumeBoundsSelected.Freeze();

            SculptShapeIncomplete = new SolidColorBrush(HrsColors.SculptShapeIncomplete);
            SculptShapeIncomplete.Freeze();

            SculptShapeComplete = new SolidColorBrush(HrsColors.SculptShapeComplete);
            SculptShapeComplete.Freeze();

            SculptShapeCompletable = new SolidColorBrush(HrsColors.SculptShapeCompletable);
            SculptShapeCompletable.Freeze();

            SculptShapeDiscarded = new SolidColorBrush(HrsColors.SculptShapeDiscarded);
            SculptShapeDiscarded.Freeze();

            MgNavigationAidAnatomyDiagram = new SolidColorBrush(HrsColors.MgNavigationAidAnatomyDiagram);
            MgNavigationAidAnatomyDiagram.Freeze();

            MgNavigationAidLocationIndicator = new SolidColorBrush(HrsColors.MgNavigationAidLocationIndicator);
            MgNavigationAidLocationIndicator.Freeze();
        }

        #endregion // Constructors

        #region Properties
        /// <summary>
        /// Gets the default text brush.
        /// </summary>
        public static Brush DefaultText
        {
            // The private setter means these brushes are only ever assigned by the static
            // constructor.
            get; private set;
        }

        /// <summary>
        /// Gets the caution text brush.
        /// </summary>
        public static Brush CautionText
        {
            get; private set;
        }

        /// <summary>
        /// Gets the selected text foreground brush.
        /// </summary>
        public static Brush SelectedTextForeground
        {
            get; private set;
        }

        /// <summary>
        /// Gets the selected text background brush.
        /// </summary>
        public static Brush SelectedTextBackground
        {
            get; private set;
        }

        /// <summary>
        /// Gets the foreground brush.
        /// </summary>
        public static Brush Foreground
        {
            get; private set;
        }

        /// <summary>
        /// Gets the background brush.
        /// </summary>
        public static Brush Background
        {
            get; private set;
        }

        /// <summary>
        /// Gets the crosshair brush.
        /// </summary>
        public static Brush Crosshairs
        {
            get; private set;
        }

        /// <summary>
        /// Gets the caution background brush.
        /// </summary>
        public static Brush CautionBackground
        {
            get; private set;
        }

        /// <summary>
        /// Gets the caution border brush.
        /// </summary>
        public static Brush CautionBorder
        {
            get; private set;
        }

        /// <summary>
        /// Gets the emphasis brush.
        /// </summary>
        public static Brush Emphasis
        {
            get; private set;
        }

        /// <summary>
        /// Gets the annotation callout brush.
        /// </summary>
        public static Brush AnnotationCallout
        {
            get; private set;
        }

        /// <summary>
        /// Gets the pointer-style distance annotation brush.
        /// </summary>
        public static Brush PointerStyleDistanceAnnotation
        {
            get; private set;
        }

        /// <summary>
        /// Gets the annotation handles brush.
        /// </summary>
        public static Brush AnnotationHandles
        {
            get; private set;
        }

        /// <summary>
        /// Gets the cross reference line, current plane text brush.
        /// </summary>
        public static Brush CrossReferenceLineCurrentPlaneText
        {
            get; private set;
        }

        /// <summary>
        /// Gets the cross reference line, current plane brush.
        /// </summary>
        public static Brush CrossReferenceLineCurrentPlane
        {
            get; private set;
        }

        /// <summary>
        /// Gets the cross reference line, first/last planes, brush.
        /// </summary>
        public static Brush CrossReferenceLineFirstLastPlane
        {
            get; private set;
        }

        /// <summary>
        /// Gets the normal progress indicator brush.
        /// </summary>
        public static Brush ProgressIndicatorNormal
        {
            get; private set;
        }

        /// <summary>
        /// Gets the first highlighted progress indicator brush.
        /// </summary>
        public static Brush ProgressIndicatorHighlighted1
        {
            get; private set;
        }

        /// <summary>
        /// Gets the second highlighted progress indicator brush.
        /// </summary>
        public static Brush ProgressIndicatorHighlighted2
        {
            get; private set;
        }

        /// <summary>
        /// Gets the third highlighted progress indicator brush.
        /// </summary>
        public static Brush ProgressIndicatorHighlighted3
        {
            get; private set;
        }

        /// <summary>
        /// Gets the fourth highlighted progress indicator brush.
        /// </summary>
        public static Brush ProgressIndicatorHighlighted4
        {
            get; private set;
        }

        /// <summary>
        /// Gets the default clipped volume bounds brush.
        /// </summary>
        public static Brush ClippedVolumeBoundsDefault
        {
            get; private set;
        }

        /// <summary>
        /// Gets the selected clipped volume bounds brush.
        /// </summary>
        public static Brush ClippedVolumeBoundsSelected
        {
            get; private set;
        }

        /// <summary>
        /// Gets the highlighted clipped volume bounds brush.
        /// </summary>
        public static Brush ClippedVolumeBoundsHighlighted
        {
            get; private set;
        }

        /// <summary>
        /// Gets the sculpt shape incomplete arc brush.
        /// </summary>
        public static Brush SculptShapeIncomplete
        {
            get; private set;
        }

        /// <summary>
        /// Gets the sculpt shape complete arc brush.
        /// </summary>
        public static Brush SculptShapeComplete
        {
            get; private set;
        }

        /// <summary>
        /// Gets the sculpt shape completable arc brush.
        /// </summary>
        public static Brush SculptShapeCompletable
        {
            get; private set;
        }

        /// <summary>
        /// Gets the sculpt shape discarded arc brush.
        /// </summary>
        public static Brush SculptShapeDiscarded
        {
            get; private set;
        }

        /// <summary>
        /// Gets the MG cell navigation aid anatomy diagram brush.
        /// </summary>
        public static Brush MgNavigationAidAnatomyDiagram
        {
            get; private set;
        }

        /// <summary>
        /// Gets the MG cell navigation aid location indicator brush.
        /// </summary>
        public static Brush MgNavigationAidLocationIndicator
        {
            get; private set;
        }

        #endregion // Properties
    }
}
