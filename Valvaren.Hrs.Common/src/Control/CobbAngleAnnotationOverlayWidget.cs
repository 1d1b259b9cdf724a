namespace Valvaren.Hrs.Common.Control
{
    using System;
    using System.Collections.Generic;
    using Valvaren.Hrs.Common.Cache;
    using Valvaren.Hrs.Common.Control.Tools;
    using Valvaren.Hrs.Common.Model;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.DomainObjects.Annotations;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Control;
    using Valvaren.Hrs.Framework.Message;
    using Valvaren.Hrs.Framework.Presentation;
    using Valvaren.Hrs.Framework.Primitives;
    using Valvaren.Hrs.Framework.Primitives.Presentation;
    using Valvaren.Hrs.Framework.Tools;

    /// <summary>
    /// An overlay widget for Cobb Angle annotations
    /// The annotation steps (via mouse clicks) occur in the following order:
    /// StartA, EndA, (StartB, EndB).
    /// </summary>
    public class CobbAngleAnnotationOverlayWidget : AnnotationWithCalloutOverlayWidgetBase, IStaged
    {
        /// <summary>
        /// The guid of the annotation to show the widget for
        /// </summary>
        private readonly Guid _annotationGuid;

        /// <summary>
        /// The annotation.
        /// </summary>
        private readonly IReadWriteState<CobbAngle> _annotation;

        /// <summary>
        /// Holds whether to show decimal or not.
        /// </summary>
        private readonly IReadOnlyState<int> _measurementPrecision;

        /// <summary>
        /// The stage
        /// </summary>
        private int _stage;

        /// <summary>
        /// Represents the volume bounding box in view coordiates
        /// </summary>
        private readonly IReadOnlyState<Polygon> _volumeBoundsInView;

        /// <summary>
        /// The move annotation tool for StartA handle
        /// </summary>
        private readonly MoveCobbAngleAnnotationHandlesTool _moveCobbAngleAnnotationHandlesToolStartA;

        /// <summary>
        /// The move annotation tool for EndA handle
        /// </summary>
        private readonly MoveCobbAngleAnnotationHandlesTool _moveCobbAngleAnnotationHandlesToolEndA;

        /// <summary>
        /// The move annotation tool for StartB and EndB handle
        /// </summary>
        private readonly MoveCobbAngleAnnotationHandlesTool _moveCobbAngleAnnotationHandlesToolStartBEndB;

        #region AnnotationWidget and overlay widget life cycle

        /// <summary>
        /// Initializes a new instance of the <see cref="CobbAngleAnnotationOverlayWidget" /> class.
        /// </summary>
        /// <param name="annotationId">The annotation GUID.</param>
        /// <param name="annotation">The annotation this overlay widget should draw.</param>
        /// <param name="annotationHandleRadius">The handle radius in view coordinates.</param>
        /// <param name="pixelsPerMM">The pixels per mm.</param>
        /// <param name="patientToView">Maps patient coordinates to view coordinates.</param>
        /// <param name="viewToPatient">Maps view coordinates to patient coordinates.</param>
        /// <param name="annotationIsViewable">Whether or not this annotation's <see cref="AnnotationPlane" /> intersects the viewing plane.</param>
        /// <param name="volumeBoundsInView">A polygon of the volume's bounding box in view coordinates.</param>
        /// <param name="focusedAnnotationId">ID of the focused annotation.</param>
        /// <param name="textExtents">Calculates text extents.</param>
        /// <param name="measurementPrecision">Number of decimal places for the measurement to be shown on the callout.</param>
        /// <param name="volume3D">The volume 3d.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="messageSourceCreator">Creates message sources.</param>
        /// <exception cref="InvalidOperationException">Cannot construct annotation on a null volume</exception>
        public CobbAngleAnnotationOverlayWidget(
            Guid annotationId,
            IReadWriteState<CobbAngle> annotation,
            IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<bool> annotationIsViewable,
            IReadOnlyState<Polygon> volumeBoundsInView,
            IReadOnlyState<Guid> focusedAnnotationId,
            IReadOnlyState<ITextExtents> textExtents,
            IReadOnlyState<int> measurementPrecision,
            IVolume3d volume3D,
            ICommonAnnotationState parent,
            Func<MessageSource> messageSourceCreator)
            : base(
                annotationId,
                new PolymorphicReadOnlyStateHolder<Annotation, CobbAngle>(annotation),
                annotationHandleRadius,
                pixelsPerMM,
                patientToView,
                viewToPatient,
                annotationIsViewable,
                focusedAnnotationId,
                textExtents,
                parent)
        {
            // The volume is needed below to tell whether this annotation already exists, so a null
            // volume is rejected before any state is wired.
            if (volume3D == null)
            {
                const string Message = "Cannot construct annotation on a null volume";

                throw new InvalidOperationException(Message);
            }

            this._annotationGuid = annotationId;
            this._annotation = annotation;
            this._measurementPrecision = measurementPrecision;
            this._volumeBoundsInView = volumeBoundsInView;
            this.MessageSourceCreator = messageSourceCreator;

            // Registers the annotation and the precision as inputs so DoComputation runs again
            // when either changes.
            this.AcceptInput("Annotation", this._annotation);
            this.AcceptInput("MeasurementPrecision", this._measurementPrecision);

            // The handles are built before the graphic, because the graphic and the move tools all
            // read this same handle state.
            this.HandlesInView = new CobbAngleAnnotationHandles(
                this._annotation,
                patientToView);

            this.Graphic = new CobbAngleAnnotationGraphic(
                this._annotation,
                this.AnnotationHandleRadius,
                pixelsPerMM,
                patientToView,
                this.HandlesInView,
                measurementPrecision);

            // A new annotation has all four points equal; anything already stored on the volume,
            // or with any point apart from the others, is taken as finished and starts at the
            // final stage, skipping placement.
            CobbAngle annotationValue = this._annotation.Value;

            if (volume3D.Annotations.ContainsKey(this._annotationGuid)
                || !annotationValue.StartA.Equals(annotationValue.EndA)
                || !annotationValue.StartA.Equals(annotationValue.StartB)
                || !annotationValue.StartA.Equals(annotationValue.EndB))
            {
                this._stage = this.FinalStage;
            }

            // The three move tools are created only once, after the handles exist; the StartB/EndB
            // tool moves both B points together while the second line is being placed.
            this._moveCobbAngleAnnotationHandlesToolStartA = new MoveCobbAngleAnnotationHandlesTool(this, viewToPatient, this.HandlesInView, messageSourceCreator, (int)CobbAnglePoint.StartA);
            this._moveCobbAngleAnnotationHandlesToolEndA = new MoveCobbAngleAnnotationHandlesTool(this, viewToPatient, this.HandlesInView, messageSourceCreator, (int)CobbAnglePoint.EndA);
            this._moveCobbAngleAnnotationHandlesToolStartBEndB = new MoveCobbAngleAnnotationHandlesTool(this, viewToPatient, this.HandlesInView, messageSourceCreator, (int)CobbAnglePoint.StartB, (int)CobbAnglePoint.EndB);
        }

        /// <summary>
        /// Invoked when [preview hit test].
        /// </summary>
        /// <param name="inputEvent">The input event.</param>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// ITool field would be returned.
        /// </returns>
        public override ITool OnPreviewHitTest(InputEvent inputEvent, Tool tool)
        {
            // The base result is computed first so it can be passed through unchanged when the
            // annotation is not in view.
            ITool newTool = base.OnPreviewHitTest(inputEvent, tool);

            if (!this.AnnotationIsInTheView.Value)
            {
                return newTool;
            }

            // In stage 2, while the second line is still pending, any hit elsewhere is turned into
            // the tool that deletes the incomplete annotation.
            if ((this._stage == 2) && (null != newTool))
            {
                return this.DeleteIncompleteAnnotationTool;
            }

            // Before completion no tool is offered from preview, so a partly placed measurement
            // cannot be picked up by other tools.
            return this.IsComplete() ? newTool : null;
        }

        /// <summary>
        /// Called when there is a hittest.
        /// </summary>
        /// <param name="inputEvent">The input event.</param>
        /// <param name="tool">The tool.</param>
        /// <returns>the tool to be used for handling the action.</returns>
        public override ITool OnHitTest(InputEvent inputEvent, Tool tool)
        {
            ITool newTool = base.OnHitTest(inputEvent, tool);

            if (!this.AnnotationIsInTheView.Value)
            {
                return newTool;
            }

            // Stages 0 and 1 drag EndA while the first line is laid; StartA already sits where the
            // first click landed.
            switch (this._stage)
            {
                case 0:
                case 1:
                    return this._moveCobbAngleAnnotationHandlesToolEndA;

                case 2:
                    Polygon volumeBounds = this._volumeBoundsInView.Value;

                    // The second line may only be started inside the volume bounds; a click
                    // outside them abandons the incomplete annotation.
                    if (volumeBounds.Contains(inputEvent.Point))
                    {
                        return this._moveCobbAngleAnnotationHandlesToolStartBEndB;
                    }

                    return this.DeleteIncompleteAnnotationTool;

                default:
                    return newTool;
            }
        }

        /// <summary>
        /// Does the computation.
        /// </summary>
        /// <returns>the computed draw list</returns>
        protected override ImmutableCollection<IDrawList> DoComputation()
        {
            // Off-view annotations produce an empty draw list rather than drawing at stale
            // positions.
            if (!this.AnnotationIsInTheView.Value)
            {
                return ImmutableCollection<IDrawList>.Empty;
            }

            var graphic = this.Graphic as CobbAngleAnnotationGraphic;
            if (null != graphic)
            {
                // Stage 0 draws nothing because no point has been placed; stages 1 and 2 draw only
                // the lines, with no callout or handles, and a null textExtents is passed since no
                // text is measured then.
                switch (this._stage)
                {
                    case 0:
                        return ImmutableCollection<IDrawList>.Empty;

                    case 1:
                    case 2:
                        IList<IDrawList> ret =
                           graphic.OnDraw(
                            null,
                            this.Focused,
                            this.BeingEdited,
                            this.AnnotationHighlighted,
                            this.CalloutHighlighted,
                            false,
                            this.EmphasizedHandleId.Value);
                        return new ImmutableCollection<IDrawList>(ret);

                    // Once complete, drawing falls back to the base class, which draws the full
                    // annotation.
                    default:
                        return base.DoComputation();
                }
            }

            return base.DoComputation();
        }
        #endregion
        #region AnnotationOverlayWidgetBase overrides

        /// <summary>
        /// Gets the default tool based on the state.
        /// </summary>
        /// <returns>returns the default tool</returns>
        public override ITool DefaultTool()
        {
            // Must agree with OnHitTest on which handle each placement stage drags.
            switch (this._stage)
            {
                case 0:
                case 1:
                    return this._moveCobbAngleAnnotationHandlesToolEndA;

                case 2:
                    return this._moveCobbAngleAnnotationHandlesToolStartBEndB;

                default:
                    return base.DefaultTool();
            }
        }

        /// <summary>
        /// Returns if completion has been reached.
        /// </summary>
        /// <returns>Did this annotation complete?.</returns>
        public bool IsComplete()
        {
            // Uses >= so a stage at or beyond 3 counts as complete.
            return this.CurrentStage >= this.FinalStage;
        }

        /// <summary>
        /// Called when forcing completion.
        /// </summary>
        /// <returns>false if it doesn't accept the completion.</returns>
        public bool ForceComplete()
        {
            // Forcing completion never advances the stage; it is accepted only if placement has
            // already finished.
            return this.IsComplete();
        }

        /// <summary>
        /// Called when [begin active].
        /// </summary>
        public override void OnBeginActive()
        {
            // Each press and each release advances one stage, so one click-drag-release lays a
            // full line: 0 to 1 on press, 1 to 2 on release, 2 to 3 on the next press.
            this.IncrementStage();
            base.OnBeginActive();
        }

        /// <summary>
        /// Called when [end active].
        /// </summary>
        public override void OnEndActive()
        {
            // IncrementStage stops at the final stage, so later activations of a finished
            // annotation leave the stage at 3.
            this.IncrementStage();
            base.OnEndActive();
        }

        /// <summary>
        /// Called when moving the annotation.
        /// </summary>
        /// <param name="locationDeltaInpatient">The location delta in PatientCoordinates</param>
        public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
        {
            // Every point moves by the same delta, so the angle is kept; the anchor point is
            // recomputed from the new points, while TextOffset is kept, so the callout moves with
            // the lines.
            this._annotation.Value = CobbAngleWithPoints(
                this._annotation.Value,
                this._annotation.Value.StartA + locationDeltaInpatient,
                this._annotation.Value.EndA + locationDeltaInpatient,
                this._annotation.Value.StartB + locationDeltaInpatient,
                this._annotation.Value.EndB + locationDeltaInpatient);
        }

        /// <summary>
        /// Called when [move annotation callout].
        /// </summary>
        /// <param name="locationDeltaInpatient">The location delta in PatientCoordinates</param>
        public override void OnMoveAnnotationCallout(Vector3 locationDeltaInpatient)
        {
            // Only TextOffset changes, so the callout moves while the lines, the anchor and the
            // stored AngleInRadians stay as they were.
            this._annotation.Value = new CobbAngle(
                this._annotation.Value.StartA,
                this._annotation.Value.EndA,
                this._annotation.Value.StartB,
                this._annotation.Value.EndB,
                this._annotation.Value.AngleInRadians,
                this._annotation.Value.Id,
                this._annotation.Value.Temporary,
                this._annotation.Value.AnnotationPlane,
                this._annotation.Value.AnchorPoint,
                this._annotation.Value.TextOffset + locationDeltaInpatient,
                this._annotation.Value.Foreground,
                this._annotation.Value.FontSize,
                this._annotation.Value.Thickness,
                this._annotation.Value.PlacementContext);
        }

        /// <summary>
        /// Called when [set cobb angle annotation handle].
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="locationDeltaInpatient">The location delta in PatientCoordinates</param>
        public void OnSetCobbAngleAnnotationHandle(CobbAnglePoint point, Vector3 locationDeltaInpatient)
        {
            // Despite the parameter name, the value replaces the handle position outright; it is
            // not added to the old one.
            this._annotation.Value = SetCobbAngleAnnotationHandle(
                point,
                this._annotation.Value,
                locationDeltaInpatient);
        }
        #endregion
        #region IStaged Members

        /// <summary>
        /// Gets the current stage.
        /// </summary>
        /// <returns>returns current sstage</returns>
        public int CurrentStage
        {
            get
            {
                return this._stage;
            }
        }

        /// <summary>
        /// Gets the final stage.
        /// </summary>
        /// <returns>returns the final stage</returns>
        public int FinalStage
        {
            get
            {
                return 3;
            }
        }
        #endregion IStaged Members
        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <returns>true if valid otherwise false</returns>
        public override bool Valid
        {
            get
            {
                Vector3 handleA, handleB, handleC, handleD;
                int i = 0;
                // Handle keys are read as 0 to 3 in order, which relies on the CobbAnglePoint
                // values being those integers in the order StartA, EndA, StartB, EndB.
                handleA = this.HandlesInView.Value[i];
                handleB = this.HandlesInView.Value[++i];
                handleC = this.HandlesInView.Value[++i];
                handleD = this.HandlesInView.Value[++i];

                // Before the final stage only the first line must have length; once complete both
                // lines must, so a zero-length second line makes the annotation invalid.
                switch (this._stage)
                {
                    case 0:
                    case 1:
                    case 2:
                        return !handleA.Equals(handleB);

                    case 3:
                        return !handleA.Equals(handleB) && !handleC.Equals(handleD);

                    default:
                        // _stage only ever holds 0 to 3, since IncrementStage stops at FinalStage.
                        throw new InvalidOperationException("Invalid stage");
                }
            }
        }

        /// <summary>
        /// Gets the transaction.
        /// </summary>
        /// <returns>returns transaction</returns>
        public override IAnnotationTransaction Transaction
        {
            get
            {
                // The cast throws InvalidCastException if the annotation state does not also
                // implement IAnnotationTransaction.
                return (IAnnotationTransaction)this._annotation;
            }
        }
        #endregion
        #region Factories

        /// <summary>
        /// Creates the move annotation handle tool.
        /// </summary>
        /// <returns>the tool</returns>
        protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
        {
            // The base class's generic handle moves go through the StartA tool.
            return this._moveCobbAngleAnnotationHandlesToolStartA;
        }
        #endregion
        #region Helpers

        /// <summary>
        /// Increments the stage.
        /// </summary>
        protected void IncrementStage()
        {
            // Stops the stage at FinalStage so the Valid switch never meets a stage above 3.
            if (this.IsComplete())
            {
                return;
            }

            this._stage++;
        }

        /// <summary>
        /// Sets the cobb angle annotation handle.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="annotation">The annotation.</param>
        /// <param name="newPoint">The new point.</param>
        /// <returns>returns the Cobb Angle</returns>
        private static CobbAngle SetCobbAngleAnnotationHandle(CobbAnglePoint handle, CobbAngle annotation, Vector3 newPoint)
        {
            Vector3 startA, endA, startB, endB;

            startA = annotation.StartA;
            endA = annotation.EndA;
            startB = annotation.StartB;
            endB = annotation.EndB;

            switch (handle)
            {
                case CobbAnglePoint.StartA:
                    startA = newPoint;
                    break;

                case CobbAnglePoint.EndA:
                    endA = newPoint;
                    break;

                case CobbAnglePoint.StartB:
                    startB = newPoint;
                    break;

                case CobbAnglePoint.EndB:
                    endB = newPoint;
                    break;

                // An unknown handle returns the annotation unchanged rather than building a copy.
                default:
                    return annotation;
            }

            return CobbAngleWithPoints(annotation, startA, endA, startB, endB);
        }

        /// <summary>
        /// Returns a new <see cref="CobbAngle"/> derived from <paramref name="angle"/> with the
        /// arguments in all of the associated members replaced.
        /// </summary>
        /// <param name="angle">The Cobb Angle to use as a starting point.</param>
        /// <param name="startA">The newStartA.</param>
        /// <param name="endA">The newEndA.</param>
        /// <param name="startB">The newStartB.</param>
        /// <param name="endB">The newEndB.</param>
        /// <returns>the Cobb Angle</returns>
        private static CobbAngle CobbAngleWithPoints(CobbAngle angle, Vector3 startA, Vector3 endA, Vector3 startB, Vector3 endB)
        {
            // The angle is stored as 0 rather than carried over, so any point change leaves the
            // stored AngleInRadians at zero; the displayed value is computed by the measurement
            // helper.
            return new CobbAngle(
                startA,
                endA,
                startB,
                endB,
                0,
                angle.Id,
                angle.Temporary,
                angle.AnnotationPlane,
                CobbAngle.GetAnchorPoint(startA, endA, startB, endB),
                angle.TextOffset,
                angle.Foreground,
                angle.FontSize,
                angle.Thickness,
                angle.PlacementContext);
        }
        #endregion
    }
}
