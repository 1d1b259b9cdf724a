/*
 * Lets a user drag a single-point annotation and its text callout in a view, and keeps the point
 * inside the displayed volume outline. The widget stores its states and registers each with
 * AcceptInput, builds a PointAnnotationGraphic for drawing and a private move tool, and answers
 * hit tests by handing ordered tool sets to the base overloads. Every edit replaces the whole
 * PointAnalysis in the read-write annotation state with a new instance carrying the same Id.
 * Moving the point recomputes its anchor, while moving the callout changes only the text offset.
 */
using System;
using System.Collections.Generic;
using log4net;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Common.Project;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Logging;
using Valvaren.Hrs.Framework.MathUtils;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Rendering;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;


namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Point-specific widget on the callout base; the base receives the annotation through a
    /// PolymorphicReadOnlyStateHolder as a plain Annotation, while this class keeps the typed
    /// read-write state so it can write edits.
    /// </summary>
    public class PointAnnotationOverlayWidget : AnnotationWithCalloutOverlayWidgetBase
    {

        #region Inputs

        /// <summary>
        /// The current annotation.
        /// </summary>
        private readonly IReadWriteState<PointAnalysis> _annotation;

        /// <summary>
        /// The current multi-slice mode.
        /// </summary>
        private readonly IReadOnlyState<Framework.Primitives.SlabSampling> _slabSampling;

        /// <summary>
        /// The current projection mode.
        /// </summary>
        private readonly IReadOnlyState<ProjectionMode> _projectionMode;

        /// <summary>
        /// The current rescale slope and offset options
        /// </summary>
        private readonly IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;

        /// <summary>
        /// Only registered as an input here; the graphic receives the same state for its own use.
        /// </summary>
        private readonly IReadOnlyState<int> _volumeDataCookie;

        /// <summary>
        /// These three transforms are registered as inputs and passed to the graphic; the move tool
        /// works from the base's ViewToPatient state instead.
        /// </summary>
        private IReadOnlyState<Matrix44> _imageToView;
        private IReadOnlyState<Matrix44> _patientToVolume;
        private IReadOnlyState<Matrix44> _volumeToPatient;

        #endregion Inputs

        #region Fields

        /// <summary>
        /// The same instance is returned as the default tool and is included in both hit-test tool
        /// sets.
        /// </summary>
        private readonly MovePointAnnotationTool _movePointAnnotationTool;

        #endregion Fields


        #region Constructors

        public PointAnnotationOverlayWidget(
            Guid annotationId,
            IReadWriteState<PointAnalysis> annotation,
            IReadOnlyState<int> annotationHandleRadius,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Matrix44>  patientToVolume,
            IReadOnlyState<Matrix44> imageToView,
            IReadOnlyState<Matrix44> volumeToPatient,
            IReadOnlyState<bool> annotationIsViewable,
            IReadOnlyState<Framework.Primitives.SlabSampling> slabSampling,
            IReadOnlyState<ProjectionMode> projectionMode,
            IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept,
            IRenderMprClient volumeServices,
            IReadOnlyState<int> volumeDataCookie,
            IReadOnlyState<Guid> focusedAnnotationId,
            IReadOnlyState<ITextExtents> textExtents,
            bool widgetCanBeVisible,
            ICommonAnnotationState parent,
            Func<MessageSource> messageSourceCreator
            )
            : base (
            annotationId,
            new PolymorphicReadOnlyStateHolder<Annotation, PointAnalysis>(annotation),
            annotationHandleRadius,
            pixelsPerMM,
            patientToView,
            viewToPatient,
            annotationIsViewable,
            focusedAnnotationId,
            textExtents,
            parent)
        {
            _annotation = annotation;
            // Each state is stored and then registered under a name with AcceptInput; the same
            // pattern repeats for every input below.
            AcceptInput("Annotation", _annotation);

            _imageToView = imageToView;
            AcceptInput("ImageToView", _imageToView);
            
            _patientToVolume = patientToVolume;
            AcceptInput("PatientToVolume", _patientToVolume);

            _volumeToPatient = volumeToPatient;
            AcceptInput("VolumeToPatient", _volumeToPatient);

            MessageSourceCreator = messageSourceCreator;

            // The widget's handle map starts empty.
            HandlesInView = new ReadWriteState<Dictionary<int, Vector3>>(new Dictionary<int, Vector3>());

            // The graphic takes the base's AnnotationHandleRadius rather than the constructor's
            // annotationHandleRadius argument, plus the volume, slab, projection and rescale
            // states it needs to render.
            Graphic = new PointAnnotationGraphic(_annotation, AnnotationHandleRadius, pixelsPerMM, patientToView,
                patientToVolume, imageToView, slabSampling, projectionMode, rescaleSlopeAndIntercept,
                volumeServices,
                volumeDataCookie, volumeToPatient, widgetCanBeVisible);

            // Uses the base's ViewToPatient, which the base received as viewToPatient; the tool
            // gets its own new empty handle map instead of sharing HandlesInView.
            _movePointAnnotationTool = new MovePointAnnotationTool(this, ViewToPatient, MessageSourceCreator);

            _slabSampling = slabSampling;
            AcceptInput("SlabSampling", _slabSampling);

            _projectionMode = projectionMode;
            AcceptInput("ProjectionMode", _projectionMode);

            _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            AcceptInput("RescaleSlopeAndIntercept", _rescaleSlopeAndIntercept);

            _volumeDataCookie = volumeDataCookie;
            AcceptInput("VolumeDataCookie", _volumeDataCookie);
        }
        #endregion

        public override ITool OnHitTest(InputEvent inputEvent, Tool tool)
        {
            // Normal hit testing offers the mock handle tool, the point move tool and the delete
            // tool, in that order, to the base overload.
            return OnHitTest(MockMoveAnnotationHandlesTool, _movePointAnnotationTool,
                DeleteCompletedAnnotationTool, inputEvent, tool);
        }

        public override ITool DefaultTool()
        {
            return _movePointAnnotationTool;
        }

        public override ITool OnPreviewHitTest(InputEvent inputEvent, Tool tool)
        {
            // Preview hit testing adds MoveAnnotationCalloutTool after the move tool, so a preview
            // can also resolve to the callout tool.
            return OnHitTest(MockMoveAnnotationHandlesTool, _movePointAnnotationTool,
                MoveAnnotationCalloutTool, DeleteCompletedAnnotationTool, inputEvent, tool);
        }

        /// <inheritdoc />
        public override void OnMoveAnnotation(Vector3 locationDeltaInpatient)
        {
            // Adds the patient-space delta to the current point, and CreatePoint recomputes the
            // anchor from the new position. Example: point (10,0,5) and delta (2,-1,0) give
            // (12,-1,5).
            _annotation.Value = CreatePoint(_annotation.Value, _annotation.Value.Point + locationDeltaInpatient);
        }

        /// <inheritdoc />
        public override void OnMoveAnnotationCallout(Vector3 locationDeltaInpatient)
        {
            // Only TextOffset changes; Point and AnchorPoint are copied, so the point itself stays
            // put while the label shifts by the delta.
            _annotation.Value = new PointAnalysis(
                _annotation.Value.Point,
                _annotation.Value.Id,
                _annotation.Value.AnnotationPlane,
                _annotation.Value.AnchorPoint,
                _annotation.Value.TextOffset + locationDeltaInpatient,
                _annotation.Value.Foreground,
                _annotation.Value.FontSize,
                _annotation.Value.Thickness,
                _annotation.Value.PlacementContext);
        }

        /// <inheritdoc />
        public override IAnnotationTransaction Transaction
        {
            // The cast requires the read-write state passed to the constructor to also implement
            // IAnnotationTransaction; otherwise the getter throws InvalidCastException.
            get { return (IAnnotationTransaction)_annotation; }
        }

        protected override IMoveAnnotationHandleTool CreateMoveAnnotationHandleTool()
        {
            // Returns the base's mock handle tool, the same object placed first in both hit-test
            // tool lists.
            return MockMoveAnnotationHandlesTool;
        }

        /// <summary>
        /// Return a PointAnalysis with all properties from point except the location is newPosition.
        /// The new PointAnalysis will have the same ID so this is still considered the same annotation.
        /// </summary>
        /// <returns>The new PointAnalysis with an updated location.</returns>
        private static PointAnalysis CreatePoint(PointAnalysis point, Vector3 newPosition)
        {
            // Every property except the position and anchor is copied, including Id, so the result
            // replaces the annotation instead of adding a new one.
            return new PointAnalysis(
                newPosition,
                point.Id,
                point.AnnotationPlane,
                PointAnalysis.GetAnchorPoint(newPosition),
                point.TextOffset,
                point.Foreground,
                point.FontSize,
                point.Thickness,
                point.PlacementContext);
        }

        /// <summary>
        /// Adds behavior required for point annotations.
        /// </summary>
        private class MovePointAnnotationTool : MoveAnnotationTool
        {
            public MovePointAnnotationTool(
                PointAnnotationOverlayWidget widget,
                IReadOnlyState<Matrix44> viewToPatient,
                Func<MessageSource> messageSourceCreator)
                : base(widget, viewToPatient, new ReadWriteState<Dictionary<int, Vector3>>(new Dictionary<int, Vector3>()), messageSourceCreator)
            {
            }


            protected override Vector2 AnnotationCenterInView
            {
                get
                {
                    // NOTE: delta is in 2D view space, so the annotation center in view must be 2D as well.
                    // the annotation center is in 3D patient space however.
                    Vector3 annotationCenter = ((PointAnalysis)Widget.Annotation.Value).Point;
                    // The local is named patientToView but holds ViewToPatient; the Invert on the
                    // next line is what maps patient space to view space.
                    Matrix44 patientToView = ViewToPatient.Value;
                    return (Vector2)patientToView.Invert().Transform(annotationCenter);
                }
            }

            protected override Vector2 ConstrainToData(Vector2 delta)
            {
                // Where the drag would put the point in view space, checked against the volume
                // outline taken from the parent's VolumeBoundsInView state.
                Vector2 deltaCenter = AnnotationCenterInView + delta;

                Polygon volumeBoundsInView = Widget.Parent.VolumeBoundsInView.Value;
                if (volumeBoundsInView.Contains(deltaCenter))
                {
                    // Inside the outline the delta is accepted unchanged.
                    return delta;
                }

                // Outside, the target is snapped to the nearest point on the outline and the
                // returned delta lands exactly there. Example: center (100,100), delta (50,0) and
                // the outline's right edge at x=120 give closest point (120,100) and delta (20,0).
                Vector2 closestPoint = volumeBoundsInView.ClosestPointOnPolygonToPoint(deltaCenter);
                return closestPoint - AnnotationCenterInView;
            }
        }

    }
}
