using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Control
{
  /// <summary>
  /// The angle annotation graphical representation class.
  /// </summary>
  public class AngleAnnotationGraphic : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the AngleAnnotationGraphic class.
    /// </summary>
    /// <param name="annotation">An IReadOnlyState of type Annotation.</param>
    /// <param name="annotationHandleRadius">An IReadOnlyState of radius type int.</param>
    /// <param name="pixelsPerMM">An IReadOnlyState of type double.</param>
    /// <param name="patientToView">An IReadOnlyState of type Matrix44.</param>
    /// <param name="handlesInView">An IReadOnlyState of Dictionary{int, Vector3}.</param>
    /// <param name="measurementPrecision">IReadOnlyState for annotation measurement precision.</param>
    public AngleAnnotationGraphic(
      IReadOnlyState<Angle> annotation, 
      IReadOnlyState<int> annotationHandleRadius,
      IReadOnlyState<double> pixelsPerMM,
      IReadOnlyState<Matrix44> patientToView,
      IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
      IReadOnlyState<int> measurementPrecision)
      : base(new PolymorphicReadOnlyStateHolder<Annotation, Angle>(annotation), annotationHandleRadius, pixelsPerMM, patientToView)
    {
      // The typed Angle state is kept here because the base only holds it through the Annotation
      // wrapper.
      _annotation = annotation;
      _handlesInView = handlesInView;

      // Precision is read from the state when text is formatted, so a change applies on the next
      // draw.
      _measurementFormatter = new AnnotationMeasurementFormatter(measurementPrecision);
      _angleMeasurement = new AngleMeasurementInRadians(_annotation);
    }
    #endregion

    #region IAngleAnnotationAnnotationGraphic Implementation

    /// <summary>
    /// Gets the callout attachment location
    /// </summary>
    public CalloutAttachmentLocation AttachmentLocation
    {
      // The callout is always attached at the top left; drawing and both hit tests use this same
      // location.
      get { return CalloutAttachmentLocation.TopLeft; }
    }

    /// <summary>
    /// Called to ask the plotter to draw a graphic representation of the Annotation.
    /// </summary>
    /// <param name="textExtents">An ITextExtens interface instance for the current view.</param>
    /// <param name="focused">Focus flag.</param>
    /// <param name="editing">Editing flag.</param>
    /// <param name="annotationHighlighted">True if the annotation should be rendered in highlight color.</param>
    /// <param name="calloutHighlighted">True if the annotation callout should be rendered in highlight color.</param>
    /// <param name="emphasizedHandleId">The id of the handle to highlight or default if no handles are emphasized.</param>
    /// <returns>A list of graphics which represent the Annotation</returns>
    public IList<IDrawList> OnDraw(
      ITextExtents textExtents,
      bool focused,
      bool editing,
      bool annotationHighlighted,
      bool calloutHighlighted,
      int emphasizedHandleId)
    {
      // This overload always draws the full annotation, including callout and handles.
      return OnDraw(textExtents, focused, editing, annotationHighlighted, calloutHighlighted, true, emphasizedHandleId);
    }

    /// <summary>
    /// Called to ask the plotter to draw a graphic representation of the Annotation.
    /// </summary>
    /// <param name="textExtents">An ITextExtens interface instance for the current view.</param>
    /// <param name="focused">Focus flag.</param>
    /// <param name="editing">Editing flag.</param>
    /// <param name="annotationHighlighted">True if the annotation should be rendered in highlight color.</param>
    /// <param name="calloutHighlighted">True if the annotation callout should be rendered in highlight color.</param>
    /// <param name="drawFullAnnotation">
    /// True to draw the entire annotation, false to only draw partial information.
    /// </param>
    /// <param name="emphasizedHandleId">The id of the handle to highlight or default if no handles are emphasized.</param>
    /// <returns>A list of graphics which represent the Annotation</returns>
    public IList<IDrawList> OnDraw(
      ITextExtents textExtents,
      bool focused,
      bool editing,
      bool annotationHighlighted,
      bool calloutHighlighted,
      bool drawFullAnnotation,
      int emphasizedHandleId)
    {
      Angle dla = _annotation.Value;
      var patientToView = PatientToView.Value;

      // Each 3D point is transformed into the view and then cast to 2D, dropping the remaining
      // coordinate.
      var perspectiveProjectionStart = (Vector2)patientToView.Transform(dla.Start);
      var perspectiveProjectionVertex = (Vector2)patientToView.Transform(dla.Vertex);
      var perspectiveProjectionEnd = (Vector2)patientToView.Transform(dla.End);

      List<IDrawList> retVal = new List<IDrawList>();

      // The two arms always go into the first draw list, even when drawFullAnnotation is false.
      var angleList = new DrawList("AngleAnnotationGraphic", Emphasis.High);
      retVal.Add(angleList);

      angleList.Add(
        new Line(
          perspectiveProjectionStart,
          perspectiveProjectionVertex,
          AnnotationPen.Value));

      angleList.Add(
        new Line(
          perspectiveProjectionVertex,
          perspectiveProjectionEnd,
          AnnotationPen.Value));

      // Create the second display list if it will be visible.
      if (drawFullAnnotation)
      {
        // Callout and handles are added only for a full draw, after the arms list.
        retVal.AddRange(
          CalloutGraphicHelper.DrawCallout(
            textExtents,
            CalloutText(),
            dla.AnchorPoint,
            dla.TextOffset,
            AnnotationBrush.Value,
            AnnotationFont.Value,
            calloutHighlighted,
            patientToView,
            AttachmentLocation));

        retVal.AddRange(
          AnnotationHandlesGraphicHelper.DrawHandles(
            _handlesInView.Value,
            AnnotationHandleRadius.Value,
            PixelsPerMM.Value,
            editing,
            focused,
            annotationHighlighted,
            emphasizedHandleId));
      }

      return retVal;
    }

    /// <summary>
    /// Performs hit-testing on this annotation.
    /// </summary>
    /// <param name="textExtents">An ITextExtents interface instance for the current view.</param>
    /// <param name="patientToView">The patient to view matrix.</param>
    /// <param name="pointInView">The point to hit test against.</param>
    /// <returns>True if successful, false otherwise.</returns>
    public override bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
    {
      Angle dla = _annotation.Value;
      // The caller's matrix is used instead of the PatientToView state, so hit tests follow the
      // view the caller supplies.
      var perspectiveProjectionStart = (Vector2)patientToView.Transform(dla.Start);
      var perspectiveProjectionVertex = (Vector2)patientToView.Transform(dla.Vertex);
      var perspectiveProjectionEnd = (Vector2)patientToView.Transform(dla.End);

      // Two 2d lines of the angle projected into the view
      Line2 line1 = new Line2(perspectiveProjectionStart, perspectiveProjectionVertex);
      Line2 line2 = new Line2(perspectiveProjectionVertex, perspectiveProjectionEnd);

      bool hitTestResult = false;

      // When Start equals End the callout is not tested, matching HitTestCallout, which reports no
      // hit in that case.
      if (!dla.Start.Equals(dla.End))
      {
        hitTestResult = CalloutGraphicHelper.HitTestCalloutLine(
          AnnotationFont.Value,
          CalloutText(),
          dla.AnchorPoint,
          dla.TextOffset,
          pointInView,
          textExtents,
          patientToView,
          AttachmentLocation,
          AnnotationHitToleranceInView);
      }

      // A hit is a point strictly closer than 5 view units to either arm, or a hit on the callout
      // line.
      return hitTestResult || line1.ShortestDistanceToPoint(pointInView) < AnnotationHitToleranceInView ||
             line2.ShortestDistanceToPoint(pointInView) < AnnotationHitToleranceInView;
    }
    
    /// <summary>
    /// Performs hit-testing on this annotation callout.
    /// </summary>
    /// <param name="textExtents">An ITextExtents interface instance for the current view.</param>
    /// <param name="patientToView">The patient to view matrix.</param>
    /// <param name="pointInView">The point to hit test against.</param>
    /// <returns>True if successful, false otherwise.</returns>
    public bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
    {
      Angle dla = _annotation.Value;
      // A degenerate angle with Start equal to End never reports a callout hit.
      if (dla.Start.Equals(dla.End))
      {
        return false;
      }

      return CalloutGraphicHelper.HitTestCallout(
        CalloutText(),
        AnnotationFont.Value,
        dla.AnchorPoint,
        dla.TextOffset,
        pointInView,
        textExtents,
        patientToView,
        AttachmentLocation,
        AnnotationHitToleranceInView);
    }
    #endregion

    #region private methods

    /// <summary>
    /// Gets the current callout text to display.
    /// </summary>
    /// <returns>The current callout text to display.</returns>
    private string CalloutText()
    {
      // A NaN measurement shows the localized invalid text in place of a number.
      if (double.IsNaN(_angleMeasurement.Value))
      {
        return Localized.InvalidAngleAnnotation;
      }
      
      double angleValue = _angleMeasurement.Value;
      // The measurement is in radians and is converted for display, for example pi/2 becomes 90
      // degrees.
      angleValue = Hrs.Helpers.RadiansToDegrees(angleValue);

      // The formatted number and the degree symbol are joined by a single space.
      return _measurementFormatter.FormatValue(angleValue) + " " + Localized.DegreeSuperscript;
    }

    #endregion

    #region private variables

    private IReadOnlyState<Angle> _annotation;

    private AngleMeasurementInRadians _angleMeasurement;
    private IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;
    private AnnotationMeasurementFormatter _measurementFormatter;

    #endregion
  }
}
