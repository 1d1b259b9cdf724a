/*
 * Draws an ellipse region of interest with a statistics callout and edit handles, and hit-tests
 * the ellipse and its callout. The constructor builds an EllipseRoiAnnotationCalculation from the
 * volume transforms, rescale values, render client and data cookie. The first OnDraw uses that
 * calculation to create the statistics text, which then supplies the callout string for both
 * drawing and hit testing. The ellipse shape comes from the wrapped annotation, while the
 * callout's anchor and text offset come from the raw EllipseROI state, so both states must
 * describe the same annotation.
 */
using AnnotationMeasurementUnits = Valvaren.Hrs.Configuration.AnnotationMeasurementUnits;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Annotations;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Common.Model;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Draws an ellipse ROI with a statistics callout and edit handles.
    /// </summary>
    internal class EllipseRoiAnnotationGraphic : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
    {
        /// <summary>
        /// Used three ways: wrapped for the base class, passed to the statistics calculation and
        /// text, and read for the callout's anchor and offset.
        /// </summary>
        private IReadWriteState<EllipseROI> _annotation;
        /// <summary>
        /// Supplies the shape used by EllipseAnnotationGraphicHelper for both drawing and hit
        /// testing.
        /// </summary>
        private IReadOnlyState<EllipseRoiWrapper> _wrappedAnnotation;
        /// <summary>
        /// Stays null until the first OnDraw; both hit tests check for null before using it.
        /// </summary>
        private EllipseRoiStatisticsText _roiText;
        /// <summary>
        /// Created in the constructor and used only when the first OnDraw builds _roiText.
        /// </summary>
        private EllipseRoiAnnotationCalculation _ellipseRoiStatistics;

        /// <summary>
        /// Kept only to pass to the statistics text.
        /// </summary>
        private IReadOnlyState<SlabSampling> _slabSampling;
        private IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;
        private IReadOnlyState<AnnotationMeasurementUnits> _measurementUnits;

        public EllipseRoiAnnotationGraphic(IReadWriteState<EllipseROI> annotation,
                                           IReadOnlyState<EllipseRoiWrapper> wrappedAnnotation,
                                           IReadOnlyState<int> annotationHandleRadius,
                                           IReadOnlyState<double> pixelsPerMM,
                                           IReadOnlyState<Matrix44> patientToView,
                                           IReadOnlyState<SlabSampling> slabSampling,
                                           IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept,
                                           IRenderMprClient volumeServices,
                                           IReadOnlyState<int> volumeDataCookie,
                                           IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
                                           IReadOnlyState<Matrix44> volumeToPatient,
                                           IReadOnlyState<Matrix44> patientToVolume,
                                           IReadOnlyState<AnnotationMeasurementUnits> measurementUnits)
            : base(new PolymorphicReadOnlyStateHolder<Annotation, EllipseROI>(annotation), annotationHandleRadius, pixelsPerMM, patientToView)
        {
            _annotation = annotation;
            _wrappedAnnotation = wrappedAnnotation;
            _slabSampling = slabSampling;
            _handlesInView = handlesInView;
            _measurementUnits = measurementUnits;

            // The rescale values, render client, data cookie and both volume transforms go only to
            // this calculation; the graphic keeps no field of its own for them.
            _ellipseRoiStatistics = new EllipseRoiAnnotationCalculation(volumeToPatient, patientToVolume, rescaleSlopeAndIntercept, volumeServices, volumeDataCookie);
        }


        public CalloutAttachmentLocation AttachmentLocation => CalloutAttachmentLocation.TopLeft;


        public IList<IDrawList> OnDraw(ITextExtents textExtents,
                                       bool focused,
                                       bool editing,
                                       bool annotationHighlighted,
                                       bool calloutHighlighted,
                                       int emphasizedHandleId)
        {
            // The anchor and text offset for this draw come from this snapshot.
            var annotation = _annotation.Value;
            var patientToView = PatientToView.Value;

            // Statistics text is built lazily on the first draw, not in the constructor; until
            // then the callout cannot be hit.
            if (_roiText == null)
            {
                // The calculation and the text are both given the annotation state itself, not the
                // value read above.
                _roiText = new EllipseRoiStatisticsText(_annotation, _ellipseRoiStatistics.EllipseStatistics(_annotation), _measurementUnits, _slabSampling);
            }

            var returnList = new List<IDrawList>();

            // draw annotation
            returnList.AddRange(EllipseAnnotationGraphicHelper.DrawAnnotation(_wrappedAnnotation.Value, patientToView, AnnotationPen.Value));

            // The callout uses the TopLeft attachment and AnnotationFont, the same as both hit
            // tests, so the drawn and hit-tested callout shapes are built from the same inputs.
            returnList.AddRange(CalloutGraphicHelper.DrawCallout(textExtents, _roiText.Value, annotation.AnchorPoint, annotation.TextOffset, AnnotationBrush.Value, AnnotationFont.Value, calloutHighlighted, patientToView, AttachmentLocation));
            returnList.AddRange(AnnotationHandlesGraphicHelper.DrawHandles(_handlesInView.Value, AnnotationHandleRadius.Value, PixelsPerMM.Value, editing, focused, annotationHighlighted, emphasizedHandleId));

            return returnList;
        }


        public bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            // Before the first draw there is no text, so the callout cannot be hit.
            if (_roiText == null)
                return false;

            var annotation = _annotation.Value;
            // Uses a fixed 5 view-unit margin, the same margin HitTestAnnotation uses for the
            // callout line.
            return CalloutGraphicHelper.HitTestCallout(_roiText.Value, AnnotationFont.Value, annotation.AnchorPoint, annotation.TextOffset, pointInView, textExtents, patientToView, AttachmentLocation, 5);
        }


        public override bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            var annotation = _annotation.Value;
            // The margin applies only to the callout line test; the ellipse test takes no margin
            // argument.
            var margin = 5;

            bool lineHit = false;
            // The callout line is tested only once the text exists; the ellipse itself is always
            // tested.
            if (_roiText != null)
            {
                lineHit = CalloutGraphicHelper.HitTestCalloutLine(AnnotationFont.Value, _roiText.Value, annotation.AnchorPoint, annotation.TextOffset, pointInView, textExtents, patientToView, AttachmentLocation, margin);
            }

            // Uses the patientToView argument rather than the PatientToView state, as the callout
            // line test does.
            var ellipseHit = EllipseAnnotationGraphicHelper.HitTestAnnotation(_wrappedAnnotation.Value, patientToView, pointInView);

            // A hit on either part counts. For example, a point on the callout line but far from
            // the ellipse still returns true.
            return lineHit || ellipseHit;
        }
    }
}
