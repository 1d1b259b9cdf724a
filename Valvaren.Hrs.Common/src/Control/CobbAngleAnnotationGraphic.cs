namespace Valvaren.Hrs.Common.Control
{
    using System;
    using System.Collections.Generic;
    using Valvaren.Hrs.Common.Cache;
    using Valvaren.Hrs.Common.Control.Helpers;
    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.DomainObjects.Annotations;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Framework.Primitives;
    using Valvaren.Hrs.Framework.Primitives.Presentation;
    using Valvaren.Hrs.Framework.Tools;

    /// <summary>
    /// A Cobb Angle Annotation Graphic.
    /// </summary>
    public class CobbAngleAnnotationGraphic : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
    {
        /// <summary>
        /// Holds an instance of the Cobb Angle annotation.
        /// </summary>
        private readonly IReadOnlyState<CobbAngle> _annotation;

        /// <summary>
        /// Holds the cobb angle measurement value
        /// </summary>
        private readonly CobbAngleMeasurementInRadians _cobbAngleMeasurement;

        /// <summary>
        /// A read-only list of all the handles maintained.
        /// </summary>
        private readonly IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;

        /// <summary>
        /// To be used to format the measurment value on the callout.
        /// </summary>
        private readonly AnnotationMeasurementFormatter _measurementFormatter;

        #region Constructors / Disposers

        /// <summary>
        /// Initializes a new instance of the <see cref="CobbAngleAnnotationGraphic" /> class.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        /// <param name="annotationHandleRadius">The annotation handle radius.</param>
        /// <param name="pixelsPerMM">The pixels per mm.</param>
        /// <param name="patientToView">The patient to view.</param>
        /// <param name="handlesInView">The handles in view.</param>
        /// <param name="measurementPrecision">The measurement precision.</param>
        public CobbAngleAnnotationGraphic(
            IReadOnlyState<CobbAngle> annotation,
            IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            // ReSharper disable once SuggestBaseTypeForParameter
            IReadOnlyState<int> measurementPrecision)
            : base(new PolymorphicReadOnlyStateHolder<Annotation, CobbAngle>(annotation), annotationHandleRadius, pixelsPerMM, patientToView)
        {
            this._annotation = annotation;
            this._handlesInView = handlesInView;

            this._measurementFormatter = new AnnotationMeasurementFormatter(measurementPrecision);
            this._cobbAngleMeasurement = new CobbAngleMeasurementInRadians(this._annotation);
        }
        #endregion

        #region IAnnotationWithCalloutGraphic implementation

        /// <summary>
        /// Gets annotation included on callout.
        /// </summary>
        /// <returns>Annotation included on callout.</returns>
        public CalloutAttachmentLocation AttachmentLocation => CalloutAttachmentLocation.MiddleLeft;

        /// <summary>
        /// Invoked when graphic annotation's draw list is needed for Cobb Angle Annotation.
        /// </summary>
        /// <param name="textExtents">The text extents.</param>
        /// <param name="focused">if set to <c>true</c> [focused].</param>
        /// <param name="editing">if set to <c>true</c> [editing].</param>
        /// <param name="annotationHighlighted">if set to <c>true</c> [annotation highlighted].</param>
        /// <param name="calloutHighlighted">if set to <c>true</c> [callout highlighted].</param>
        /// <param name="emphasizedHandleId">The emphasized handle id.</param>
        /// <returns>
        /// Draw List for Cobb Angle Annotation.
        /// </returns>
        public IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, int emphasizedHandleId)
        {
            // Always passes true for drawFullAnnotation, so callers of this overload get the
            // connecting line, the callout and the handles; the partial drawing is only reached
            // through the seven-argument overload.
            return this.OnDraw(textExtents, focused, editing, annotationHighlighted, calloutHighlighted, true, emphasizedHandleId);
        }

        /// <summary>
        /// Invoked when graphic annotation's draw list is needed for Cobb Angle Annotation.
        /// </summary>
        /// <param name="textExtents">The text extents.</param>
        /// <param name="focused">if set to <c>true</c> [focused].</param>
        /// <param name="editing">if set to <c>true</c> [editing].</param>
        /// <param name="annotationHighlighted">if set to <c>true</c> [annotation highlighted].</param>
        /// <param name="calloutHighlighted">if set to <c>true</c> [callout highlighted].</param>
        /// <param name="drawFullAnnotation">if set to <c>true</c> [draw full annotation].</param>
        /// <param name="emphasizedHandleId">The emphasized handle id.</param>
        /// <returns>
        /// Draw List for Cobb Angle Annotation.
        /// </returns>
        public IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, bool drawFullAnnotation, int emphasizedHandleId)
        {
            // Read each state's Value once so every primitive in this draw uses the same
            // annotation and transform, even if the state changes during the call.
            var annotation = this._annotation.Value;
            var patientToView = this.PatientToView.Value;

            var list = new List<IDrawList>();

            var primitives = new DrawList("CobbAngleAnnotationGraphic", Emphasis.Yellow);
            list.Add(primitives);

            // The dictionary must hold all four CobbAnglePoint keys; a missing key throws
            // KeyNotFoundException here rather than skipping the draw.
            Dictionary<int, Vector3> handlesInView = this._handlesInView.Value;
            // The casts to Vector2 drop the depth component, because drawing happens in the
            // two-dimensional view plane.
            var startA = (Vector2)handlesInView[(int)CobbAnglePoint.StartA];
            var startB = (Vector2)handlesInView[(int)CobbAnglePoint.StartB];
            var endA = (Vector2)handlesInView[(int)CobbAnglePoint.EndA];
            var endB = (Vector2)handlesInView[(int)CobbAnglePoint.EndB];

            #region Logic to Direct annotation line from start a to end a circle to circle

            // Each center is the midpoint of its own line, for example a line from (10, 20) to
            // (30, 40) has its center at (20, 30); the connector is drawn between the two centers.
            var centerA = (startA + endA).ScalarMultiply(0.5);
            var centerB = (startB + endB).ScalarMultiply(0.5);

            #endregion Logic to Direct annotation line from start a to end a circle to circle

            // The two measured lines are always drawn, including while the measurement is still
            // being placed.
            primitives.Add(new Line(startA, endA, this.AnnotationPen.Value));
            primitives.Add(new Line(startB, endB, this.AnnotationPen.Value));

            // When false, as in the placement stages, only the two lines appear; the connector,
            // the callout and the handles are left out, so the callout text is not computed yet.
            if (drawFullAnnotation)
            {
                // The connector between the centers uses the callout pen rather than the
                // annotation pen, so it reads as part of the label rather than as a measured line.
                primitives.Add(new Line(centerA, centerB, HrsPens.AnnotationCallout));

                // The callout is attached at its middle left, and its text comes from CalloutText,
                // which may show the invalid-angle message.
                list.AddRange(CalloutGraphicHelper.DrawCallout(textExtents, this.CalloutText(), annotation.AnchorPoint, annotation.TextOffset, this.AnnotationBrush.Value, this.AnnotationFont.Value, calloutHighlighted, patientToView, this.AttachmentLocation));

                list.AddRange(AnnotationHandlesGraphicHelper.DrawHandles(this._handlesInView.Value, this.AnnotationHandleRadius.Value, this.PixelsPerMM.Value, editing, focused, annotationHighlighted, emphasizedHandleId));
            }

            return list;
        }

        /// <summary>
        /// Returns whether the specified point in view intersects the volume.
        /// </summary>
        /// <param name="textExtents">The text extents.</param>
        /// <param name="patientToView">The patient to view.</param>
        /// <param name="pointInView">The point in view.</param>
        /// <returns>True if hit, false otherwise.</returns>
        public override bool HitTestAnnotation(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            // Hit testing uses handle positions already mapped into view, and ignores the
            // patientToView argument for the lines; the argument only goes to the callout test.
            var annotation = this._annotation.Value;

            Dictionary<int, Vector3> handlesInView = this._handlesInView.Value;
            var startAInView = (Vector2)handlesInView[(int)CobbAnglePoint.StartA];
            var startBInView = (Vector2)handlesInView[(int)CobbAnglePoint.StartB];
            var endAInView = (Vector2)handlesInView[(int)CobbAnglePoint.EndA];
            var endBInView = (Vector2)handlesInView[(int)CobbAnglePoint.EndB];

            #region Logic to Direct annotation line from start a to end a circle to circle
            var centerAInView = (startAInView + endAInView).ScalarMultiply(0.5);
            var centerBInView = (startBInView + endBInView).ScalarMultiply(0.5);
            #endregion Logic to Direct annotation line from start a to end a circle to circle

            // The connector between the centers is also tested, so clicking it selects the
            // annotation just as the two lines do.
            var lineA = new Line2(startAInView, endAInView);
            var lineB = new Line2(startBInView, endBInView);
            var centerLine = new Line2(centerAInView, centerBInView);

            var calloutHit = false;
            // The callout is tested only when the points are not all equal; StartA equal to StartB
            // and StartB equal to EndB is taken as a measurement that has not been placed yet, so
            // it has no callout.
            if (!annotation.StartA.Equals(annotation.StartB) || !annotation.StartB.Equals(annotation.EndB))
            {
                // 5 is the same tolerance in view units that the line tests below use.
                calloutHit = CalloutGraphicHelper.HitTestCalloutLine(this.AnnotationFont.Value, this.CalloutText(), annotation.AnchorPoint, annotation.TextOffset, pointInView, textExtents, patientToView, this.AttachmentLocation, 5);
            }

            // A point closer than 5 units to any of the three lines is a hit whatever the callout
            // result; otherwise the result is the callout hit.
            if ((lineA.ShortestDistanceToPoint(pointInView) >= 5) && (lineB.ShortestDistanceToPoint(pointInView) >= 5) && (centerLine.ShortestDistanceToPoint(pointInView) >= 5))
            {
                return calloutHit;
            }

            return true;
        }

        /// <summary>
        /// Returns whether the specified point in view intersects the callout.
        /// </summary>
        /// <param name="textExtents">The text extents.</param>
        /// <param name="patientToView">The patient to view.</param>
        /// <param name="pointInView">The point to check for hittest.</param>
        /// <returns>True if hit, false otherwise.</returns>
        public bool HitTestCallout(ITextExtents textExtents, Matrix44 patientToView, Vector2 pointInView)
        {
            // If we don't have a measurement, the user isn't actually editing anything on the Annotation so
            // no callout is needed.
            CobbAngle annotation = this._annotation.Value;
            // Uses the same not-yet-placed test as HitTestAnnotation, so an unplaced measurement
            // never reports a callout hit.
            if (annotation.StartA.Equals(annotation.StartB) && annotation.StartB.Equals(annotation.EndB))
            {
                return false;
            }

            // The 5 here must stay equal to the tolerance in HitTestAnnotation so the callout and
            // the lines feel equally easy to click.
            return CalloutGraphicHelper.HitTestCallout(this.CalloutText(), this.AnnotationFont.Value, annotation.AnchorPoint, annotation.TextOffset, pointInView, textExtents, patientToView, this.AttachmentLocation, 5);
        }
        #endregion
        #region Helpers

        /// <summary>
        /// Returns the text shown on the callout.
        /// </summary>
        /// <returns>The text shown on the callout.</returns>
        private string CalloutText()
        {
            // A NaN angle, for example when a line has zero length, shows the localized invalid
            // text instead of a number.
            if (double.IsNaN(this._cobbAngleMeasurement.Value))
            {
                return Localized.InvalidAngleAnnotation;
            }

            var angleInDegrees = Valvaren.Hrs.Helpers.RadiansToDegrees(this._cobbAngleMeasurement.Value);
            // The number is formatted before the check below, so rounding to the configured
            // precision decides whether the text begins with 180.
            string measurmentValue = this._measurementFormatter.FormatValue(angleInDegrees) + " " + Localized.DegreeSuperscript;

            // With precision 1, 179.96 formats as "180.0", which begins with "180", so the text
            // shown becomes the zero value; parallel lines read as 0 rather than 180. Any value
            // that formats to start with "180" is replaced, including one such as 1800.
            if (measurmentValue.StartsWith("180", StringComparison.CurrentCulture))
            {
                // If it's something like 179.xx, just round off and say 0.xx, since it doesn't really matter unless the user
                // is deliberately marking some angle between 180 and 179
                measurmentValue = this._measurementFormatter.FormatValue(0) + " " + Localized.DegreeSuperscript;
            }

            return measurmentValue;
        }
        #endregion
    }
}
