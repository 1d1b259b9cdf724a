/*
 * Draws a distance annotation and hit-tests it in 2D view space. OnDraw projects Start and End
 * through patientToView. Directional style gets barbs at both ends and a backdrop line when
 * focused or highlighted; any other style gets one plain line. Callout and handle draw lists are
 * then appended. The callout text comes from a nested cache that takes annotation, units and
 * precision as inputs and turns the length into millimetre or centimetre text. The line hit test,
 * the callout hit test and drawing all place the callout at the same top-left attachment.
 */
using AnnotationMeasurementUnits = Valvaren.Hrs.Configuration.AnnotationMeasurementUnits;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Control
{
    public class DistanceAnnotationGraphic : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
    {
        private IReadOnlyState<Distance> _annotation;
        /// <summary>
        /// Handle positions keyed by handle id, already in view coordinates; they go straight to
        /// the handle drawing helper.
        /// </summary>
        private IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;
        private IReadOnlyState<AnnotationMeasurementUnits> _measurementUnits;

        private IReadOnlyState<string> _calloutText;

        public DistanceAnnotationGraphic(IReadOnlyState<Distance> annotation,
                                         IReadOnlyState<int> annotationHandleRadius,
                                         IReadOnlyState<double> pixelsPerMM,
                                         IReadOnlyState<Matrix44> patientToView,
                                         IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
                                         IReadOnlyState<AnnotationMeasurementUnits> measurementUnits,
                                         IReadOnlyState<int> measurementPrecision)
            : base(new PolymorphicReadOnlyStateHolder<Annotation, Distance>(annotation), annotationHandleRadius, pixelsPerMM, patientToView)
        {
            _annotation = annotation;
            _handlesInView = handlesInView;
            _measurementUnits = measurementUnits;

            // Built once per graphic; draw and hit-test code read its Value instead of formatting
            // the length themselves.
            _calloutText = new CalloutText(_annotation, _measurementUnits, measurementPrecision);
        }


        /// <summary>
        /// Drawing and both hit tests use this one location, so the clickable callout area matches
        /// where it is drawn.
        /// </summary>
        public CalloutAttachmentLocation AttachmentLocation => CalloutAttachmentLocation.TopLeft;


        /// <summary>
        /// Returns the line list first, then the callout lists, then the handle lists.
        /// emphasizedHandleId and editing only affect how the handles are drawn.
        /// </summary>
        public IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, int emphasizedHandleId)
        {
            var annotation = _annotation.Value;
            var patientToView = PatientToView.Value;

            var drawLists = new List<IDrawList>();

            var lineAndArrows = new DrawList(nameof(DistanceAnnotationGraphic), Emphasis.Medium);
            drawLists.Add(lineAndArrows);

            switch (_annotation.Value.MeasurementStyle)
            {
                case MeasurementStyle.Directional:
                    var startInView = (Vector2)patientToView.Transform(annotation.Start);
                    var endInView = (Vector2)patientToView.Transform(annotation.End);
                    // If Start and End project to the same view point, the direction cannot be
                    // normalised, so no barbs are drawn for a zero-length view segment.
                    if (endInView.Subtract(startInView).CanNormalize())
                    {
                        var direction = endInView.Subtract(startInView).Normalize();
                        // Barbs are the direction rotated by plus and minus 30 degrees and scaled
                        // to length 20. With start (0, 0) and end (100, 0), start barbs reach
                        // about (-17.3, ±10) and end barbs about (117.3, ±10), each extending
                        // outward past its endpoint.
                        var normalA = direction.Rotate(Math.PI / 6).Normalize().ScalarMultiply(20);
                        var normalB = direction.Rotate(-Math.PI / 6).Normalize().ScalarMultiply(20);
                        lineAndArrows.Add(new Line(startInView, startInView + normalA.Negate(), AnnotationPen.Value));
                        lineAndArrows.Add(new Line(startInView, startInView + normalB.Negate(), AnnotationPen.Value));
                        lineAndArrows.Add(new Line(endInView, endInView + normalA, AnnotationPen.Value));
                        lineAndArrows.Add(new Line(endInView, endInView + normalB, AnnotationPen.Value));
                    }
                    // In Directional style no connecting line is drawn with the annotation pen, so
                    // the segment between the ends appears only as this backdrop while focused or
                    // highlighted.
                    if (focused || annotationHighlighted)
                    {
                        var backdrop = new Line((Vector2)patientToView.Transform(annotation.Start), (Vector2)patientToView.Transform(annotation.End), HrsPens.PointerStyleDistanceAnnotation, false);
                        lineAndArrows.Add(backdrop);
                    }
                    break;

                // Every style other than Directional draws one line from Start to End with the
                // annotation pen.
                default:
                    lineAndArrows.Add(new Line((Vector2)patientToView.Transform(annotation.Start), (Vector2)patientToView.Transform(annotation.End), AnnotationPen.Value));
                    break;
            }


            // The callout sits at the annotation's anchor point shifted by its text offset,
            // projected with the same transform as the line.
            drawLists.AddRange(CalloutGraphicHelper.DrawCallout(textExtents, _calloutText.Value, annotation.AnchorPoint, annotation.TextOffset, AnnotationBrush.Value, AnnotationFont.Value, calloutHighlighted, patientToView, AttachmentLocation));
            drawLists.AddRange(AnnotationHandlesGraphicHelper.DrawHandles(_handlesInView.Value, AnnotationHandleRadius.Value, PixelsPerMM.Value, editing, focused, annotationHighlighted, emphasizedHandleId));

            return drawLists;
        }


        /// <summary>
        /// Uses the patientToView argument rather than the PatientToView state. It reports a hit
        /// when the point lies within the margin of the projected segment or when the callout
        /// helper reports a hit on the callout line.
        /// </summary>
        public override bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            var annotation = _annotation.Value;

            var line = new Line2((Vector2)patientToView.Transform(annotation.Start), (Vector2)patientToView.Transform(annotation.End));
            const double margin = 5;
            var hitTestDistance = line.ShortestDistanceToPoint(pointInView);

            var lineHit = CalloutGraphicHelper.HitTestCalloutLine(AnnotationFont.Value, _calloutText.Value, annotation.AnchorPoint, annotation.TextOffset, pointInView, textExtents, patientToView, AttachmentLocation, margin);
            // The comparison is strict, so a point exactly 5 units from the line is not a hit by
            // distance alone.
            return hitTestDistance < margin || lineHit;
        }


        public bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            var annotation = _annotation.Value;
            // The literal 5 here is the same margin as the line hit test above.
            return CalloutGraphicHelper.HitTestCallout(_calloutText.Value, AnnotationFont.Value, annotation.AnchorPoint, annotation.TextOffset, pointInView, textExtents, patientToView, AttachmentLocation, 5);
        }


        /// <summary>
        /// Cached callout text for the distance, in the chosen unit and precision.
        /// </summary>
        private class CalloutText : SimpleDerivedStateCache<string>
        {
            private IReadOnlyState<Distance> _annotation;
            private IReadOnlyState<AnnotationMeasurementUnits> _measurementUnits;
            private AnnotationMeasurementFormatter _measurementFormatter;


            internal CalloutText(IReadOnlyState<Distance> annotation, IReadOnlyState<AnnotationMeasurementUnits> measurementUnits, IReadOnlyState<int> measurementPrecision)
            {
                _annotation = annotation;
                _measurementUnits = measurementUnits;
                _measurementFormatter = new AnnotationMeasurementFormatter(measurementPrecision);


                AcceptInput(nameof(Annotation), _annotation);
                // Units are registered as an input, so a change of units alone refreshes
                // the cached text.
                AcceptInput("MeasurementUnits", _measurementUnits);
                AcceptInput("MeasurementPrecision", measurementPrecision);
            }


            /// <summary>
            /// Example: Start (0, 0, 0) and End (30, 40, 0) give 50. In Mm that is formatted as 50
            /// with the mm unit; in Cm it becomes 5 with the cm unit. Any other unit value throws,
            /// so a new unit needs a branch here.
            /// </summary>
            protected override string DoComputation()
            {
                var annotation = _annotation.Value;

                double distance = DistanceAnnotationCalculation.DistanceInMillimeters(annotation);

                string unitStr;
                // Mm shows millimetres, Cm centimetres: 25 mm becomes 2.5 cm.
                if (_measurementUnits.Value == AnnotationMeasurementUnits.Mm)
                {
                    unitStr = " " + Localized.DistanceUnitsMm;
                }
                else if (_measurementUnits.Value == AnnotationMeasurementUnits.Cm)
                {
                    unitStr = " " + Localized.DistanceUnitsCm;
                    distance /= 10.0;
                }
                else
                {
                    throw new System.NotImplementedException("Unknown annotation measurement unit");
                }

                // The formatter applies the precision state; the unit text follows after a single
                // space.
                var formattedString = _measurementFormatter.FormatValue(distance) + unitStr;

                return formattedString;
            }
        }
    }
}
