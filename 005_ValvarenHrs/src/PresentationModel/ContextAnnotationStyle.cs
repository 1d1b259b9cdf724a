/*
 * Holds the drawing style for each kind of annotation (angle, arrow, Cobb angle, distance,
 * elliptical region, ellipse with text, point analysis, vertebra and disc labels, free text), each
 * wrapped in an IPrimaryState. Process-wide default styles are built once from
 * ApplicationSettings.Instance when the class is first used, and the parameterless constructor
 * wraps those shared defaults. A caller can also build a set from a given settings object and
 * thickness factor, or copy the state wrappers of another IContextAnnotationStyle. Every style
 * built from settings follows the same mapping: color and font size pass through unchanged,
 * thickness is scaled by a sensitivity factor, and the Persistant flag is inverted.
 */
namespace Valvaren.Hrs.PresentationModel
{
    using Valvaren.Hrs.Configuration;
    using Valvaren.Hrs.DomainObjects.Annotations;


    /// <summary>
    /// Each of the ten style properties holds an IPrimaryState wrapper rather than a bare style,
    /// and the four CommonStyle slots (Cobb angle, vertebra label, disc label, text) share one
    /// type, so they can only be told apart by position or property name.
    /// </summary>
    public class ContextAnnotationStyle : IContextAnnotationStyle
    {
        /// <summary>
        /// The only default not read from settings: fixed green with the values 10.0, 2.0 and
        /// false. None of the constructors in this class uses it; it is reachable only through
        /// DefaultCommonStyle.
        /// </summary>
        private static CommonStyle _defaultCommonStyle = new CommonStyle(System.Windows.Media.Colors.Green, 10.0, 2.0, false);
        /// <summary>
        /// Static initializers run in textual order the first time the class is touched, and they
        /// read ApplicationSettings.Instance once at that moment. Settings changed afterwards do
        /// not reach these defaults. Thickness is the per-type value times the global
        /// ThicknessSensitivity, so a thickness of 2 with a sensitivity of 1.5 gives 3.0. The
        /// fourth argument is the negation of Persistant, so a persistent setting of true is passed
        /// as false. The position setting is cast straight to MeasurementPosition.
        /// </summary>
        private static AngleStyle _defaultAngleStyle = new AngleStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.AngelSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.AngelSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.AngelSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.AngelSettings.Persistant,
            (MeasurementPosition)ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.AngelSettings.Position);
        /// <summary>
        /// The arrow default follows the same mapping as the angle default, then adds the
        /// arrow-head position (cast to ArrowHeadPosition) and the ShowText flag as the last two
        /// arguments.
        /// </summary>
        private static ArrowStyle _defaultArrowStyle = new ArrowStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.ArrowSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.ArrowSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.ArrowSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.ArrowSettings.Persistant,
            (ArrowHeadPosition)ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.ArrowSettings.Position,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.ArrowSettings.ShowText);
        /// <summary>
        /// The Cobb angle default uses the plain CommonStyle, so it carries only color, font size,
        /// scaled thickness and the inverted persistence flag, with no position.
        /// </summary>
        private static CommonStyle _defaultCobbAngleStyle = new CommonStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.CobbAngleSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.CobbAngleSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.CobbAngleSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.CobbAngleSettings.Persistant);
        /// <summary>
        /// Unlike the settings-based constructor, which casts DistanceSettings.Style, this default
        /// always uses MeasurementStyle.Line whatever the stored Style setting holds.
        /// </summary>
        private static DistanceStyle _defaultDistanceStyle = new DistanceStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DistanceSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DistanceSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DistanceSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DistanceSettings.Persistant,
            (MeasurementPosition)ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DistanceSettings.Position,
            MeasurementStyle.Line);
        private static EllipseStyle _defaultEllipseStyle = new EllipseStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipseSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipseSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipseSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipseSettings.Persistant,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipseSettings.ShowText);
        /// <summary>
        /// After the four shared values, the five flags are passed in this order: MinMax, Average,
        /// StdDev, Area, Perimeter. The order has to match the EllipseROIStyle constructor, and
        /// since they are likely all of one type, a swap would not be caught at compile time.
        /// </summary>
        private static EllipseROIStyle _defaultEllipseROIStyle = new EllipseROIStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.Persistant,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.MinMax,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.Average,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.StdDev,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.Area,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.EllipticalRoiSettings.Perimeter);
        /// <summary>
        /// The point-analysis default takes only color, font size and scaled thickness. Its
        /// settings are not read for a persistence flag.
        /// </summary>
        private static PointAnalysisStyle _defaultPointAnalysisStyle = new PointAnalysisStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.PointAnalysisSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.PointAnalysisSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.PointAnalysisSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity);
        /// <summary>
        /// The vertebra label, disc label and text defaults below share the CommonStyle shape and
        /// mapping. They differ only in which settings section they read.
        /// </summary>
        private static CommonStyle _defaultVertebraLabelStyle = new CommonStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.VertebraLabelStyleSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.VertebraLabelStyleSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.VertebraLabelStyleSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.VertebraLabelStyleSettings.Persistant);
        private static CommonStyle _defaultDiscLabelStyle = new CommonStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DiscLabelStyleSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DiscLabelStyleSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DiscLabelStyleSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.DiscLabelStyleSettings.Persistant);
        private static CommonStyle _defaultTextStyle = new CommonStyle(
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.TextSettings.ForegroundColor,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.TextSettings.FontSize,
            ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.TextSettings.Thickness *
            ApplicationSettings.Instance.AnnnotationsSettings.ThicknessSensitivity,
            !ApplicationSettings.Instance.AnnnotationsSettings.StyleSettings.TextSettings.Persistant);

        /// <summary>
        /// Hands the shared static default objects to the ten-argument constructor, which wraps
        /// each one in a new PrimaryState. The order here must match that constructor's parameter
        /// list: the Cobb angle, vertebra, disc and text slots are all CommonStyle, so a misordered
        /// argument among them would compile and silently mix up styles.
        /// </summary>
        public ContextAnnotationStyle() :
            this(
            DefaultAngleStyle,
            DefaultArrowStyle,
            DefaultCobbAngleStyle,
            DefaultDistanceStyle,
            DefaultEllipseRoiStyle,
            DefaultEllipseWithTextStyle,
            DefaultPointAnalysisStyle,
            DefaultVertebraLabelStyle,
            DefaultDiscLabelStyle,
            DefaultTextStyle)
        {
        }
        /// <summary>
        /// Copies the wrapper references, not the styles, so the new instance and the source share
        /// the same IPrimaryState objects, and a change made through one is seen by the other. A
        /// null context throws NullReferenceException on the first access.
        /// </summary>
        public ContextAnnotationStyle(IContextAnnotationStyle context)
        {
            this.AngleStyle = context.AngleStyle;
            this.ArrowStyle = context.ArrowStyle;
            this.CobbAngleStyle = context.CobbAngleStyle;
            this.DistanceStyle = context.DistanceStyle;
            this.EllipseRoiStyle = context.EllipseRoiStyle;
            this.EllipseWithTextStyle = context.EllipseWithTextStyle;
            this.PointAnalysisStyle = context.PointAnalysisStyle;
            this.VertebraLabelStyle = context.VertebraLabelStyle;
            this.DiscLabelStyle = context.DiscLabelStyle;
            this.TextStyle = context.TextStyle;
        }
        /// <summary>
        /// Wraps each supplied style in its own new PrimaryState, so two instances built this way
        /// hold separate wrappers even when they are given the same style objects. Nulls are passed
        /// through to PrimaryState unchecked.
        /// </summary>
        public ContextAnnotationStyle(
            AngleStyle angleStyle,
            ArrowStyle arrowStyle,
            CommonStyle cobbAngleStyle,
            DistanceStyle distanceStyle,
            EllipseROIStyle ellipseRoiStyle,
            EllipseStyle ellipseWithTextStyle,
            PointAnalysisStyle pointAnalysisStyle,
            CommonStyle vertebraLabelStyle,
            CommonStyle discLabelStyle,
            CommonStyle textStyle)
        {
            this.AngleStyle = new PrimaryState<AngleStyle>(angleStyle);
            this.ArrowStyle = new PrimaryState<ArrowStyle>(arrowStyle);
            this.CobbAngleStyle = new PrimaryState<CommonStyle>(cobbAngleStyle);
            this.DistanceStyle = new PrimaryState<DistanceStyle>(distanceStyle);
            this.EllipseRoiStyle = new PrimaryState<EllipseROIStyle>(ellipseRoiStyle);
            this.EllipseWithTextStyle = new PrimaryState<EllipseStyle>(ellipseWithTextStyle);
            this.PointAnalysisStyle = new PrimaryState<PointAnalysisStyle>(pointAnalysisStyle);
            this.VertebraLabelStyle = new PrimaryState<CommonStyle>(vertebraLabelStyle);
            this.DiscLabelStyle = new PrimaryState<CommonStyle>(discLabelStyle);
            this.TextStyle = new PrimaryState<CommonStyle>(textStyle);
        }
        /// <summary>
        /// Builds every style from the given settings section and sensitivity rather than from the
        /// singleton. The result can therefore differ from the static defaults when the caller
        /// passes other settings or another factor. Each thickness is multiplied by
        /// thicknessSensitivity, so a factor of 0 gives zero thickness for every style. Each
        /// persistence flag is inverted, as in the static defaults.
        /// </summary>
        public ContextAnnotationStyle(AnnnotationsStyleSettings settings, double thicknessSensitivity)
        {
            this.AngleStyle = new PrimaryState<AngleStyle>(
                new AngleStyle(
                    settings.AngelSettings.ForegroundColor,
                    settings.AngelSettings.FontSize,
                    settings.AngelSettings.Thickness * thicknessSensitivity,
                    !settings.AngelSettings.Persistant,
                    (MeasurementPosition)settings.AngelSettings.Position));
            this.ArrowStyle = new PrimaryState<ArrowStyle>(
                new ArrowStyle(
                    settings.ArrowSettings.ForegroundColor,
                    settings.ArrowSettings.FontSize,
                    settings.ArrowSettings.Thickness * thicknessSensitivity,
                    !settings.ArrowSettings.Persistant,
                    (ArrowHeadPosition)settings.ArrowSettings.Position,
                    settings.ArrowSettings.ShowText));
            this.CobbAngleStyle = new PrimaryState<CommonStyle>(
                new CommonStyle(
                    settings.CobbAngleSettings.ForegroundColor,
                    settings.CobbAngleSettings.FontSize,
                    settings.CobbAngleSettings.Thickness * thicknessSensitivity,
                    !settings.CobbAngleSettings.Persistant));
            // Here the measurement style comes from the settings by a direct enum cast. A stored
            // value with no matching MeasurementStyle member still casts without error and yields
            // an undefined enum value.
            this.DistanceStyle = new PrimaryState<DistanceStyle>(
                new DistanceStyle(
                    settings.DistanceSettings.ForegroundColor,
                    settings.DistanceSettings.FontSize,
                    settings.DistanceSettings.Thickness * thicknessSensitivity,
                    !settings.DistanceSettings.Persistant,
                    (MeasurementPosition)settings.DistanceSettings.Position,
                    (MeasurementStyle)settings.DistanceSettings.Style));
            // The five statistics flags are passed in the same order as in the static default:
            // MinMax, Average, StdDev, Area, Perimeter.
            this.EllipseRoiStyle = new PrimaryState<EllipseROIStyle>(
                new EllipseROIStyle(
                    settings.EllipticalRoiSettings.ForegroundColor,
                    settings.EllipticalRoiSettings.FontSize,
                    settings.EllipticalRoiSettings.Thickness * thicknessSensitivity,
                    !settings.EllipticalRoiSettings.Persistant,
                    settings.EllipticalRoiSettings.MinMax,
                    settings.EllipticalRoiSettings.Average,
                    settings.EllipticalRoiSettings.StdDev,
                    settings.EllipticalRoiSettings.Area,
                    settings.EllipticalRoiSettings.Perimeter));
            this.EllipseWithTextStyle = new PrimaryState<EllipseStyle>(
                new EllipseStyle(
                    settings.EllipseSettings.ForegroundColor,
                    settings.EllipseSettings.FontSize,
                    settings.EllipseSettings.Thickness * thicknessSensitivity,
                    !settings.EllipseSettings.Persistant,
                    settings.EllipseSettings.ShowText));
            // As in the static default, only three values are passed, so point analysis has no
            // persistence or position input.
            this.PointAnalysisStyle = new PrimaryState<PointAnalysisStyle>(
                new PointAnalysisStyle(
                    settings.PointAnalysisSettings.ForegroundColor,
                    settings.PointAnalysisSettings.FontSize,
                    settings.PointAnalysisSettings.Thickness * thicknessSensitivity));
            // The vertebra label, disc label and text slots all build a CommonStyle from their own
            // settings sections with the same four-value mapping.
            this.VertebraLabelStyle = new PrimaryState<CommonStyle>(
                new CommonStyle(
                    settings.VertebraLabelStyleSettings.ForegroundColor,
                    settings.VertebraLabelStyleSettings.FontSize,
                    settings.VertebraLabelStyleSettings.Thickness * thicknessSensitivity,
                    !settings.VertebraLabelStyleSettings.Persistant));
            this.DiscLabelStyle = new PrimaryState<CommonStyle>(
                new CommonStyle(
                    settings.DiscLabelStyleSettings.ForegroundColor,
                    settings.DiscLabelStyleSettings.FontSize,
                    settings.DiscLabelStyleSettings.Thickness * thicknessSensitivity,
                    !settings.DiscLabelStyleSettings.Persistant));
            this.TextStyle = new PrimaryState<CommonStyle>(
                new CommonStyle(
                    settings.TextSettings.ForegroundColor,
                    settings.TextSettings.FontSize,
                    settings.TextSettings.Thickness * thicknessSensitivity,
                    !settings.TextSettings.Persistant));
        }
        /// <summary>
        /// These are assigned only in the constructors, because the setters are private. The
        /// wrapper an instance holds never changes after construction, although the state inside it
        /// may.
        /// </summary>
        public IPrimaryState<AngleStyle> AngleStyle { get; private set; }
        public IPrimaryState<ArrowStyle> ArrowStyle { get; private set; }
        public IPrimaryState<CommonStyle> CobbAngleStyle { get; private set; }
        public IPrimaryState<DistanceStyle> DistanceStyle { get; private set; }
        public IPrimaryState<EllipseROIStyle> EllipseRoiStyle { get; private set; }
        public IPrimaryState<EllipseStyle> EllipseWithTextStyle { get; private set; }
        public IPrimaryState<PointAnalysisStyle> PointAnalysisStyle { get; private set; }
        public IPrimaryState<CommonStyle> VertebraLabelStyle { get; private set; }
        public IPrimaryState<CommonStyle> DiscLabelStyle { get; private set; }
        public IPrimaryState<CommonStyle> TextStyle { get; private set; }
        /// <summary>
        /// Each default getter returns the same static instance on every call, and the
        /// parameterless constructor wraps these same objects. Any changes made to a returned style
        /// therefore show up in every instance created with the parameterless constructor.
        /// </summary>
        public static AngleStyle DefaultAngleStyle
        {
            get { return _defaultAngleStyle; }
        }
        public static ArrowStyle DefaultArrowStyle
        {
            get { return _defaultArrowStyle; }
        }
        public static CommonStyle DefaultCobbAngleStyle
        {
            get { return _defaultCobbAngleStyle; }
        }
        /// <summary>
        /// Returns the fixed green style from the field above, not a value derived from settings.
        /// </summary>
        public static CommonStyle DefaultCommonStyle
        {
            get { return _defaultCommonStyle; }
        }
        /// <summary>
        /// Returns the default that always uses MeasurementStyle.Line, regardless of the stored
        /// distance Style setting.
        /// </summary>
        public static DistanceStyle DefaultDistanceStyle
        {
            get
            {
                return _defaultDistanceStyle;
            }
        }
        /// <summary>
        /// Returns the elliptical region default. Note that in the parameterless constructor this
        /// is passed before the ellipse-with-text default, matching the parameter order of the
        /// ten-argument constructor.
        /// </summary>
        public static EllipseROIStyle DefaultEllipseRoiStyle
        {
            get
            {
                return _defaultEllipseROIStyle;
            }
        }
        /// <summary>
        /// Returns the ellipse default, which carries the ShowText flag but not the statistics
        /// flags of the elliptical region style.
        /// </summary>
        public static EllipseStyle DefaultEllipseWithTextStyle
        {
            get { return _defaultEllipseStyle; }
        }
        public static PointAnalysisStyle DefaultPointAnalysisStyle
        {
            get { return _defaultPointAnalysisStyle; }
        }
        public static CommonStyle DefaultVertebraLabelStyle
        {
            get { return _defaultVertebraLabelStyle; }
        }
        public static CommonStyle DefaultDiscLabelStyle
        {
            get { return _defaultDiscLabelStyle; }
        }
        public static CommonStyle DefaultTextStyle
        {
            get { return _defaultTextStyle; }
        }
    }
}
