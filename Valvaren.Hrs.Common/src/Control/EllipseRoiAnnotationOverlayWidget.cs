/*
 * Edits an EllipseROI annotation held in read-write state, with handles, a statistics graphic and
 * a move tool all built from the same states. Moving the whole ellipse rebuilds it with a new
 * center and anchor, sets every stored statistic to zero and sets the rescale type to
 * HounsfieldUnits. Moving only the callout copies every stored value, statistics included, and
 * changes just TextOffset. Slab sampling, rescale slope and intercept, volume services and the
 * data cookie are handed to the graphic. Those states, plus projection mode, are also kept in
 * fields and registered as inputs, though projection mode is not passed to the graphic.
 */
using AnnotationMeasurementUnits = Valvaren.Hrs.Configuration.AnnotationMeasurementUnits;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DataConnector;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Log;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.GraphicPrimitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Windows;

namespace Valvaren.Hrs.Common.Control
{
  /// <summary>
  /// An overlay widget for an ellipse ROI. Has five transformation handles -
  /// one at the center and four on the boundary at the major and minor axes
  /// of the ellipse. Also has an annotation graphic for displaying an ellipse and text for its data.
  /// </summary>
  public class EllipseRoiAnnotationOverlayWidget : AnnotationWithCalloutOverlayWidgetBase
  {
    /// <summary>
    /// The edited ROI; the base class sees it through a PolymorphicReadOnlyStateHolder as a plain
    /// Annotation, while this field keeps write access. Transaction casts it to
    /// IAnnotationTransaction, which throws InvalidCastException if the state does not implement
    /// it.
    /// </summary>
    readonly IReadWriteState<EllipseROI> _annotation;
    readonly IReadOnlyState<SlabSampling> _slabSampling;
    readonly IReadOnlyState<ProjectionMode> _projectionMode;
    readonly IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;
    readonly IReadOnlyState<int> _volumeDataCookie;
    IReadOnlyState<EllipseRoiWrapper> _wrappedEllipseRoi;
    MoveEllipseRoiAnnotationHandlesTool _moveEllipseRoiAnnotationHandlesTool;

    /// <summary>
    /// Unlike the text ellipse widget, this constructor never sets CurrentStage, so the widget
    /// stays in the base's initial stage whatever the starting value.
    /// </summary>
    public EllipseRoiAnnotationOverlayWidget(Guid annotationId,
                                             IReadWriteState<EllipseROI> annotation,
                                             IReadOnlyState<EllipseRoiWrapper> wrappedAnnotation,
                                             IReadOnlyState<int> annotationHandleRadius,
                                             IReadOnlyState<double> pixelsPerMM,
                                             IReadOnlyState<Matrix44> patientToView,
                                             IReadOnlyState<Matrix44> viewToPatient,
                                             IReadOnlyState<Matrix44> volumeToPatient,
                                             IReadOnlyState<Matrix44> patientToVolume,
                                             IReadOnlyState<bool> annotationIsViewable,
                                             IReadOnlyState<SlabSampling> slabSampling,
                                             IReadOnlyState<ProjectionMode> projectionMode,
                                             IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept,
                                             IRenderMprClient volumeServices,
                                             IReadOnlyState<int> volumeDataCookie,
                                             IReadOnlyState<Guid> focusedAnnotationId,
                                             IReadOnlyState<ITextExtents> textExtents,
                                             IReadOnlyState<AnnotationMeasurementUnits> measurementUnits,
                                             ICommonAnnotationState parent,
                                             Func<MessageSource> messageSourceCreator)
      : base(annotationId, new PolymorphicReadOnlyStateHolder<Annotation, EllipseROI>(annotation), annotationHandleRadius,
             pixelsPerMM, patientToView, viewToPatient, annotationIsViewable, focusedAnnotationId, textExtents, parent)
    {
      _annotation = annotation;
      _wrappedEllipseRoi = wrappedAnnotation;
      AcceptInput("Annotation", _annotation);
      // Handles are created before the graphic and the move tool because both take HandlesInView.
      HandlesInView = new EllipseAnnotationHandles<EllipseRoiWrapper>(_wrappedEllipseRoi, patientToView);
      MessageSourceCreator = messageSourceCreator;
      // The graphic also gets both volume transforms, measurement units and the volume-side states
      // it needs to draw the ROI's data.
      Graphic = new EllipseRoiAnnotationGraphic(annotation, _wrappedEllipseRoi, AnnotationHandleRadius, pixelsPerMM, patientToView, slabSampling, rescaleSlopeAndIntercept,
                                                volumeServices, volumeDataCookie,
                                                HandlesInView, volumeToPatient, patientToVolume,
                                                measurementUnits);
      // Created once and returned by CreateMoveAnnotationHandleTool on every call.
      _moveEllipseRoiAnnotationHandlesTool = new MoveEllipseRoiAnnotationHandlesTool(this, ViewToPatient, PatientToView, HandlesInView, messageSourceCreator);
      _slabSampling = slabSampling;
      _projectionMode = projectionMode;
      _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
      _volumeDataCookie = volumeDataCookie;
      // The fields are assigned just above, after the graphic and tool are built, and are
      // registered here under fixed input names.
      AcceptInput("SlabSampling", _slabSampling);
      AcceptInput("ProjectionMode", _projectionMode);
      AcceptInput("RescaleSlopeAndIntercept", _rescaleSlopeAndIntercept);
      AcceptInput("VolumeDataCookie", _volumeDataCookie);
    }

    /// <summary>
    /// Same rule as the text ellipse widget: invalid only when both axis magnitudes equal zero
    /// within SingleEpsilon. With across 0 and up 5 the ROI is valid.
    /// </summary>
    public override bool Valid
    {
      get
      {
        var annotation = _annotation.Value;
        return !Valvaren.Hrs.Helpers.IsEqual(0d, annotation.AcrossAxisMagnitude, Valvaren.Hrs.Helpers.SingleEpsilon) || !Valvaren.Hrs.Helpers.IsEqual(0d, annotation.UpAxisMagnitude, Valvaren.Hrs.Helpers.SingleEpsilon);
      }
    }

    public override IAnnotationTransaction Transaction
    {
      get { return (IAnnotationTransaction)_annotation; }
    }

    protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
    {
      return _moveEllipseRoiAnnotationHandlesTool;
    }

    /// <summary>
    /// Copies the show flags, axes, magnitudes, calibration, identity, plane, offset and style, and
    /// recomputes the anchor from the new center. The minimum, maximum, average, standard
    /// deviation, area and perimeter values are set to zero, and the rescale type is set to
    /// HounsfieldUnits whatever it was before.
    /// </summary>
    static EllipseROI EllipseROIWithPoints(EllipseROI annotation, Vector3 center)
    {
      return new EllipseROI(annotation.ShowMinMax,
                            annotation.ShowAverage,
                            annotation.ShowStandardDeviation,
                            annotation.ShowArea,
                            annotation.ShowPerimeter,
                            center,
                            annotation.UpAxis,
                            annotation.AcrossAxis,
                            annotation.UpAxisMagnitude,
                            annotation.AcrossAxisMagnitude,
                            minimumDataValue: 0,
                            maximumDataValue: 0,
                            averageDataValue: 0,
                            stdDevOfDataValues: 0.0,
                            areaSquareMillimeters: 0.0,
                            perimeterMillimeters: 0.0,
                            rescaleType: RescaleType.HounsfieldUnits,
                            annotation.Calibration,
                            annotation.Id,
                            annotation.Temporary,
                            annotation.AnnotationPlane,
                            EllipseROI.GetAnchorPoint(center, annotation.UpAxis, annotation.AcrossAxis, annotation.UpAxisMagnitude, annotation.AcrossAxisMagnitude),
                            annotation.TextOffset,
                            annotation.Foreground,
                            annotation.FontSize,
                            annotation.Thickness,
                            annotation.PlacementContext);
    }

    public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
    {
      // Shifts the center by the delta; because this goes through EllipseROIWithPoints, the stored
      // statistics are zeroed on every move.
      _annotation.Value = EllipseROIWithPoints(_annotation.Value, _annotation.Value.Center + locationDeltaInpatient);
    }
		
    public override void OnMoveAnnotationCallout(Vector3 locationDeltaInpatient)
    {
      // Only TextOffset is shifted by the delta. The center, anchor and all stored statistics and
      // rescale type are copied unchanged, so dragging the callout keeps the current values.
      _annotation.Value = new EllipseROI(_annotation.Value.ShowMinMax,
                                         _annotation.Value.ShowAverage,
                                         _annotation.Value.ShowStandardDeviation,
                                         _annotation.Value.ShowArea,
                                         _annotation.Value.ShowPerimeter,
                                         _annotation.Value.Center,
                                         _annotation.Value.UpAxis,
                                         _annotation.Value.AcrossAxis,
                                         _annotation.Value.UpAxisMagnitude,
                                         _annotation.Value.AcrossAxisMagnitude,
                                         _annotation.Value.MinimumDataValue,
                                         _annotation.Value.MaximumDataValue,
                                         _annotation.Value.AverageDataValue,
                                         _annotation.Value.StdDevOfDataValues,
                                         _annotation.Value.AreaSquareMillimeters,
                                         _annotation.Value.PerimeterMillimeters,
                                         _annotation.Value.RescaleType,
                                         _annotation.Value.Calibration,
                                         _annotation.Value.Id,
                                         _annotation.Value.Temporary,
                                         _annotation.Value.AnnotationPlane,
                                         _annotation.Value.AnchorPoint,
                                         _annotation.Value.TextOffset + locationDeltaInpatient,
                                         _annotation.Value.Foreground,
                                         _annotation.Value.FontSize,
                                         _annotation.Value.Thickness,
                                         _annotation.Value.PlacementContext);
    }

    /// <summary>
    /// Replaces the stored ROI with the given value, with no anchor recomputation or statistic
    /// reset.
    /// </summary>
    public void OnSetEllipseRoiAnnotation(EllipseROI annotation)
    {
      _annotation.Value = annotation;
    }
  }
}
