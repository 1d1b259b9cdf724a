using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using System;

namespace Valvaren.Hrs.Common.Control
{
  /// <summary>
  /// Abstract class providing common functionality for graphical representations of an annotation.
  /// </summary>
  public abstract class AnnotationGraphicBase : IAnnotationGraphic
  {
    /// <summary>
    /// The hit test tolerance in view. An annotation's edge has to be within this distance
    /// from the given input point for the hit test to succeed.
    /// </summary>
    public const int AnnotationHitToleranceInView = 5;

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the AnnotationGraphicBase class.
    /// </summary>
    /// <param name="annotation">An IReadOnlyState of type Annotation.</param>
    /// <param name="annotationHandleRadius">An IReadOnlyState of type int.</param>
    /// <param name="pixelsPerMM">An IReadOnlyState of type double.</param>
    /// <param name="patientToView">An IReadOnlyState of type Matrix44.</param>
    /// <exception cref="ArgumentNullException">Throws if <paramref name="annotation"/> is null.</exception>
    /// <exception cref="ArgumentNullException">Throws if <paramref name="annotationHandleRadius"/> is null.</exception>
    /// <exception cref="ArgumentNullException">Throws if <paramref name="patientToView"/> is null.</exception>
    protected AnnotationGraphicBase(
      IReadOnlyState<Annotation> annotation,
      IReadOnlyState<int> annotationHandleRadius,
      IReadOnlyState<double> pixelsPerMM,
      IReadOnlyState<Matrix44> patientToView)
    {
      // pixelsPerMM is not checked here, although it is passed to the derived pen below.
      if (annotation == null)
      {
        throw new ArgumentNullException("annotation");
      }

      if (annotationHandleRadius == null)
      {
        throw new ArgumentNullException("annotationHandleRadius");
      }

      if (patientToView == null)
      {
        throw new ArgumentNullException("patientToView");
      }

      // The states are stored by reference, so the graphic follows later changes to any of them.
      _annotation = annotation;
      _annotationHandleRadius = annotationHandleRadius;
      _pixelsPerMM = pixelsPerMM;
      _patientToView = patientToView;

      // The font, pen and brush are derived from the annotation state, so they track annotation
      // changes without being rebuilt here.
      _derivedFont = new DerivedAnnotationFontInfo(_annotation);
      // The pen also depends on pixelsPerMM, so the line appearance follows the current view
      // scale.
      _derivedPen = new DerivedAnnotationPen(_annotation, _pixelsPerMM);
      _derivedBrush = new DerivedAnnotationBrush(_annotation);
    }
    #endregion

    #region IAnnotationGraphic Implementation
    /// <summary>
    /// Gets a value indicating the current radius of the graphic's annoation handles.
    /// </summary>
    public IReadOnlyState<int> AnnotationHandleRadius
    {
      get
      {
        // The same state instance given to the constructor is returned.
        return _annotationHandleRadius;
      }
    }

    /// <summary>
    /// Gets a value indicating the pixels per mm of the current view.
    /// </summary>
    public IReadOnlyState<double> PixelsPerMM
    {
      get
      {
        return _pixelsPerMM;
      }
    }

    /// <summary>
    /// Gets a value indicating the current patient to view transformation matrix.
    /// </summary>
    public IReadOnlyState<Matrix44> PatientToView
    {
      get
      {
        return _patientToView;
      }
    }

    /// <summary>
    /// Performs hit-testing on the given annotation.
    /// </summary>
    /// <param name="textExtents">An ITextExtents interface instance for the current view.</param>
    /// <param name="patientToView">The patient to view matrix.</param>
    /// <param name="pointInView">The point in view to hit test against.</param>
    /// <returns>Result of hit test.</returns>
    public abstract bool HitTestAnnotation(
      Framework.Presentation.ITextExtents textExtents,
      Matrix44 patientToView,
      Vector2 pointInView);

    #endregion // IAnnotationGraphic Implementation

    /// <summary>
    /// Gets a value containing the current annotation pen.
    /// </summary>
    protected IReadOnlyState<System.Windows.Media.Pen> AnnotationPen
    {
      get
      {
        // Each read of Value yields the pen for the current annotation and scale.
        return _derivedPen;
      }
    }

    /// <summary>
    /// Gets a value containing the current annotation brush.
    /// </summary>
    protected IReadOnlyState<System.Windows.Media.Brush> AnnotationBrush
    {
      get
      {
        return _derivedBrush;
      }
    }

    /// <summary>
    /// Gets a value containing the current annotation font.
    /// </summary>
    public IReadOnlyState<Framework.Primitives.Presentation.FontInfo> AnnotationFont
    {
      get
      {
        return _derivedFont;
      }
    }

    #region private variables

    private IReadOnlyState<Annotation> _annotation;
    private IReadOnlyState<int> _annotationHandleRadius;
    private IReadOnlyState<double> _pixelsPerMM;
    private IReadOnlyState<Matrix44> _patientToView;
    private DerivedAnnotationFontInfo _derivedFont;
    private DerivedAnnotationPen _derivedPen;
    private DerivedAnnotationBrush _derivedBrush;

    #endregion
  }
}
