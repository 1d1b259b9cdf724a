namespace Valvaren.Hrs.Common.Control
{
    using System;
    using System.Collections.Generic;
    using Valvaren.Hrs.Common.Control.Helpers;
    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.Common.UICommon.Helpers;
    using Valvaren.Hrs.DomainObjects.Annotations;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Framework.Primitives;
    using Valvaren.Hrs.Framework.Primitives.Presentation;
    using Valvaren.Hrs.Framework.Tools;

    /// <summary>
    /// Graphic representation of a <see cref="Arrow" />.
    /// </summary>
    public class ArrowAnnotationGraphic : AnnotationGraphicBase, IAnnotationWithCalloutGraphic
    {
        /// <summary>
        /// Holds the maps image to view.
        /// </summary>
        private readonly IReadOnlyState<Matrix44> _imageToView;

        /// <summary>
        /// Holds the editable text.
        /// </summary>
        private readonly IReadOnlyState<IEditableText> _editableText;

        /// <summary>
        /// Holds the annotation.
        /// </summary>
        private readonly IReadOnlyState<Arrow> _annotation;

        /// <summary>
        /// Holds the handles size annotation.
        /// </summary>
        private readonly IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;

        /// <summary>
        /// Holds the value of caret.
        /// </summary>
        private readonly IReadOnlyState<bool> _drawCaret;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrowAnnotationGraphic" /> class.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        /// <param name="annotationHandleRadius">The annotation handle radius.</param>
        /// <param name="pixelsPerMM">The pixels per mm.</param>
        /// <param name="patientToView">The patient to view.</param>
        /// <param name="imageToView">The image to view.</param>
        /// <param name="editableText">The editable text.</param>
        /// <param name="handlesInView">The handles in view.</param>
        /// <param name="drawCaret">if set to <c>true</c> [draw caret].</param>
        public ArrowAnnotationGraphic(IReadOnlyState<Arrow> annotation, IReadOnlyState<int> annotationHandleRadius, IReadOnlyState<double> pixelsPerMM, IReadOnlyState<Matrix44> patientToView, IReadOnlyState<Matrix44> imageToView, IReadOnlyState<IEditableText> editableText, IReadOnlyState<Dictionary<int, Vector3>> handlesInView, IReadOnlyState<bool> drawCaret)
            : base(new PolymorphicReadOnlyStateHolder<Annotation, Arrow>(annotation), annotationHandleRadius, pixelsPerMM, patientToView)
        {
            this._annotation = annotation;
            this._imageToView = imageToView;
            this._editableText = editableText;
            this._handlesInView = handlesInView;
            this._drawCaret = drawCaret;
        }

        #region IAnnotationWithCalloutGraphic implementation

        /// <summary>
        /// Gets annotation included on callout.
        /// </summary>
        /// <returns>Attachment Location of Arrow Annotation.</returns>
        public CalloutAttachmentLocation AttachmentLocation => ComputeCalloutAttachmentLocation(this._annotation.Value.ArrowHeadPosition);

        /// <summary>
        /// Invoked when graphic annotation's draw list is needed for Arrow Annotation..
        /// </summary>
        /// <param name="textExtents">The text extents.</param>
        /// <param name="focused">if set to <c>true</c> [focused].</param>
        /// <param name="editing">if set to <c>true</c> [editing].</param>
        /// <param name="annotationHighlighted">if set to <c>true</c> [annotation highlighted].</param>
        /// <param name="calloutHighlighted">if set to <c>true</c> [callout highlighted].</param>
        /// <param name="emphasizedHandleId">The emphasized handle id.</param>
        /// <returns>
        /// Draw List for Arrow Annotation.
        /// </returns>
        public IList<IDrawList> OnDraw(ITextExtents textExtents, bool focused, bool editing, bool annotationHighlighted, bool calloutHighlighted, int emphasizedHandleId)
        {
            var annotation = this._annotation.Value;
            var patientToView = this.PatientToView.Value;
            var imageToView = this._imageToView.Value;
            var handles = this._handlesInView.Value;
            // As in the Cobb angle graphic, the casts drop depth, and missing Start or End keys
            // throw here.
            var startInView = (Vector2)handles[(int)ArrowPoint.Start];
            var endInView = (Vector2)handles[(int)ArrowPoint.End];

            var list = new List<IDrawList>();

            var primitives = new DrawList("ArrowAnnotationGraphic", Emphasis.Yellow);
            list.Add(primitives);

            var line = startInView.Subtract(endInView);
            // A zero-length arrow cannot be normalized, so its line and heads are skipped; the
            // callout and the handles are still drawn below.
            if (line.CanNormalize())
            {
                // Core Line.
                primitives.Add(new Line(startInView, endInView, this.AnnotationPen.Value));

                // The direction points from end back to start, so the barbs added at the start
                // point away from the line, and at the end the negated barbs do the same.
                var inverseLine = startInView.Subtract(endInView);
                var normalizedLine = inverseLine.Normalize();
                // Rotating that direction by plus and minus 150 degrees gives two barbs 30 degrees
                // either side of the line's continuation past the tip, making a 60 degree head.
                const double arrowTipAngle = 150.0;
                var rotationAmount = Valvaren.Hrs.Helpers.DegreesToRadians(arrowTipAngle);

                var rotation = Matrix44.RotateZ(rotationAmount);
                var angleVectorA = rotation.Transform22(normalizedLine);
                var normalizedAngleVectorA = angleVectorA.Normalize();

                var rotationB = Matrix44.RotateZ(-rotationAmount);
                var angleVectorB = rotationB.Transform22(normalizedLine);
                var normalizedAngleVectorB = angleVectorB.Normalize();

                // Despite the MM in the name, the 16 is added directly to view coordinates and is
                // not scaled by pixels per mm, so the barbs keep the same on-screen length at any
                // zoom.
                const double ArrowTipLengthInMM = 16.0;
                var arrowTipA = normalizedAngleVectorA.ScalarMultiply(ArrowTipLengthInMM);
                var arrowTipB = normalizedAngleVectorB.ScalarMultiply(ArrowTipLengthInMM);

                // A head position not listed here draws the plain line with no barbs.
                switch (annotation.ArrowHeadPosition)
                {
                    case ArrowHeadPosition.Both:
                        {
                            primitives.Add(new Line(startInView, startInView.Add(arrowTipA), this.AnnotationPen.Value));
                            primitives.Add(new Line(startInView, startInView.Add(arrowTipB), this.AnnotationPen.Value));
                            primitives.Add(new Line(endInView, endInView.Add(arrowTipA.Negate()), this.AnnotationPen.Value));
                            primitives.Add(new Line(endInView, endInView.Add(arrowTipB.Negate()), this.AnnotationPen.Value));
                        }

                        break;
                    case ArrowHeadPosition.Start:
                        {
                            primitives.Add(new Line(startInView, startInView.Add(arrowTipA), this.AnnotationPen.Value));
                            primitives.Add(new Line(startInView, startInView.Add(arrowTipB), this.AnnotationPen.Value));
                        }

                        break;
                    case ArrowHeadPosition.End:
                        {
                            primitives.Add(new Line(endInView, endInView.Add(arrowTipA.Negate()), this.AnnotationPen.Value));
                            primitives.Add(new Line(endInView, endInView.Add(arrowTipB.Negate()), this.AnnotationPen.Value));
                        }

                        break;
                }
            }

            // When ShowText is false neither the callout nor its hit test is used.
            if (annotation.ShowText)
            {
                list.AddRange(EditableCalloutGraphicHelper.DrawCallout(textExtents, annotation.AnchorPoint, annotation.TextOffset, this._editableText.Value, annotation.Text, this.AnnotationBrush.Value, this.AnnotationFont.Value, calloutHighlighted, this._drawCaret.Value, patientToView, this.AttachmentLocation));
            }

            // Handles are always drawn, unlike the Cobb angle graphic, where they depend on
            // drawFullAnnotation.
            list.AddRange(AnnotationHandlesGraphicHelper.DrawHandles(this._handlesInView.Value, this.AnnotationHandleRadius.Value, this.PixelsPerMM.Value, editing, focused, annotationHighlighted, emphasizedHandleId));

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
            var annotation = this._annotation.Value;

            //// Apply Patient to view transformation to a point in patient to get a point in view co ordinates.
            //// to get the points corresponding to HandlesInView
            var startInView = (Vector2)patientToView.Transform(annotation.Start);
            var endInView = (Vector2)patientToView.Transform(annotation.End);

            // Pass these points to the line class to draw the core line between the two points
            var line = new Line2(startInView, endInView);

            var calloutHit = false;
            if (annotation.ShowText)
            {
                calloutHit = EditableCalloutGraphicHelper.HitTestCalloutLine(this.AnnotationFont.Value, annotation.Text, annotation.AnchorPoint, annotation.TextOffset, pointInView, textExtents, patientToView, this.AttachmentLocation, 5);
            }

            // Only the shaft is tested; clicking on a barb beyond the 5-unit tolerance does not
            // select the arrow.
            if (line.ShortestDistanceToPoint(pointInView) >= 5)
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
            var annotation = this._annotation.Value;
            if (!annotation.ShowText)
            {
                return false;
            }

            return EditableCalloutGraphicHelper.HitTestCallout(this.AnnotationFont.Value, annotation.Text, annotation.AnchorPoint, annotation.TextOffset, pointInView, textExtents, patientToView, this.AttachmentLocation, 5);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Get computed attachment location.
        /// </summary>
        /// <param name="position">The Position of arrow head.</param>
        /// <returns>Computed attachment location.</returns>
        private static CalloutAttachmentLocation ComputeCalloutAttachmentLocation(ArrowHeadPosition position)
        {
            CalloutAttachmentLocation calloutPosition;
            if (ArrowHeadPosition.Both == position || ArrowHeadPosition.Start == position)
            {
                calloutPosition = CalloutAttachmentLocation.MiddleLeft;
            }
            else
            {
                calloutPosition = CalloutAttachmentLocation.MiddleRight;
            }

            return calloutPosition;
        }
        #endregion
    }
}
